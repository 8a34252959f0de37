/*
 * Title screen with start, skin and level-select buttons. WarmUpScreen waits for the drive, ads,
 * Firebase analytics and TokyoAds services before the screen starts. ReadyScreen hides the
 * AdGeneration and rectangle ads and shows the banner except on iPad. It shows TokyoAds only while
 * the static flag is unset, then runs skin unlocking. Start selects a stage and plays it, and the
 * other buttons change composition.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Wellano;
using Wellano.Mies;
using Wellano.Xeno.Ads;
using Wellano.AdGeneration;

namespace Kitte.ScreenTop
{

    public class ScreenTop : ScreenBehaviour<ScreenTop, ScreenTopDomain>
    {

        [Header("Controller")]
        public ButtonEx buttonStart;
        public ButtonEx buttonSkin;
        public ButtonEx buttonSelect;

        protected override void AwakeScreen()
        {

            buttonStart.OnClick.AddListener(() =>
            {
                GoInGame();
            });
            buttonSkin.OnClick.AddListener(() =>
            {
                GoSkin();
            });
            buttonSelect.OnClick.AddListener(() =>
            {
                GoSelect();
            });

        }



        protected override System.Collections.IEnumerator WarmUpScreen()
        {
            yield return Core.WaitReady<IDrive>();
            yield return Core.WaitReady<IAds>();
            yield return Core.WaitReady<Wellano.Xeno.Firebase.IAnalytics>();

            yield return Core.WaitReady<ITokyoAds>();

        }

        protected override void StartScreen()
        {

        }

        protected override void ReadyScreen()
        {

            Core.Get<IAdGeneration>().Hide();

            Core.Get<IAds>().Get<IRectangle>().Hide();

            KitteDef.InvokeWithoutIpad(() =>
            {
                Core.Get<IAds>().Get<IBanner>().Show();
            });

            // The static flag outlives this screen instance, so returning to the top screen does
            // not show TokyoAds again.
            if (!ScreenTopDomain.isShowTokyoAds)
            {
                Core.Get<ITokyoAds>().ShowAsync();
                ScreenTopDomain.isShowTokyoAds = true;
            }

            // The same unlock call runs after a rewarded video in CutIconItem.
            Core.GetAO<SkinManagement>().UnlockAll();

        }


        protected override void OnDestroyScreen()
        {

        }



        private void GoInGame()
        {

            // Called without an index, unlike the per-tile path in StageItem; PlayStage then plays
            // whatever DecideStage recorded.
            Core.GetAO<StageManagement>().DecideStage();
            Core.GetAO<StageManagement>().PlayStage(true);

        }


        private void GoSkin()
        {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Skin", CoreDef.DEFAULT_FADE_TIME);

        }

        private void GoSelect()
        {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("LevelSelect", CoreDef.DEFAULT_FADE_TIME);

        }

    }


}
