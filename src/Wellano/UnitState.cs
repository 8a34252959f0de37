/*
 * Base for domain states. SetDomain casts the domain to T and stores it, and the cast throws if
 * the domain is of another type. Enter and Exit then use the stored domain.
 */
namespace Wellano
{
    public abstract class UnitState<T> : IUnitState where T : IUnitDomain
    {
        public void SetDomain(IUnitDomain domain)
        {
            this.domain = (T)domain;
        }

        public abstract void Enter();

        public abstract void Exit();

        public T domain;
    }
}
