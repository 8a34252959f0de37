/*
 * Base for use cases. Enter casts the domain to T and stores it, so an override must call base or
 * domain stays unset. Exit does nothing by default.
 */
namespace Wellano
{
    public abstract class UnitUseCase<T> : IUnitUseCase where T : IUnitDomain
    {
        public virtual void Enter(IUnitDomain domain)
        {
            this.domain = (T)domain;
        }

        public virtual void Exit()
        {
        }

        protected T domain;
    }
}
