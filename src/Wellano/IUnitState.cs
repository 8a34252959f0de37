/*
 * A unit state receives its domain and has enter and exit hooks.
 */
namespace Wellano
{
    public interface IUnitState
    {
        void SetDomain(IUnitDomain domain);
        
        void Enter();

        void Exit();
    }
}
