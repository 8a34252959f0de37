/*
 * Access key of the domain holding the shared TouchBlocker, which LookHint enables while a
 * rewarded video plays.
 */
namespace Wellano
{
    public interface IOrchestra : ISemiSingletonPass
    {
        TouchBlocker TouchBlocker { get; }
    }
}
