namespace Wellano.Xeno.Firebase
{
    /// <summary>
    /// Access key of the analytics domain.
    /// </summary>
    public interface IAnalytics : ISemiSingletonPass
    {
    }
}
