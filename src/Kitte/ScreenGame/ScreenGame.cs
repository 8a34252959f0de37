/*
 * Runs the in-game screen. It registers the screen's use cases on its domain, wires its buttons to
 * handlers, and shows or hides zones and dialogs as the game state changes. Startup runs in order:
 * AwakeScreen binds use cases and listeners, WarmUpScreen waits for the game content, and
 * StartScreen loads the stage settings, subscribes to the score state and, by game type, to either
 * the piece count or the cut size, then sends the Start state. Buttons mostly forward to use
 * cases, IContentGame or StageManagement. The state subscription comes back through
 * ChangeViewDependOnGameState, which calls Hide, the dialog methods and SetupStars here.
 */
using System.Collections;
using DG.Tweening;
using Wellano;
using Wellano.Mies;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Public fields are serialized by Unity and are also read by the ScreenGameDomain use cases
    /// through domain.Behaviour, so renaming one means changing those use cases too.
    /// </summary>
    public class ScreenGame : ScreenBehaviour<ScreenGame, ScreenGameDomain> {

        // Serialize

        [Separator("Controller")]

        public ButtonEx buttonPause;

        [Space(10)]

        public ButtonEx buttonPlayHint;

        public ButtonEx buttonPlayRedo;

        public ButtonEx buttonPlayReset;

        [Space(10)]

        public ButtonEx buttonPauseClose;

        public ButtonEx buttonPauseGoBack;

        public ButtonEx buttonPauseTwitter;

        public ButtonEx buttonPauseSound;

        [Space(10)]

        public ButtonEx buttonHintClose;

        public ButtonEx buttonHintLook;

        [Space(10)]

        public ButtonEx buttonResultNext;

        public ButtonEx buttonResultSkip;

        public ButtonEx buttonResultGoBack;

        public ButtonEx buttonResultRedo;

        public ButtonEx buttonResultReset;

        [Separator("Presenter")]

        public RectTransform rectTransformInnerHeader;

        public TextMeshProUGUI textLevelStars;

        public TextMeshProUGUI textPieces;

        public TextMeshProUGUI textCurrentSize;

        public TextMeshProUGUI textTargetSize;

        [Header("Header")]

        public TextMeshProUGUI textStageName;

        // Ready

        [Space(10)]

        public GameObject infoUpZone;

        public GameObject playZone;

        public GameObject cutSizeZone;

        public GameObject piecesSet;

        // Result

        [Space(10)]

        public GameObject failedZone;

        public GameObject clearZone;

        public GameObject buttonZone;

        /// <summary>
        /// Stars in display order; SetupStars turns on the first score entries and treats a score
        /// equal to the array length as perfect.
        /// </summary>
        public GameObject[] stars;

        public GameObject imagePerfect;

        public GameObject imageClear;

        public ButtonEx buttonHint;

        [Space(10)]

        public Image imageDialogBackground;

        // Dialog

        public GameObject pauseDialog,

                          hintDialog;

        // Localize

        public TextMeshProUGUI textPauseClose,
                               textHintTitle,
                               textHintYes,
                               textHintNo;

        /// <summary>
        /// Each domain.Add registers a use case so that the later domain.Get calls, in StartScreen
        /// and inside the click listeners, can resolve it; the listeners only capture handlers, so
        /// nothing here runs before a click.
        /// </summary>
        protected override void AwakeScreen() {

            // Bind

            domain.Add<UpdateCurrentPieces, UpdateCurrentPieces>();
            domain.Add<UpdateCurrentSize, UpdateCurrentSize>();
            domain.Add<LookHint, LookHint>();
            domain.Add<ChangeViewDependOnGameState, ChangeViewDependOnGameState>();
            domain.Add<UpdateHintButton, UpdateHintButton>();
            domain.Add<ChangeGameState, ChangeGameState>();
            domain.Add<SkipStage, SkipStage>();
            domain.Add<Mute, Mute>();

            // Setup

            buttonPause.OnClick.AddListener(() => Pause());

            buttonPlayHint.OnClick.AddListener(() => Hint());
            buttonPlayRedo.OnClick.AddListener(() => Redo());
            buttonPlayReset.OnClick.AddListener(() => Reset());

            buttonPauseClose.OnClick.AddListener(() => CloseDialog());
            buttonPauseGoBack.OnClick.AddListener(() => GoBack());
            buttonPauseTwitter.OnClick.AddListener(() => Share());
            buttonPauseSound.OnClick.AddListener(() => SoundOnOff());

            buttonHintClose.OnClick.AddListener(() => CloseDialog());
            buttonHintLook.OnClick.AddListener(() => LookHint());

            buttonResultNext.OnClick.AddListener(() => NextStage());
            buttonResultSkip.OnClick.AddListener(() => domain.Get<SkipStage>().Skip());
            buttonResultGoBack.OnClick.AddListener(() => GoBack());
            buttonResultRedo.OnClick.AddListener(() => ResultRedo());
            buttonResultReset.OnClick.AddListener(() => ResultReset());

            // localize

            textPauseClose.SetText(Core.Get<ILocalize>().GetLocalizeText(LocalizeTextIdentifier.menu_close));
            textHintTitle.SetText(Core.Get<ILocalize>().GetLocalizeText(LocalizeTextIdentifier.hint_title));
            textHintYes.SetText(Core.Get<ILocalize>().GetLocalizeText(LocalizeTextIdentifier.hint_yes));
            textHintNo.SetText(Core.Get<ILocalize>().GetLocalizeText(LocalizeTextIdentifier.hint_no));

            // Setup AdjustArea

            domain.Get<AdjustViewArea>().AddTarget(rectTransformInnerHeader, ScreenInteriorLayout.Header, ScreenAdjustmentCategory.Height);
        }

        /// <summary>
        /// Holds StartScreen back until IContentGame has started, because StartScreen subscribes to
        /// it and sends it the first state.
        /// </summary>
        protected override IEnumerator WarmUpScreen() {

            // Content monitoring

            yield return Core.WaitStart<IContentGame>();

        }

        /// <summary>
        /// Order matters: stage data goes into the domain first, the state subscription exists
        /// before Start is sent so ChangeViewDependOnGameState can react to it, and the hint button
        /// is checked last.
        /// </summary>
        protected override void StartScreen() {

            // Setup data

            domain.SetupStageData();

            // Monitor game changes

            var contentGame = Core.Get<IContentGame>();

            // Monitor game state

            Core.GetAO<ScoreManagement>().gameState.Subscribe(gameState => domain.Get<ChangeViewDependOnGameState>().Execute(gameState));

            // Monitor game type

            GameType gameType = Core.GetAO<StageManagement>().SelectedStage.settings.gameType;

            // Divide stages follow the piece count and show the pieces set; Cut stages follow the
            // size and show the cut-size zone; any other game type subscribes to neither and
            // leaves both objects as they were.
            if(gameType == GameType.Divide) {

                // Monitor user changes in the number of pieces

                contentGame.GetCurrentPieces().Subscribe(pieces => domain.Get<UpdateCurrentPieces>().Execute(pieces));
                piecesSet.SetActive(true);
                cutSizeZone.SetActive(false);

            } else if (gameType == GameType.Cut) {

                contentGame.GetCurrentSize().Subscribe(size => domain.Get<UpdateCurrentSize>().Execute(size));
                piecesSet.SetActive(false);
                cutSizeZone.SetActive(true);

            }

            // First, change state to let the game start

            contentGame.ChangeGameState(GameState.Start);

            // Hint

            domain.Get<UpdateHintButton>().CheckActive();

        }

        protected override void ReadyScreen() {

            // Banner

            KitteDef.InvokeWithoutIpad(() => {

                Core.Get<IAds>().Get<Wellano.Xeno.Ads.IBanner>().Show();

            });

        }

        protected override void OnDestroyScreen() {

        }

        // Custom

        private void Redo() {

            Core.Get<IContentGame>().Redo();

        }

        /// <summary>
        /// Counts the reset toward the ad interval and pauses the ad stopwatch, the same calls the
        /// Start and Failed states make, before the content itself is reset.
        /// </summary>
        private void Reset() {

            Core.GetAO<KitteAds>().AddCount();

            Core.GetAO<KitteAds>().EndTime();

            Core.Get<IContentGame>().Reset();

        }

        /// <summary>
        /// Shares a fixed text through SocialHub, with an empty second argument.
        /// </summary>
        private void Share() {

            Wellano.Xeno.SocialHub.SocialHub.ShareText("Kitte!で遊んでみませんか？\nhttp://share.example/app", "");

        }

        private void SoundOnOff() {

            domain.Get<Mute>().Toggle();

        }

        /// <summary>
        /// Closing either dialog only requests the Play state; the dialog disappears when Play
        /// reaches ChangeViewDependOnGameState, whose Hide call closes both dialogs.
        /// </summary>
        private void CloseDialog() {

            domain.Get<ChangeGameState>().ToPlay();

        }

        private void Pause() {

            domain.Get<ChangeGameState>().ToPause();

        }

        /// <summary>
        /// Logs a rewarded AdMob ad offer with a 1-based stage number (SelectedStageIndex 4 is sent
        /// as stage_index 5), then requests the Hint state, which opens the hint dialog through
        /// ChangeViewDependOnGameState.
        /// </summary>
        private void Hint() {

            // Analytics

            var advertisingRewarded = true;
            AdvertisingNetwork network = AdvertisingNetwork.AdMob;

            var parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("stage_index", Core.GetAO<StageManagement>().SelectedStageIndex + 1);

            AnalyticsEvent.AdOffer(advertisingRewarded,
                                   network,
                                   null,
                                   parameters);

            domain.Get<ChangeGameState>().ToHint();

        }

        private void LookHint() {

            domain.Get<LookHint>().Look();

        }

        /// <summary>
        /// Shared by the pause dialog and the result buttons; both leave for the Top composition
        /// with the default fade.
        /// </summary>
        private void GoBack() {

            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);

        }

        /// <summary>
        /// Play is requested before Redo, so the view goes from the result zones back to the play
        /// zone and the ad stopwatch restarts, and only then is Redo applied to the content.
        /// </summary>
        private void ResultRedo() {

            Core.Get<IContentGame>().ChangeGameState(GameState.Play);
            Core.Get<IContentGame>().Redo();

        }

        /// <summary>
        /// Replays the selected stage through StageManagement with false as its argument, unlike
        /// Reset, which resets the content in place.
        /// </summary>
        private void ResultReset() {

            Core.GetAO<StageManagement>().PlayStage(false);

        }

        /// <summary>
        /// Gives the ad manager a chance to show an ad first, then branches on language: Japanese
        /// goes through the Result composition, any other language starts the next stage directly.
        /// </summary>
        public void NextStage() {

            Core.GetAO<KitteAds>().TryShow();

            if (Core.Get<ILocalize>().IsJapanese) {

                // Go to result screen

                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Result", CoreDef.DEFAULT_FADE_TIME);

            } else {

                Core.GetAO<StageManagement>().PlayNextStage();

            }

        }

        public void SetPiecesText(string str) {

            textPieces.SetText(str);

        }

        /// <summary>
        /// Clears the screen to a blank state, with every zone and both dialogs off; the state view
        /// calls this first and then turns on only the zone it needs.
        /// </summary>
        public void Hide() {

            playZone.SetActive(false);
            failedZone.SetActive(false);
            clearZone.SetActive(false);
            buttonZone.SetActive(false);

            ClosePauseDialog();
            CloseHintDialog();

        }

        /// <summary>
        /// Both dialogs share imageDialogBackground, so closing either one also hides the backdrop
        /// behind the other.
        /// </summary>
        public void ClosePauseDialog() {

            imageDialogBackground.enabled = false;
            pauseDialog.SetActive(false);

        }

        public void ShowPauseDialog() {

            imageDialogBackground.enabled = true;
            pauseDialog.SetActive(true);

        }

        public void CloseHintDialog() {

            imageDialogBackground.enabled = false;
            hintDialog.SetActive(false);

        }

        public void ShowHintDialog() {

            imageDialogBackground.enabled = true;
            hintDialog.SetActive(true);

        }

        /// <summary>
        /// Builds one DOTween sequence: a 0.5 s wait, then each of the first score stars grows from
        /// zero to full size over 0.6 s in turn, with a sound and a heavy haptic pulse as it
        /// starts. With three stars and score 2, star 0 starts at 0.5 s and star 1 at 1.1 s, star 2
        /// is hidden and the clear image is shown; score 3 shows the perfect image instead.
        /// </summary>
        public void SetupStars(int score) {

            // Play the star's appearance animation in turn.

            Sequence s = DOTween.Sequence();
            s.PrependInterval(0.5f);

            for(int i = 0; i < stars.Length; ++i) {

                if(i < score) {

                    stars[i].SetActive(true);
                    stars[i].transform.localScale = Vector3.zero;

                    s.Append(stars[i].transform.DOScale(1.0f, 0.6f).SetEase(Ease.OutBounce).OnStart(() => {
                        Core.Get<Wellano.Furin.IFurin>().Get<Wellano.Furin.UPlay>().PlaySE(Sound.IngameResult, 0.1f);
                        Wellano.Xeno.HapticFeedback.HapticFeedback.PlayHapticFeedback(Wellano.Xeno.HapticFeedback.HapticFeedbackType.Heavy);
                    }));

                }
                else {

                    stars[i].SetActive(false);

                }

            }

            s.Play();

            if (score == stars.Length) {
                // perfect
                imagePerfect.SetActive(true);
                imageClear.SetActive(false);
            } else {
                // clear
                imagePerfect.SetActive(false);
                imageClear.SetActive(true);
            }

        }

    }

}
