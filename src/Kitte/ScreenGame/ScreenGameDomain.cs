/*
 * Holds the game screen's stage settings and the use cases the screen binds. ChangeGameState sends
 * state requests to IContentGame. ChangeViewDependOnGameState turns each state it receives into
 * screen changes, ad-timer calls, sounds and result handling. A button asks for a state, and the
 * view changes when that state comes back through the subscription made in ScreenGame.StartScreen.
 * The view code also keeps per-stage skip counters and a one-time review flag in PlayerPrefs.
 */
using Wellano;
using UnityEngine;

namespace Kitte.ScreenGame {

    public class ScreenGameDomain : ScreenDomain<ScreenGame> {

        public int maxCutLeft;

        public int targetPieces;

        public int targetSize;

        /// <summary>
        /// Copies the selected stage's slice limit, target piece count and target size into the
        /// domain; ScreenGame.StartScreen calls this before it subscribes to anything.
        /// </summary>
        public void SetupStageData() {

            var stageInfo = Core.GetAO<StageManagement>().SelectedStage;

            maxCutLeft = stageInfo.settings.numTimesToSlice;

            targetPieces = stageInfo.settings.targetNum;

            targetSize = stageInfo.settings.targetSize;

        }
    }

    public class ChangeGameState : UnitUseCase<ScreenGameDomain> {

        public void ToHint() {
            Core.Get<IContentGame>().ChangeGameState(GameState.Hint);
        }

        public void ToPause() {
            Core.Get<IContentGame>().ChangeGameState(GameState.Pause);
        }

        public void ToPlay() {
            Core.Get<IContentGame>().ChangeGameState(GameState.Play);
        }

    }

    public class ChangeViewDependOnGameState : UnitUseCase<ScreenGameDomain> {

        /// <summary>
        /// Unknown does nothing and Start only counts toward the ad interval; Play starts the ad
        /// stopwatch, Failed, Clear and Pause pause it, and Hint only opens its dialog.
        /// </summary>
        public void Execute(GameState gameState) {

            ScreenGame gameScreen = domain.Behaviour;
            switch (gameState) {
                case GameState.Unknown:
                    break;
                case GameState.Start:

                    // Ad Interval

                    Core.GetAO<KitteAds>().AddCount();
                    break;

                case GameState.Play:

                    // Stop watch for normal ad

                    Core.GetAO<KitteAds>().StartTime();

                    // Setup display values

                    int stageIndex = Core.GetAO<StageManagement>().SelectedStageIndex;
                    int levelIndex = KitteDef.ConvertStageToLevel(stageIndex);

                    // A level spans 25 stages with an exclusive end: level index 2 gives start 50
                    // and end 75, covering stages 50 to 74, and that range feeds the level star
                    // text.
                    int levelStartStage = levelIndex * 25;
                    int levelEndStage = (levelIndex + 1) * 25;

                    int stageInLevel = stageIndex - levelStartStage;
                    int stagesInLevel = levelEndStage - levelStartStage;
                    float progress = (float)stageInLevel / stagesInLevel;

                    // Setup play zone

                    gameScreen.Hide();
                    gameScreen.playZone.SetActive(true);

                    // The stage name is 1-based, so index 0 shows STAGE 1.
                    gameScreen.textStageName.SetText("STAGE " + (stageIndex + 1));
                    gameScreen.textLevelStars.SetText(KitteDef.CreateTextTotalStar(levelStartStage, levelEndStage));

                    break;

                case GameState.Failed:

                    // Pause watch for normal ad

                    Core.GetAO<KitteAds>().EndTime();

                    // Failed shows the failed zone and the result buttons but hides Next;
                    // DisplaySkipButton decides per stage whether Skip appears.
                    gameScreen.Hide();
                    gameScreen.failedZone.SetActive(true);
                    gameScreen.buttonZone.SetActive(true);

                    // Result Ctrl
                    gameScreen.buttonResultNext.gameObject.SetActive(false);

                    // Skip Button
                    DisplaySkipButton();

                    break;

                case GameState.Clear:

                    // Pause watch for normal ad

                    Core.GetAO<KitteAds>().EndTime();

                    // Play SE

                    Core.Get<Wellano.Furin.IFurin>().Get<Wellano.Furin.UPlay>().PlaySE(Sound.IngameCorrect);

                    gameScreen.Hide();
                    gameScreen.clearZone.SetActive(true);
                    gameScreen.buttonZone.SetActive(true);

                    gameScreen.buttonResultNext.gameObject.SetActive(true);
                    gameScreen.buttonResultSkip.gameObject.SetActive(false);

                    // The score is cast to int and used as the star count; skins are unlocked and
                    // a review may be requested on every clear.
                    Score score = Core.GetAO<ScoreManagement>().score;

                    gameScreen.SetupStars((int)score);

                    // Unlock Skins
                    Core.GetAO<SkinManagement>().UnlockAll(); 

                    RequestReview(score);

                    break;

                case GameState.Pause:

                    // Pause watch for normal ad

                    Core.GetAO<KitteAds>().EndTime();

                    gameScreen.ShowPauseDialog();
                    break;

                case GameState.Hint:

                    gameScreen.ShowHintDialog();
                    break;
            }

        }

        /// <summary>
        /// Counts failures per stage in PlayerPrefs under Skip_ plus the stage index. Skip shows
        /// once the count reaches the remote skip_stage value (3 if unset), and only while Score_
        /// for that stage reads 0, which also covers a missing key. With threshold 3, the first two
        /// failures store 1 and 2, the third shows Skip and resets the count to 0, so Skip needs
        /// three more failures to show again.
        /// </summary>
        private void DisplaySkipButton() {

            ScreenGame gameScreen = domain.Behaviour;
            int index = Core.GetAO<StageManagement>().SelectedStageIndex;
            string skipKey = "Skip_" + index;
            string scoreKey = "Score_" + index;

            int skipStageValue = RemoteSettings.GetInt("skip_stage", 3);
            int plays = PlayerPrefs.GetInt(skipKey) + 1;

            if (plays >= skipStageValue && PlayerPrefs.GetInt(scoreKey) == 0) {
                // Enable
                PlayerPrefs.SetInt(skipKey, 0);
                gameScreen.buttonResultSkip.gameObject.SetActive(true);
            } else {
                // Disable
                PlayerPrefs.SetInt(skipKey, plays);
                gameScreen.buttonResultSkip.gameObject.SetActive(false);
            }


        }

        /// <summary>
        /// 達成時の任意のタイミングでストアレビューをリクエストする
        /// 条件を満たしている場合のみInAppReview(iOS)が表示される
        /// </summary>
        /// <param name="score"></param>
        private void RequestReview(Score score) {
            // The first_perfect key is written and saved before the request, so later perfect
            // clears no longer reach the request.
            if (score == Score.Perfect && !PlayerPrefs.HasKey("first_perfect")) {
                PlayerPrefs.SetInt("first_perfect", 1);
                PlayerPrefs.Save();
                Wellano.Xeno.InAppReview.InAppReview.Request();
            }
        }

    }
}
