/*
 * Stage-select screen. AwakeScreen starts loading the stage pack, WarmUpScreen waits until it is
 * ready, and StartScreen uses the loaded pack to build the stage grid and the star-total text.
 * StartScreen also subscribes the background to wallpaper changes and registers the header for
 * view-area adjustment. ReadyScreen shows the banner unless running on iPad, and the back button
 * returns to level select.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Wellano.Mies;
using Wellano;

using Wellano.Xeno.Ads;

namespace Kitte.ScreenStage
{
    public class ScreenStage : ScreenBehaviour<ScreenStage, ScreenStageDomain>
    {

        [Header("Controller")]
        public ButtonEx buttonBack;

        [Header("Presenter")]
        public Image imageBackground;
        public StageItemList stageItemList;
        public RectTransform rectTransformHeader;
        public TextMeshProUGUI textTotalStars;

        protected override void AwakeScreen()
        {

            // Loading has to start here because WarmUpScreen waits on this handle and StartScreen
            // reads its Value.
            domain.rHandleStagePack = Core.Get<IDrive>().Get<Wellano.Drive.ULoad>()
                .Load<KitteStagePack>(KitteDef.GetStagePackPath(), new ResourcesLoader<KitteStagePack>());


            buttonBack.OnClick.AddListener(() =>
            {

                GoBack();

            });

        }

        protected override System.Collections.IEnumerator WarmUpScreen()
        {

            yield return domain.rHandleStagePack.WaitReady();

        }

        protected override void StartScreen()
        {

            domain.unsubscribeWallPaper = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);

            stageItemList.CreateItems(domain.rHandleStagePack.Value.stages);

            // Passes 0 and the count of every stage in the pack, not just the 25 tiles shown.
            textTotalStars.SetText(KitteDef.CreateTextTotalStar(0, domain.rHandleStagePack.Value.stages.Length));


            domain.Get<AdjustViewArea>().AddTarget(rectTransformHeader, ScreenInteriorLayout.Header, ScreenAdjustmentCategory.Height);

        }

        protected override void ReadyScreen()
        {

            KitteDef.InvokeWithoutIpad(() =>
            {
                Core.Get<IAds>().Get<IBanner>().Show();
            });

        }

        protected override void OnDestroyScreen()
        {

            // Null-conditional because the subscription exists only if StartScreen ran.
            domain.unsubscribeWallPaper?.Dispose();

        }


        private void GoBack()
        {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("LevelSelect", CoreDef.DEFAULT_FADE_TIME);

        }

        private void ChangeWallPaper(WallPaperSkin skin)
        {

            imageBackground.sprite = skin.sprite;

        }

    }

}
