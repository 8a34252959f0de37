/*
 * Lifecycle stages of a behaviour in declared order, after the None starting value.
 */
namespace Wellano
{
    public enum BehaviourState
    {
        None,
        
        Awake,
        WarmUp,
        Start,
        Ready
    }
}
