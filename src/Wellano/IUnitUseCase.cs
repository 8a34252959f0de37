namespace Wellano
{
    /// <summary>
    /// A use case of a unit. The domain calls Enter when it adds the use case and Exit when it
    /// removes it.
    /// </summary>
    public interface IUnitUseCase
    {
        void Enter(IUnitDomain domain);

        void Exit();
    }
}
