/*
 * Contract with one parameterless ShowAsync call, built on ISemiSingletonPass.
 */
namespace Wellano.Xeno.Ads
{
    public interface ITokyoAds : ISemiSingletonPass
    {
        void ShowAsync();
    }
}
