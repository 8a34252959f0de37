/*
 * Stages a loaded resource passes through, from waiting to unloaded.
 */
namespace Wellano.Drive
{
    public enum ResourceLoadState
    {
        Wait,
        Loading,
        Ready,
        Unloaded,
    }
}
