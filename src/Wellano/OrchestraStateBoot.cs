/*
 * Boot state for the orchestra. On entering, it registers the use cases and resets their domain
 * fields. It then loads the settings asset and every composition asset and shows the splash. On
 * exit it measures the actual resolution and drops the screen-construction use case.
 */
using UnityEngine;

namespace Wellano
{
    public class OrchestraStateBoot : UnitState<Orchestra>
    {
        public override void Enter()
        {
            this.domain.Add<UConductor, UConductor>();
            this.domain.Add<UConstructScreen, UConstructScreen>();
            this.domain.Add<UObserveOrientation, UObserveOrientation>();
            this.domain.Add<UManageScreen, UManageScreen>();
            this.domain.Add<UManageDialog, UManageDialog>();
            // Init must run before the loads, because UConductor.Init nulls orchestraSettings and
            // replaces compositionDict, which would discard anything loaded earlier.
            this.domain.Get<UConductor>().Init();
            this.domain.Get<UConstructScreen>().Init();
            this.LoadSettings();
            this.LoadCompositions();
            this.SetTemporarySplash();
        }

        public override void Exit()
        {
            // This must come before Remove, which discards the use case that does the measuring.
            this.domain.Get<UConstructScreen>().SetActualResolution();
            this.domain.Remove<UConstructScreen>();
        }

        // 設定をロード.
        private void LoadSettings()
        {
            this.domain.orchestraSettings = Resources.Load<OrchestraSettings>(CoreDef.PATH_RESOURCES_ORCHESTRA_SETTINGS);
        }

        // 全てのコンポジションをロードして名前で登録.
        private void LoadCompositions()
        {
            foreach (Composition composition in Resources.LoadAll(CoreDef.PATH_RESOURCES_COMPOSITIONS_ROOT, typeof(Composition)))
            {
                // Dictionary.Add throws on a duplicate key, so two composition assets with the
                // same name stop the boot partway through.
                this.domain.compositionDict.Add(composition.name, composition);
            }
        }

        // 仮のスプラッシュを表示.
        private void SetTemporarySplash()
        {
            this.domain.Behaviour.imageSplash.enabled = true;
            // This relies on LoadSettings having run. If the settings asset is not found,
            // Resources.Load returns null and this line throws.
            this.domain.Behaviour.imageSplash.sprite = this.domain.orchestraSettings.spriteSplash;
        }
    }
}
