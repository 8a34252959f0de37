/*
 * Result screen shown after a stage. It shows the clear or failed zone from the score state,
 * follows the wallpaper skin and manages ads. On start the banner is hidden. When the screen is
 * ready the normal ad is shown, and if the ad manager asks, a trap ad and its zone follow after a
 * remote delay, until the close button swaps back to the normal ad. Leaving the screen disposes
 * the wallpaper subscription and hides the normal ad.
 */
using System.Collections;
using DG.Tweening;
using Wellano;
using Wellano.Mies;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Kitte.ScreenResult {

    public class ScreenResult : ScreenBehaviour<ScreenResult, ScreenResultDomain> {

        // Serialize

        [Header("Controller")]

        [SerializeField] private ButtonEx buttonNext;

        [SerializeField] private ButtonEx buttonClearRetry;

        [SerializeField] private ButtonEx buttonClearStage;

        [SerializeField] private ButtonEx buttonClearTwitter;

        [SerializeField, Space(10)] private ButtonEx buttonFailedRetry;

        [SerializeField] private ButtonEx buttonFailedStage;

        [SerializeField] private ButtonEx buttonFailedTwitter;

        [SerializeField, Space(10)] private ButtonEx buttonTrapClose;

        [Header("Presenter")]

        public Image imageBackground;
        public GameObject clearZone;

        public GameObject failedZone;

        public GameObject trapZone;

        public GameObject[] stars;

        protected override void AwakeScreen() {

            // Bind

            domain.Add<ShowResult, ShowResult>();

            // Setup

            buttonNext.OnClick.AddListener(() => NextStage());
            buttonClearRetry.OnClick.AddListener(() => RetryStage());
            buttonClearStage.OnClick.AddListener(() => GoToStageSelect());
            buttonClearTwitter.OnClick.AddListener(() => Share());

            buttonFailedRetry.OnClick.AddListener(() => RetryStage());
            buttonFailedStage.OnClick.AddListener(() => GoToStageSelect());
            buttonFailedTwitter.OnClick.AddListener(() => Share());

            buttonTrapClose.OnClick.AddListener(() => CloseTrap());

        }

        protected override IEnumerator WarmUpScreen() {

            yield break;

        }

        /// <summary>
        /// ShowResult runs after the wallpaper subscription is made; for a state other than Clear
        /// or Failed it sends the player back to Top.
        /// </summary>
        protected override void StartScreen() {

            domain.unsubscribeWallPaper = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);
            domain.Get<ShowResult>().Execute();

            Core.Get<IAds>().Get<Wellano.Xeno.Ads.IBanner>().Hide();

        }

        protected override void ReadyScreen() {

            // Normal

            Core.GetAO<KitteAds>().ShowNormal();

            // Trap

            if(Core.GetAO<KitteAds>().IsTrap()) {
                Core.StartCoroutine(() => ShowTrap());
            }

        }

        protected override void OnDestroyScreen() {

            domain.unsubscribeWallPaper?.Dispose();

            // Ad -> Normal

            Core.GetAO<KitteAds>().HideNormal();

        }

        // Custom

        private IEnumerator ShowTrap() {

            //隠す

            Core.GetAO<KitteAds>().HideNormal();

            // Delay

            float delay = RemoteSettings.GetFloat("trap_time", 0.50f);
            // The delay comes from the remote trap_time value, 0.5 s when unset; the normal ad
            // stays hidden during the wait.
            yield return new WaitForSeconds(delay);

            // Trap

            Core.GetAO<KitteAds>().ShowTrap();

            // Show

            trapZone.SetActive(true);

        }

        /// <summary>
        /// Shows the first score stars without animation; with three stars, score 2 shows stars 0
        /// and 1 and hides star 2.
        /// </summary>
        public void SetupStars(int score) {

            for (int i = 0; i < stars.Length; ++i) {

                if (i < score) {
                    stars[i].SetActive(true);
                }
                else {
                    stars[i].SetActive(false);
                }
            }
        }

        private void NextStage() {

            Core.GetAO<StageManagement>().PlayNextStage();

        }

        private void RetryStage() {

            Core.GetAO<StageManagement>().PlayStage(false);

        }

        /// <summary>
        /// Requests the Top composition with the default fade, the same target the game screen's
        /// GoBack uses.
        /// </summary>
        private void GoToStageSelect() {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);

        }

        private void Share() {

            Wellano.Xeno.SocialHub.SocialHub.ShareText("Kitte!で遊んでみませんか？\nhttp://share.example/app", "");

        }

        /// <summary>
        /// Reverses ShowTrap: the trap ad is hidden, the normal ad is shown again and the trap zone
        /// is turned off.
        /// </summary>
        private void CloseTrap() {

            Core.GetAO<KitteAds>().HideTrap();

            Core.GetAO<KitteAds>().ShowNormal();

            domain.Behaviour.trapZone.SetActive(false);

        }

        private void ChangeWallPaper(WallPaperSkin skin) {

            imageBackground.sprite = skin.sprite;

        }

    }

}
