/*
 * Stages of an ad load: not started, in progress, done or failed.
 */
namespace Wellano.Xeno.Ads
{
    public enum LoadingState
    {
        None,
        Loading,
        Loaded,
        Failed,
    }
}
