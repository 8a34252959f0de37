/*
 * Level selection screen. It starts loading the stage pack at wake, waits for the load during
 * warm-up before registering its header with the view-area adjuster, then shows the star total
 * over all stages and follows the wallpaper skin. LevelItem parts read the same loaded pack
 * through the domain.
 */
using System.Collections;
using Wellano;
using Wellano.Drive;
using Wellano.Mies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Kitte.ScreenLevel {

    public class ScreenLevel : ScreenBehaviour<ScreenLevel, ScreenLevelDomain> {

        // Serialize

        [Header("Controller")]

        public ButtonEx buttonBack;

        public Image imageBackground;

        [Header("Presenter")]

        public RectTransform rectTransformHeader;

        public TextMeshProUGUI textTotalStars;

        protected override void AwakeScreen() {

            // Load

            domain.rHandleStagePack = Core.Get<IDrive>().Get<ULoad>().Load<KitteStagePack>(KitteDef.GetStagePackPath(), new ResourcesLoader<KitteStagePack>());

            // Setup

            buttonBack.OnClick.AddListener(() => GoBack());

        }

        /// <summary>
        /// The header is registered only after the pack is loaded; StartScreen and the level items
        /// read rHandleStagePack.Value, which needs that load.
        /// </summary>
        protected override IEnumerator WarmUpScreen() {

            yield return domain.rHandleStagePack.WaitReady();
            domain.Get<AdjustViewArea>().AddTarget(rectTransformHeader, ScreenInteriorLayout.Header, ScreenAdjustmentCategory.Height);

        }

        protected override void StartScreen() {

            // Wall paper

            domain.unsubscribeWallPaper = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);

            // Stars

            textTotalStars.SetText(KitteDef.CreateTextTotalStar(0, domain.rHandleStagePack.Value.stages.Length));

        }

        protected override void ReadyScreen() {

            KitteDef.InvokeWithoutIpad(() => {

                Core.Get<IAds>().Get<Wellano.Xeno.Ads.IBanner>().Show();

            });

        }

        /// <summary>
        /// The null-conditional dispose avoids an exception when the subscription was never made.
        /// </summary>
        protected override void OnDestroyScreen() {

            domain.unsubscribeWallPaper?.Dispose();

        }

        // Custom

        private void GoBack() {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);

        }

        private void ChangeWallPaper(WallPaperSkin skin) {

            imageBackground.sprite = skin.sprite;

        }

    }

}
