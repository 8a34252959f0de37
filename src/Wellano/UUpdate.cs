namespace Wellano
{
    /// <summary>
    /// Orchestra's per-frame work, called from OrchestraBehaviour.Update.
    /// </summary>
    public abstract class UUpdate : UnitUseCase<Orchestra>
    {
        public abstract void Update();
    }

    /// <summary>
    /// While running, each frame checks the screen orientation.
    /// </summary>
    public class UUpdateInRun : UUpdate
    {
        public override void Update()
        {
            this.domain.Get<UObserveOrientation>().Observe();
        }
    }
}
