namespace Wellano
{
    /// <summary>
    /// Access key of the Drive domain (Wellano.Drive).
    /// </summary>
    public interface IDrive : ISemiSingletonPass
    {
    }
}
