namespace Wellano
{
    /// <summary>
    /// Access key of the Ads domain (Wellano.Xeno.Ads).
    /// </summary>
    public interface IAds : ISemiSingletonPass
    {
    }
}
