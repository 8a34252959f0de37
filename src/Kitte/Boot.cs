using System.Collections;
using Wellano;

namespace Kitte
{
    /// <summary>
    /// Root of the "Boot" composition: adds the game's add-ons, loads the stage and skin packs,
    /// locks the stages not opened yet, then moves on to "Top".
    /// </summary>
    public class Boot : PieceBehaviour<Boot, BootDomain>
    {
        protected override void AwakePiece()
        {
            domain.Add<RequestNextComposition, RequestNextComposition>();

            Core.AddAO<StageManagement, StageManagement>();
            Core.AddAO<SkinManagement, SkinManagement>();
            Core.AddAO<ScoreManagement, ScoreManagement>();
        }

        /// <summary>
        /// The conductor waits for this piece to be ready, so the packs are loaded before any
        /// screen reads them.
        /// </summary>
        protected override IEnumerator WarmUpPiece()
        {
            yield return Core.WaitReady<IDrive>();

            // KitteAds builds its trap rectangle on Enter, which needs the ads settings loaded.
            yield return Core.WaitReady<IAds>();
            Core.AddAO<KitteAds, KitteAds>();

            yield return Core.GetAO<StageManagement>().LoadStagePack();
            yield return Core.GetAO<SkinManagement>().LoadSkinPack();

            domain.LockStages(Core.GetAO<StageManagement>().Stages.Length);
        }

        protected override void StartPiece()
        {
        }

        /// <summary>
        /// Ready comes while the conductor is still loading this composition, so the request
        /// waits until the conductor is back to Ready.
        /// </summary>
        protected override void ReadyPiece()
        {
            domain.Get<RequestNextComposition>().Invoke("Top");
        }

        protected override void OnDestroyPiece()
        {
            domain.Remove<RequestNextComposition>();
        }
    }
}
