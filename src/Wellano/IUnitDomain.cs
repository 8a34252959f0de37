namespace Wellano
{
    /// <summary>
    /// The domain side of a unit, driven by its behaviour: Init on Awake, the late commands and
    /// the state switch on LateUpdate, DestroyState on destroy.
    /// </summary>
    public interface IUnitDomain
    {
        IUnitBehaviour IUnitBehaviour { get; }

        void Init(IUnitBehaviour behaviour);

        void UpdateState();

        void DestroyState();

        void InvokeLateCommand();

        TU Get<TU>() where TU : IUnitUseCase;
    }
}
