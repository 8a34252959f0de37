/*
 * An add-on with an enter hook and an exit hook.
 */
namespace Wellano
{
    public interface IAddOn
    {
        void Enter();

        void Exit();
    }
}
