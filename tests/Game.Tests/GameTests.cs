// The game jobs J1-J19, played through the example's Host as a player would (see GameHost).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Kitte;
using Kitte.ScreenGame;
using Kitte.ScreenSkin;
using MeshSlicer;
using UnityEngine;
using UnityEngine.Analytics;
using Wellano;
using Wellano.Mies;
using Xunit;
using static Game.Tests.GameHost;

namespace Game.Tests
{
	/// <summary>
	/// Each fact boots a new app run through Start or Play, drives it only by clicks, cuts, taps
	/// and frame steps on the Host, and reads results back from PlayerPrefs, Core, the analytics
	/// lists and the scene components that Find returns.
	/// </summary>
	public class GameTests
	{
		/// <summary>
		/// Single throws unless exactly one ScreenGame is loaded, so this is read only while a game
		/// composition is current.
		/// </summary>
		private static ScreenGame Screen => Find<ScreenGame>().Single();
		/// <summary>
		/// The cast only holds on stages whose content is ContentGameDomain; Cut stages reach their
		/// field through ContentCutDomain instead, as J6 and J8 do.
		/// </summary>
		private static Kitte.ContentGame.ContentGame Field => ((Kitte.ContentGame.ContentGameDomain)Content).Behaviour;
		private static int Pieces => Content.GetCurrentPieces().Value;
		/// <summary>
		/// Counts logged event texts by prefix; passing "level_start {" with the brace keeps
		/// level_start_with_day out of the count.
		/// </summary>
		private static int Sent(string prefix) => AnalyticsEvent.Sent.Count(e => e.StartsWith(prefix));

		////////////////////////////////
		// J1-J4: boot and menus

		[Fact]
		public void J1_BootLocksUnscoredStagesAndCountsLaunchesUnderHashedKey()
		{
			// One prefs file is kept for both boots so the second boot reads what the first wrote.
			var path = TempPrefs();
			// Score_3 is set before boot, so boot must keep it while it fills in every other
			// stage.
			Start(() => PlayerPrefs.SetInt("Score_3", 2), prefsPath: path);
			Assert.Equal("Top", Current);
			// Boot must have registered the three managers as AOs and the three services in Core
			// before Top shows.
			Assert.True(Core.HasAO<SkinManagement>() && Core.HasAO<ScoreManagement>() && Core.HasAO<KitteAds>());
			Assert.NotNull(Core.Get<Wellano.TenJin.ITenJin>());
			Assert.NotNull(Core.Get<Wellano.AdGeneration.IAdGeneration>());
			Assert.NotNull(Core.Get<ILocalize>());
			// Boot writes Lock for stages 1 to count - 1, skips 3, which already has a score,
			// writes nothing for stage 0 and writes no key past the last stage.
			var count = Stages.Stages.Length;
			Assert.False(PlayerPrefs.HasKey("Score_0"));
			Assert.All(Enumerable.Range(1, count - 1), i => Assert.Equal(i == 3 ? 2 : (int)Score.Lock, PlayerPrefs.GetInt("Score_" + i)));
			Assert.False(PlayerPrefs.HasKey("Score_" + count));

			// The launch count lives under the MD5 of the key name, and the plain key name stays
			// unwritten.
			var key = Wellano.Aegis.Hash.ComputeMD5(CoreDef.PP_KEY_APPLICATION_OPEN_COUNT);
			Assert.Equal(1, PlayerPrefs.GetInt(key));
			Assert.False(PlayerPrefs.HasKey(CoreDef.PP_KEY_APPLICATION_OPEN_COUNT));
			// A second boot on the same file raises the count to 2 and leaves the preset score
			// alone.
			Start(prefsPath: path);
			Assert.Equal(2, PlayerPrefs.GetInt(key));
			Assert.Equal(2, PlayerPrefs.GetInt("Score_3"));
		}

		[Fact]
		public void J2_TopStartPlaysFurthestStageInItsComposition()
		{
			// This first boot only loads the stage pack so the loop below can pick stage indices
			// from it.
			Start();
			var stages = Stages.Stages;
			// Takes the first Cut stage and the first Divide stage after stage 0, skipping 18,
			// which has its own tutorial composition.
			var cut = Enumerable.Range(1, stages.Length - 1).First(i => i != 18 && stages[i].settings.gameType == GameType.Cut);
			var divide = Enumerable.Range(1, stages.Length - 1).First(i => i != 18 && stages[i].settings.gameType == GameType.Divide);
			var expected = new Dictionary<int, string> { [0] = "NormalGameWithTutorial", [18] = "ReduceGameWithTutorial", [cut] = "ReduceGame", [divide] = "NormalGame" };
			foreach (var pair in expected)
			{
				// Each Play is a new boot, so the composition depends only on the stage index and
				// its game type.
				Play(pair.Key);
				Assert.Equal(pair.Value, Current);
				Assert.Equal(pair.Key, Stages.SelectedStageIndex);
				Assert.Equal(GameState.Play, State);
			}

			// The Tokyo ad shows on the first Top of a run only.
			var host = Start();
			// Start clears the static Tokyo flag, so the first Top of this new run logs the ad.
			Assert.Contains("TokyoAds: show", Log);
			host.Click("buttonSelect");
			Assert.Equal("LevelSelect", Current);
			// A second visit to Top in the same run shows no Tokyo ad.
			Assert.DoesNotContain("TokyoAds", host.Click("buttonBack"));
			Assert.Equal("Top", Current);
		}

		[Fact]
		public void J3_LevelSelectLocksLevelsPastTheFurthestAndCardsOpenStageSelect()
		{
			// Stage scores cycle with i: i=0 gives -1, i=1 gives 0 and i=4 gives 3, then the cycle
			// repeats.
			Func<int, int> score = i => i % 5 - 1;
			var host = Start(() =>
			{
				// Stage 24 is the last stage of level 0, since each level holds 25 stages.
				PlayerPrefs.SetInt("current_stage", 24);
				// Keys are written up to 200 whatever the pack size, so every real stage gets one.
				for (var i = 0; i < 200; i++) PlayerPrefs.SetInt("Score_" + i, score(i));
			});
			host.Click("buttonSelect");
			Assert.Equal("LevelSelect", Current);
			var count = Stages.Stages.Length;
			// Sums stars over stages from..to-1, counting negative scores as zero: stars(0, 5) is
			// 0 + 0 + 1 + 2 + 3 = 6.
			Func<int, int, int> stars = (from, to) => Enumerable.Range(from, to - from).Sum(i => Math.Max(0, score(i)));
			// The total text is the star sum over every stage, then a slash, then three stars per
			// stage.
			Assert.Equal(stars(0, count) + "/" + count * 3, Find<Kitte.ScreenLevel.ScreenLevel>().Single().textTotalStars.text);
			var cards = Find<Kitte.ScreenLevel.LevelItem>();
			// One card per 25 stages, rounded up: with 60 stages (60 + 24) / 25 gives 3 cards.
			Assert.Equal((count + 24) / 25, cards.Count);
			foreach (var card in cards)
			{
				// Level 0 holds the furthest stage (24) and previews it; later levels are locked and preview their first.
				Assert.Equal(stars(card.level * 25, card.level * 25 + 25) + "/75", card.textTotalStars.text);
				Assert.Equal(card.level > 0, card.gameObjectLockSet.activeSelf);
				Assert.Equal(card.level > 0 ? card.level * 25 : 24, card.stageIndex);
				Assert.Equal(card.level == 0, card.buttonSelectedLevel.enabled);
			}
			// Only the level-0 card's button is enabled, so this click opens level 0.
			host.Click("buttonSelectedLevel");
			Assert.Equal("StageSelect", Current);
			Assert.Equal(0, Stages.SelectedLevel);
			host.Click("buttonBack");
			Assert.Equal("LevelSelect", Current);
			host.Click("buttonBack");
			Assert.Equal("Top", Current);
		}

		[Fact]
		public void J4_StageSelectShowsLockAndStarsPerStageAndPlaysOne()
		{
			// Scores for stages 0 to 3; current_stage points at the last of them, stage 3.
			var scores = new[] { 3, 1, 2, 0 };
			var host = Start(() =>
			{
				PlayerPrefs.SetInt("current_stage", scores.Length - 1);
				for (var i = 0; i < scores.Length; i++) PlayerPrefs.SetInt("Score_" + i, scores[i]);
			});
			host.Click("buttonSelect");
			host.Click("buttonSelectedLevel");
			Assert.Equal("StageSelect", Current);
			// Only active items count, and a level shows 25 of them.
			var items = Find<Kitte.ScreenStage.StageItem>().Where(s => s.gameObject.activeSelf).ToList();
			Assert.Equal(25, items.Count);
			for (var i = 0; i < items.Count; i++)
			{
				// Stages past the preset ones hold Lock, because boot filled them in.
				var score = i < scores.Length ? scores[i] : (int)Score.Lock;
				Assert.Equal((i + 1).ToString(), items[i].textNumber.text);
				Assert.Equal(score == (int)Score.Lock, items[i].gameObjectLock.activeSelf);
				// The lit stars equal the score, clamped at zero.
				Assert.Equal(Math.Max(score, 0), items[i].gameObjectStars.Count(s => s.activeSelf));
				Assert.Equal(score == (int)Score.Perfect, items[i].imagePerfect.enabled);
				Assert.Equal(score != (int)Score.Lock, items[i].button.enabled);
			}
			// The third "button" in Find order is stage 2, which then plays on its own NormalGame
			// composition.
			host.Click("button", 2);
			Assert.Equal(2, Stages.SelectedStageIndex);
			Assert.Equal("NormalGame", Current);
		}

		[Fact]
		public void ExampleReachesOnlyShownPanelsAndAnswersMistypedCommands()
		{
			// Run takes a text command; a button that is not on screen gets a reply and changes
			// nothing, so stage 1 stays selected.
			var host = Play(1);
			Assert.Contains("not clicked: no such button", host.Run("click buttonResultNext"));
			Assert.Equal(1, Stages.SelectedStageIndex);
			// Show lists only reachable panels, so the pause dialog's items appear only once Pause
			// is pressed.
			Assert.DoesNotContain("buttonPauseClose", host.Show());
			host.Run("click buttonPause");
			Assert.Contains("textPauseClose", host.Show());
			// A negative button index and frame counts too large or below zero each get either the
			// no-such-button reply or the command list.
			foreach (var line in new[] { "click buttonPauseClose -1", "frames 99999999999", "frames -5" })
			{
				Assert.Matches("not clicked: no such button|^commands:", host.Run(line));
			}
		}

		////////////////////////////////
		// J5-J10: play

		[Fact]
		public void J5_DivideScoresSpreadAgainstRemoteThresholdsAndFailsOnTooManyPieces()
		{
			// Remote thresholds for this boot: a spread up to 1 is Perfect, up to 4 Great, up to 8
			// Good, and anything above is NotClear.
			var host = Play(1, () => { RemoteSettings.Set("score_3", 1f); RemoteSettings.Set("score_2", 4f); RemoteSettings.Set("score_1", 8f); });
			Assert.Equal(GameType.Divide, Stages.SelectedStage.settings.gameType);
			var target = Stages.SelectedStage.settings.targetNum;
			foreach (var spread in new[] { 0.5f, 3.5f, 6f, 10f })
			{
				// Cutting at 0.5 + spread/200 of the width leaves sides that differ by spread
				// percent of the width: spread 6 cuts at 0.53, giving 53 and 47, a spread of 6,
				// which is Good.
				host.CutAt(0.5f + spread / 200f);
				var expected = spread <= 1f ? Score.Perfect : spread <= 4f ? Score.Great : spread <= 8f ? Score.Good : Score.NotClear;
				// One cut brings this stage to its target count, whatever the spread; only the
				// score changes.
				Assert.Equal(target, Pieces);
				Assert.Equal(target + "/" + target, Screen.textPieces.text);
				Assert.Equal(expected, Core.GetAO<ScoreManagement>().score);
				Assert.Equal(expected == Score.NotClear ? GameState.Failed : GameState.Clear, State);
				if (expected != Score.NotClear)
				{
					Assert.Equal((int)expected, Screen.stars.Count(s => s.activeSelf));
					Assert.Equal(expected == Score.Perfect, Screen.imagePerfect.activeSelf);
				}
				// Debris: each piece moves away from the middle.
				var origin = Field.sliceableMeshOrigin.transform;
				for (var i = 0; i < origin.childCount; i++)
				{
					var piece = origin.GetChild(i);
					var side = piece.GetComponent<PolygonCollider2D>().points.Average(p => p.x) < 0 ? -1 : 1;
					Assert.Equal(side, Math.Sign(piece.position.x));
				}
				// Reset brings back one whole piece and the Play state after each result.
				host.Click("buttonResultReset");
				Assert.Equal(GameState.Play, State);
				Assert.Equal(1, Pieces);
			}

			// On stage 13 a cut at 1/target of the width leaves too few pieces and play goes on; a
			// horizontal cut across the whole field then splits every piece, passes the target and
			// fails.
			host = Play(13);
			target = Stages.SelectedStage.settings.targetNum;
			host.CutAt(1f / target);
			Assert.True(Pieces < target);
			Assert.Equal(GameState.Play, State);
			host.CutWorld(-5f, 0f, 5f, 0f);
			Assert.True(Pieces > target);
			Assert.Equal(GameState.Failed, State);
			Assert.Equal(Score.NotClear, Core.GetAO<ScoreManagement>().score);
		}

		[Fact]
		public void J6_CutStageKeepsLargestPieceAndJudgesShareAgainstTarget()
		{
			// Passing the remote Perfect value for Cut stages; the Clear check below allows 2
			// points either side of targetSize.
			var host = Play(4, () => RemoteSettings.Set("reduce_score_3", 2));
			var settings = Stages.rHandleStagePack.Value.stages[4].settings;
			Assert.Equal(GameType.Cut, settings.gameType);
			var target = settings.targetSize;
			// Traced: run one cuts 0.35, keeping 0.35-1 (65), then 0.485, keeping 0.485-1 (51.5);
			// run two cuts 0.6, keeping 0-0.6 (60), then 0.45, keeping 0-0.45 (45).
			var runs = new[] { new[] { 0.35f, 0.485f }, new[] { 0.6f, 0.45f } };
			foreach (var run in runs)
			{
				float low = 0f, high = 1f;
				foreach (var share in run)
				{
					host.CutAt(share);
					// Keeps the bigger side: if the left part (share - low) is longer, the right
					// edge moves in, else the left edge does.
					if (share - low > high - share) high = share; else low = share;
					var ratio = (high - low) * 100f;
					// The shown size is the kept share in percent, checked to one decimal place.
					Assert.Equal(ratio, Content.GetCurrentSize().Value, 1);
					// After each cut only the largest piece stays under the origin.
					Assert.Equal(1, ((Kitte.ContentCut.ContentCutDomain)Content).Behaviour.sliceableMeshOrigin.transform.childCount);
					// Within 2 points of the target is Clear, below it Failed, and above it play
					// goes on.
					var expected = Math.Abs(ratio - target) <= 2f ? GameState.Clear : ratio < target ? GameState.Failed : GameState.Play;
					Assert.Equal(expected, State);
					// Formatted with "#0.0", so 51.5 shows as "51.5%".
					Assert.Equal(ratio.ToString("#0.0") + "%", Screen.textCurrentSize.text);
				}
				Assert.Equal(run == runs[0] ? Score.Perfect : Score.NotClear, Core.GetAO<ScoreManagement>().score);
				// A clear can open skin unlock dialogs, and they must be closed before the result
				// buttons can be reached.
				host.CloseDialogs();
				host.Click("buttonResultReset");
			}
		}

		[Fact]
		public void J7_CutLineTouchingIndivisibleShapeIsRedAndCutsNothing()
		{
			var host = Play(5);
			// Stage 5 has exactly one indivisible shape, and its points steer the cuts below.
			var wall = Stages.SelectedStage.settings.shapes.Single(s => s.sliceType == SliceType.Indivisible).points;
			var history = ((Kitte.ContentGame.ContentGameDomain)Content).cutPositionHistory;
			var x = wall.Average(p => p.x);
			// This line stops 0.1 inside the wall's lowest edge, so it touches the wall: the line
			// turns red, nothing is cut and nothing enters the history.
			host.CutWorld(x, -3f, x, wall.Min(p => p.y) + 0.1f);
			Assert.Equal(1, Pieces);
			Assert.Empty(history);
			Assert.Equal(KitteDef.COLOR_INDIVISIBLE_CUT_LINE, Field.cutLine.startColor);

			// A line at x=4 splits nothing, so the count and history stay, and the line takes the
			// divisible colour again.
			host.CutWorld(4f, -3f, 4f, 3f);
			Assert.Equal(1, Pieces);
			Assert.Empty(history);
			Assert.Equal(KitteDef.COLOR_DIVISIBLE_CUT_LINE, Field.cutLine.startColor);

			// Two touches at once make one cut between the two fingers; stopping 0.1 short of the
			// wall cuts the shape and records both end points, the first at the wall's mean x.
			host.TwoFingerCut(x, -3f, x, wall.Min(p => p.y) - 0.1f);
			Assert.Equal(2, Pieces);
			Assert.Equal(2, history.Count);
			Assert.Equal(x, history[0].x, 3);
		}

		[Fact]
		public void J8_UndoReplaysAllButLastCutAndResetClearsHistory()
		{
			var host = Play(7);
			var history = ((Kitte.ContentGame.ContentGameDomain)Content).cutPositionHistory;
			// Cuts at a quarter and at 0.6 of the width make three pieces.
			host.CutAt(0.25f);
			host.CutAt(0.6f);
			Assert.Equal(3, Pieces);
			// Undo drops the last cut and replays the rest, so two pieces remain and the history
			// holds the two points of the kept cut.
			host.Click("buttonPlayRedo");
			Assert.Equal(2, Pieces);
			Assert.Equal(2, history.Count);
			// The first cut is the one kept and replayed: a quarter and three quarters.
			var origin = Field.sliceableMeshOrigin.transform;
			// Uses each piece collider's area: the smaller piece over the total must be about
			// 0.25.
			var areas = Enumerable.Range(0, origin.childCount).Select(i => MeshSlicerDef.Area(origin.GetChild(i).GetComponent<PolygonCollider2D>().points)).ToList();
			Assert.Equal(0.25f, areas.Min() / areas.Sum(), 2);
			host.Click("buttonPlayReset");
			Assert.Equal(1, Pieces);
			Assert.Empty(history);
			// Undo with no cut recorded leaves the stage as it is.
			Assert.DoesNotContain("Exception", host.Click("buttonPlayRedo"));
			Assert.Equal(1, Pieces);

			host.CutAt(0.5f);
			// A vertical cut and then a horizontal cut reach the target and clear this stage; the
			// result's Redo undoes the horizontal cut and goes back to Play.
			host.CutWorld(-5f, 0f, 5f, 0f);
			Assert.Equal(GameState.Clear, State);
			host.Click("buttonResultRedo");
			Assert.Equal(GameState.Play, State);
			Assert.Equal(2, Pieces);
			host.CutWorld(-5f, 0f, 5f, 0f);
			Assert.Equal(GameState.Clear, State);

			// On a Cut stage, Undo shows the share of the piece kept after the replayed cuts. An
			// indivisible shape beside the piece stays through every Undo.
			host = Start(() => PlayerPrefs.SetInt("current_stage", 4));
			// The stage settings are changed after boot but before Start is pressed, so the added
			// square is part of the stage that loads.
			var settings = Stages.rHandleStagePack.Value.stages[4].settings;
			// Adds a 0.4 by 0.4 indivisible square near the top left of the field.
			settings.shapes = settings.shapes.Append(new Shape { points = new[] { new Vector2(-1.4f, 1.7f), new Vector2(-1f, 1.7f), new Vector2(-1f, 2.1f), new Vector2(-1.4f, 2.1f) }, sliceType = SliceType.Indivisible }).ToArray();
			host.Click("buttonStart");
			var cutOrigin = ((Kitte.ContentCut.ContentCutDomain)Content).Behaviour.sliceableMeshOrigin.transform;
			Func<int> blocks = () => Enumerable.Range(0, cutOrigin.childCount).Count(i => cutOrigin.GetChild(i).GetComponent<SliceableMesh>().property.sliceType == SliceType.Indivisible);
			Assert.DoesNotContain("Exception", host.Click("buttonPlayRedo"));
			// Two children before any cut: the divisible piece and the added square.
			Assert.Equal(2, cutOrigin.childCount);
			host.CutAt(0.2f);
			// Cutting at 0.2 and then 0.9 keeps 0.2 to 0.9, 70; one undo replays only the 0.2 cut
			// (80), and a second undo restores the whole piece (100).
			host.CutAt(0.9f);
			Assert.Equal(70f, Content.GetCurrentSize().Value, 1);
			host.Click("buttonPlayRedo");
			Assert.Equal(80f, Content.GetCurrentSize().Value, 1);
			Assert.Equal(1, blocks());
			host.Click("buttonPlayRedo");
			Assert.Equal(100f, Content.GetCurrentSize().Value, 1);
			Assert.Equal(1, blocks());
		}

		[Fact]
		public void J9_HintAfterRewardedVideoDrawsNextLineAndIsKeptPerStage()
		{
			// The same prefs file is used for the replay at the end, so the saved hint step
			// carries over.
			var path = TempPrefs();
			var host = Play(7, prefsPath: path);
			var hints = Stages.SelectedStage.settings.hints;
			var key = "HintStep_7";
			// Counts hint lines by their object name under the game field.
			Func<int> lines = () => Enumerable.Range(0, Field.transformGameField.childCount).Count(i => Field.transformGameField.GetChild(i).name.StartsWith("prefabHintLine"));
			// The stored step starts at -1, meaning no hint has been shown yet.
			Assert.Equal(-1, PlayerPrefs.GetInt(key));
			Assert.Equal(0, lines());
			for (var step = 0; step < hints.Length; step++)
			{
				Assert.True(Screen.buttonPlayHint.gameObject.activeSelf);
				host.Click("buttonPlayHint");
				Assert.Equal(GameState.Hint, State);
				// The ad offer carries the stage one-based: index 7 is logged as 8.
				Assert.Contains("ad_offer {rewarded=True, network=admob, stage_index=8}", AnalyticsEvent.Sent);
				host.Click("buttonHintLook");
				Assert.Equal(GameState.Play, State);
				// HintStep_7 holds the index of the last hint shown, so it is 0 after the first
				// one.
				Assert.Equal(step, PlayerPrefs.GetInt(key));
				Assert.Equal(step + 1, lines());
			}
			// Once every hint has been shown, the hint button hides.
			Assert.False(Screen.buttonPlayHint.gameObject.activeSelf);

			// A new boot on the same file redraws every seen hint at once and keeps the button
			// hidden.
			Play(7, prefsPath: path);
			Assert.Equal(hints.Length, lines());
			Assert.False(Screen.buttonPlayHint.gameObject.activeSelf);
		}

		[Fact]
		public void J10_PauseMenuClosesSharesMutesAndGoesBack()
		{
			var host = Play(1);
			host.Click("buttonPause");
			// Pause sets the Pause state, and the cut after it must split nothing.
			Assert.Equal(GameState.Pause, State);
			Assert.True(Screen.pauseDialog.activeSelf);
			host.CutAt(0.5f);
			Assert.Equal(1, Pieces);
			var mute = Core.Get<Wellano.Furin.IFurin>().Get<Wellano.Furin.UMute>();
			var muted = mute.IsMute;
			// Each press flips mute, so two presses restore the first value.
			host.Click("buttonPauseSound");
			Assert.Equal(!muted, mute.IsMute);
			host.Click("buttonPauseSound");
			Assert.Equal(muted, mute.IsMute);
			// The share button's log must hold the share text.
			Assert.Contains("share text", host.Click("buttonPauseTwitter"));
			// Close returns to Play and hides the dialog; GoBack instead leaves for Top.
			host.Click("buttonPauseClose");
			Assert.Equal(GameState.Play, State);
			Assert.False(Screen.pauseDialog.activeSelf);
			host.Click("buttonPause");
			host.Click("buttonPauseGoBack");
			Assert.Equal("Top", Current);
		}

		////////////////////////////////
		// J11-J14: results

		[Fact]
		public void J11_ClearSavesHigherScoreOpensLockedNextStageAndFailOffersSkip()
		{
			// Stage 2 already opened: not opened again; a lower score is not saved; no skip with a score.
			var host = Play(1, () => { PlayerPrefs.SetInt("Score_1", 2); PlayerPrefs.SetInt("Score_2", 2); RemoteSettings.Set("skip_stage", 1); });
			// A 4.5 spread scores Good, below the saved 2, so Score_1 stays 2 and first_perfect is
			// not written.
			host.CutAt(0.5f + 4.5f / 200f);
			Assert.Equal(Score.Good, Core.GetAO<ScoreManagement>().score);
			Assert.Equal(2, PlayerPrefs.GetInt("Score_1"));
			Assert.False(PlayerPrefs.HasKey("first_perfect"));
			host.Click("buttonResultReset");
			host.CutAt(0.5f);
			// A perfect cut raises Score_1 to 3, writes first_perfect, and leaves the already
			// opened stage 2 and current_stage as they were.
			Assert.Equal(3, PlayerPrefs.GetInt("Score_1"));
			Assert.Equal(2, PlayerPrefs.GetInt("Score_2"));
			Assert.Equal(1, PlayerPrefs.GetInt("current_stage"));
			Assert.True(PlayerPrefs.HasKey("first_perfect"));
			host.Click("buttonResultReset");
			// A cut at 0.6 fails, and with a saved score the skip button stays hidden.
			host.CutAt(0.6f);
			Assert.Equal(GameState.Failed, State);
			Assert.False(Screen.buttonResultSkip.gameObject.activeSelf);

			// No score: the skip button on the skip_stage-th failure; Skip opens and plays the next stage.
			host = Play(1, () => RemoteSettings.Set("skip_stage", 2));
			host.CutAt(0.6f);
			Assert.Equal(GameState.Failed, State);
			Assert.False(Screen.buttonResultSkip.gameObject.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("Skip_1"));
			Assert.Equal(0, PlayerPrefs.GetInt("Score_1"));
			host.Click("buttonResultReset");
			host.CutAt(0.6f);
			Assert.True(Screen.buttonResultSkip.gameObject.activeSelf);
			// Skip opens stage 2 with score 0, moves current_stage to 2, plays it and leaves
			// Score_1 at 0.
			host.Click("buttonResultSkip");
			Assert.Equal(2, Stages.SelectedStageIndex);
			Assert.Equal(2, PlayerPrefs.GetInt("current_stage"));
			Assert.Equal(0, PlayerPrefs.GetInt("Score_2"));
			Assert.Equal(0, PlayerPrefs.GetInt("Score_1"));
			// Clearing stage 2 opens stage 3 with 0 and moves current_stage to 3.
			host.CutAt(0.5f);
			Assert.Equal(GameState.Clear, State);
			Assert.Equal(3, PlayerPrefs.GetInt("current_stage"));
			Assert.Equal(0, PlayerPrefs.GetInt("Score_3"));
		}

		[Fact]
		public void J12_NextPlaysFollowingStageOrTopAfterLast()
		{
			var host = Play(1);
			host.CutAt(0.5f);
			// Next goes straight to stage 2 and into play.
			host.Click("buttonResultNext");
			Assert.Equal(2, Stages.SelectedStageIndex);
			Assert.Equal(GameState.Play, State);

			var last = Stages.Stages.Length - 1;
			// After the last stage, Next leaves for Top.
			host = Play(last);
			host.CutAt(0.5f);
			Assert.Equal(GameState.Clear, State);
			host.Click("buttonResultNext");
			Assert.Equal("Top", Current);
		}

		[Fact]
		public void J13_JapaneseResultScreenShowsStarsAdsAndTrap()
		{
			// A Japanese run with ad timing 2, trap timing 1 and both admob ratios at 0 for this
			// boot.
			var host = Play(1, () =>
			{
				RemoteSettings.Set("ja_ad_timing", 2);
				RemoteSettings.Set("ja_trap_timing", 1);
				RemoteSettings.Set("android_ad_ratio_admob", 0);
				RemoteSettings.Set("android_trap_ratio_admob", 0);
			}, japanese: true);
			// A 4.5 spread gives one star.
			host.CutAt(0.5f + 4.5f / 200f);
			// In this Japanese run, Next shows the Result composition, and its log holds the
			// bottom and centre ads.
			var log = host.Click("buttonResultNext");
			Assert.Equal("Result", Current);
			var result = Find<Kitte.ScreenResult.ScreenResult>().Single();
			Assert.True(result.clearZone.activeSelf);
			Assert.False(result.failedZone.activeSelf);
			Assert.Equal(1, result.stars.Count(s => s.activeSelf));
			Assert.Contains("AdGeneration: show bottom", log);
			Assert.Contains("AdGeneration: show center", log);
			// Closing the trap shows the bottom ad again and hides the trap zone.
			Assert.Contains("AdGeneration: show bottom", host.Click("buttonTrapClose"));
			Assert.False(result.trapZone.activeSelf);

			// The second play makes the count a multiple of ja_ad_timing: interstitial, no trap.
			host.Click("buttonClearRetry");
			// Retry plays stage 1 again on NormalGame.
			Assert.Equal("NormalGame", Current);
			Assert.Equal(1, Stages.SelectedStageIndex);
			host.CutAt(0.5f);
			Assert.DoesNotContain("show center", host.Click("buttonResultNext"));
			result = Find<Kitte.ScreenResult.ScreenResult>().Single();
			// A perfect cut shows three stars on the result.
			Assert.Equal(3, result.stars.Count(s => s.activeSelf));
			// The result's Next plays stage 2.
			host.Click("buttonNext");
			Assert.Equal(2, Stages.SelectedStageIndex);
			Assert.Equal("NormalGame", Current);
		}

		[Fact]
		public void J14_TutorialStepsOnTapsThenHidesAndResetReplaysWithout()
		{
			var host = Play(0);
			var tutorial = Find<Kitte.ScreenTutorial.ScreenTutorial>().Single();
			var localize = Core.Get<ILocalize>();
			// Stage 0 sends tutorial_start once when the run opens it.
			Assert.Equal(1, Sent("tutorial_start"));
			// Six steps: step n shows text divide_tips_tutorial + n with only tip n active, and
			// each tap moves on one step.
			for (var step = 0; step < 6; step++)
			{
				Assert.Equal(localize.GetLocalizeText(step + (int)LocalizeTextIdentifier.divide_tips_tutorial), tutorial.textMainDiscription.text);
				Assert.Equal(Enumerable.Range(0, 6).Select(i => i == step), tutorial.gameObjectTips.Select(t => t.activeSelf));
				host.Tap(10, 10);
			}
			// After the sixth tap the tutorial hides, sends tutorial_complete once, and none of
			// the taps cut anything.
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Equal(1, Sent("tutorial_complete"));
			Assert.Equal(1, Pieces);

			host.CutAt(0.5f);
			Assert.Equal(GameState.Clear, State);
			// Reset replays stage 0 on NormalGame, without the tutorial composition.
			host.Click("buttonResultReset");
			Assert.Equal("NormalGame", Current);
			Assert.Equal(0, Stages.SelectedStageIndex);

			// Stage 19's tutorial tells of cutting to a size.
			Play(18);
			// Stage index 18 opens its tutorial on the cut_tips_tutorial text.
			Assert.Equal(localize.GetLocalizeText(LocalizeTextIdentifier.cut_tips_tutorial), Find<Kitte.ScreenTutorial.ScreenTutorial>().Single().textMainDiscription.text);
		}

		////////////////////////////////
		// J15-J19: skins, texts, ads, analytics

		/// <summary>
		/// Clicks the tile of the skin screen for which pick is true, by its place among the
		/// tiles the player can press.
		/// </summary>
		private static void ClickTile<T>(Example.Host host, Func<T, bool> pick) where T : MonoBehaviour
		{
			// A tile counts only if its decide button is enabled and active in the hierarchy.
			Func<ButtonEx, bool> reachable = b => b.enabled && b.gameObject.activeInHierarchy;
			// Both tile kinds are collected in Find's depth-first order, so the index passed to
			// Click is the tile's place among reachable decide buttons of either kind.
			var tiles = Find<MonoBehaviour>().Where(b => (b is WallPaperItem w && reachable(w.buttonDecide)) || (b is CutIconItem c && reachable(c.buttonDecide))).ToList();
			host.Click("buttonDecide", tiles.FindIndex(t => t is T item && pick(item)));
		}

		[Fact]
		public void J15_SkinScreenSelectsUnlockedSkinsAndGameShowsThem()
		{
			var path = TempPrefs();
			// current_stage 10 is set so that stage-based skins can be unlocked in this run.
			var host = Start(() => PlayerPrefs.SetInt("current_stage", 10), prefsPath: path);
			host.Click("buttonSkin");
			Assert.Equal("Skin", Current);
			var screen = Find<ScreenSkin>().Single();
			var skins = Core.GetAO<SkinManagement>();
			host.Click("buttonWallPaper");
			Assert.True(screen.goWallPaper.activeSelf);
			Assert.False(screen.goCutIcon.activeSelf);
			// Takes the last unlocked wallpaper that is not the current one, so selecting it is a
			// visible change.
			var wallPaper = skins.rHandlerSkinPack.Value.wallPaperSkins.Last(s => s != skins.WallPaperSkinCurrent.Value && skins.IsUnlocked(s));
			ClickTile<WallPaperItem>(host, w => w.imageBackground.sprite == wallPaper.sprite);
			Assert.Same(wallPaper, skins.WallPaperSkinCurrent.Value);
			// The choice is saved as the skin's Guid string, and its use event is sent.
			Assert.Equal(wallPaper.Guid.ToString(), PlayerPrefs.GetString("wall_paper_skin"));
			Assert.Same(wallPaper.sprite, screen.imageBackground.sprite);
			Assert.Contains(wallPaper.useEventName + " {}", AnalyticsEvent.Sent);

			host.Click("buttonCutIcon");
			Assert.True(screen.goCutIcon.activeSelf);
			Assert.False(screen.goWallPaper.activeSelf);
			var cutIcon = skins.rHandlerSkinPack.Value.cutIconSkins.Last(s => s != skins.CutIconSkinCurrent.Value && skins.IsUnlocked(s));
			ClickTile<CutIconItem>(host, c => c.animator.runtimeAnimatorController == cutIcon.animatorController);
			Assert.Equal(cutIcon.Guid.ToString(), PlayerPrefs.GetString("cut_icon_skin"));

			// The choice is written when the run quits, so the next run shows it.
			host.Click("buttonBack");
			// Quit writes the prefs, and the next Start on the same file loads them.
			host.Quit();
			host = Start(prefsPath: path);
			host.Click("buttonStart");
			// Compared by name, because the new run loads its own sprite and controller objects.
			Assert.Equal(wallPaper.sprite.name, Field.spriteRendererBackground.sprite.name);
			Assert.Equal(cutIcon.animatorControllerInGame.name, Field.animatorCutIcon[0].runtimeAnimatorController.name);
		}

		[Fact]
		public void J16_SkinUnlockRulesPerCategoryDialogAndWatchMovieTile()
		{
			// This boot only reads the skin pack.
			Start();
			var pack = Core.GetAO<SkinManagement>().rHandlerSkinPack.Value;
			var all = pack.wallPaperSkins.Cast<Skin>().Concat(pack.cutIconSkins).ToList();
			// Gives the value of the first wallpaper skin in a category.
			Func<AchievementCategory, int> first = c => pack.wallPaperSkins.First(s => s.category == c).value;
			// Login at the highest login value: that skin stays locked (it needs one more), lower ones open.
			int login = all.Where(s => s.category == AchievementCategory.ContinuousLogin).Max(s => s.value);
			int stage = first(AchievementCategory.ClearStage), stars = first(AchievementCategory.GetStar);
			var movie = pack.wallPaperSkins.First(s => s.category == AchievementCategory.WatchMovie);
			var host = Start(closeDialogs: false, setup: () =>
			{
				PlayerPrefs.SetInt("max_continuous_login", login);
				PlayerPrefs.SetInt("current_stage", stage);
				// Writes up to three stars per stage until the total reaches stars: 7 gives
				// Score_0 = 3, Score_1 = 3 and Score_2 = 1.
				for (var i = 0; i * 3 < stars; i++) PlayerPrefs.SetInt("Score_" + i, Math.Min(3, stars - i * 3));
				PlayerPrefs.SetInt("num_watch_movie_" + movie.openEventName, movie.value);
			});
			// Expected unlocks: login needs value + 1 days, stages and stars need value, and a
			// WatchMovie skin needs its own video count.
			Func<Skin, bool> unlocked = s => s.category == AchievementCategory.Default
				|| s.category == AchievementCategory.ContinuousLogin && login >= s.value + 1
				|| s.category == AchievementCategory.ClearStage && stage >= s.value
				|| s.category == AchievementCategory.GetStar && stars >= s.value
				|| s.category == AchievementCategory.WatchMovie && PlayerPrefs.GetInt("num_watch_movie_" + s.openEventName) >= s.value;
			// Each unlocked skin with an open event sends that event once and gets one dialog, in
			// the order of this list.
			var announced = all.Where(s => !string.IsNullOrEmpty(s.openEventName) && unlocked(s)).ToList();
			Assert.Contains(all, s => !unlocked(s));
			Assert.All(all.Where(s => !string.IsNullOrEmpty(s.openEventName)), s => Assert.Equal(unlocked(s), AnalyticsEvent.Sent.Contains(s.openEventName + " {}")));
			var dialogs = Find<DialogSkinUnlocked>();
			Assert.Equal(announced.Count, dialogs.Count);
			// The ClearStage dialog's subtitle is "Clear Stage" followed by the stage value.
			Assert.Equal("Clear Stage" + stage, dialogs[announced.FindIndex(s => s.category == AchievementCategory.ClearStage)].textSubTitle.text);
			// Close removes one dialog; Go opens the Skin screen.
			host.Click("buttonClose");
			Assert.Equal(announced.Count - 1, Find<DialogSkinUnlocked>().Count);
			host.Click("buttonGo");
			Assert.Equal("Skin", Current);
			host.CloseDialogs();

			// A locked WatchMovie tile plays a rewarded video per press and unlocks at its count.
			var locked = Core.GetAO<SkinManagement>().rHandlerSkinPack.Value.cutIconSkins.First(s => s.category == AchievementCategory.WatchMovie);
			Assert.False(unlocked(locked));
			host.Click("buttonCutIcon");
			// Each press on the locked tile plays one rewarded video and counts it; the open event
			// is sent only at the press that reaches the value.
			for (var n = 1; n <= locked.value; n++)
			{
				ClickTile<CutIconItem>(host, c => c.animator.runtimeAnimatorController == locked.animatorController);
				Assert.Equal(n, PlayerPrefs.GetInt("num_watch_movie_" + locked.openEventName));
				Assert.Equal(n == locked.value, AnalyticsEvent.Sent.Contains(locked.openEventName + " {}"));
			}
			// When the count is reached the tile's lock set hides.
			Assert.False(Find<CutIconItem>().Single(c => c.animator.runtimeAnimatorController == locked.animatorController).goLockSet.activeSelf);

			// A wallpaper tile unlocked by its videos selects on the next press and plays no more.
			host = Start();
			var paper = Core.GetAO<SkinManagement>().rHandlerSkinPack.Value.wallPaperSkins.First(s => s.category == AchievementCategory.WatchMovie);
			host.Click("buttonSkin");
			// Presses up to the video count unlock the wallpaper; the next press selects it
			// without adding to the count.
			for (var n = 1; n <= paper.value; n++)
			{
				ClickTile<WallPaperItem>(host, w => w.imageBackground.sprite == paper.sprite);
			}
			host.CloseDialogs();
			ClickTile<WallPaperItem>(host, w => w.imageBackground.sprite == paper.sprite);
			Assert.Equal(paper.value, PlayerPrefs.GetInt("num_watch_movie_" + paper.openEventName));
			Assert.Same(paper, Core.GetAO<SkinManagement>().WallPaperSkinCurrent.Value);

			// Launches on four consecutive days open the Day3 skin; a gap of two days starts the run again.
			var path = TempPrefs();
			// lastLaunch(days) sets the last login date that many days back, in the login date
			// format.
			Func<int, Action> lastLaunch = days => () => PlayerPrefs.SetString(CoreDef.PP_KEY_LAST_LOGIN_DATE, DateTime.Now.AddDays(-days).ToString(CoreDef.FORMAT_LOGIN_DATE, CultureInfo.InvariantCulture));
			for (var day = 1; day <= 4; day++)
			{
				// Day 1 is a new file; each later boot starts one day after the last, so the max
				// login equals the day and Day3 opens on the fourth launch (4 ≥ 3 + 1).
				Start(day == 1 ? null : lastLaunch(1), prefsPath: path, closeDialogs: false);
				Assert.Equal(day, PlayerPrefs.GetInt("max_continuous_login"));
				Assert.Equal(day == 4, Find<DialogSkinUnlocked>().Any(d => d.textSubTitle.text == "Clear Day3"));
			}
			// A second launch on the same day keeps the run at 4.
			Start(prefsPath: path);
			Assert.Equal(4, PlayerPrefs.GetInt(CoreDef.PP_KEY_CONTINUOUS_LOGIN));
			// A gap of two days resets the run to 1, while the max stays at 4.
			Start(lastLaunch(2), prefsPath: path);
			Assert.Equal(1, PlayerPrefs.GetInt(CoreDef.PP_KEY_CONTINUOUS_LOGIN));
			Assert.Equal(4, PlayerPrefs.GetInt("max_continuous_login"));
		}

		[Fact]
		public void J17_TextsFollowSystemLanguage()
		{
			// The default boot uses English texts and logs the language user property; a Japanese
			// boot does the same in Japanese.
			Play(1);
			Assert.Equal("Close", Screen.textPauseClose.text);
			Assert.Contains("user property language=English", Log);
			Play(1, japanese: true);
			Assert.Equal("閉じる", Screen.textPauseClose.text);
			Assert.Contains("user property language=Japanese", Log);
		}

		[Fact]
		public void J18_InterstitialPacingByPlayCountOrPlayTime()
		{
			// Count pacing: ad_start 1, ad_timing_2 of 3, and interstitial_count preset to 1.
			var host = Play(1, () =>
			{
				RemoteSettings.Set("ad_start", 1);
				RemoteSettings.Set("ad_timing_2", 3);
				PlayerPrefs.SetInt("interstitial_count", 1);
			});
			// Traced: starting stage 1 gives 2, Next into stage 2 gives 3, Reset gives 4, and the
			// next Next brings the count back to 1.
			Assert.Equal(2, PlayerPrefs.GetInt("interstitial_count"));
			host.CutAt(0.5f);
			host.Click("buttonResultNext");
			Assert.Equal(3, PlayerPrefs.GetInt("interstitial_count"));
			host.Click("buttonPlayReset");
			Assert.Equal(4, PlayerPrefs.GetInt("interstitial_count"));
			host.CutAt(0.5f);
			host.Click("buttonResultNext");
			Assert.Equal(1, PlayerPrefs.GetInt("interstitial_count"));

			// Time pacing: ad_types 2 and a 10-second ad_timing_3, with 10 seconds already stored.
			host = Play(1, () =>
			{
				RemoteSettings.Set("ad_start", 1);
				RemoteSettings.Set("ad_types", 2);
				RemoteSettings.Set("ad_timing_3", 10f);
				PlayerPrefs.SetFloat("interstitial_time", 10f);
			});
			host.Click("buttonPause");
			// Opening pause adds the elapsed time; Next after a clear sets it back to 0.
			Assert.True(PlayerPrefs.GetFloat("interstitial_time") > 10f);
			host.Click("buttonPauseClose");
			host.CutAt(0.5f);
			host.Click("buttonResultNext");
			Assert.Equal(0f, PlayerPrefs.GetFloat("interstitial_time"));
		}

		[Fact]
		public void J19_StageStartEventsOncePerStageAndTenJinFirstPlays()
		{
			// One prefs file for every Play below, so stages already played keep their first-play
			// state.
			var path = TempPrefs();
			var host = Play(0, prefsPath: path);
			// The first play of stage 0 logs first_play_1 (one-based) and sends the login and
			// start events.
			Assert.Contains("TenJin: event first_play_1", Log);
			Assert.Contains("login {}", Firebase.Analytics.FirebaseAnalytics.Logged);
			Assert.Contains("game_start {stage_index=1}", AnalyticsEvent.Sent);
			Assert.Contains("level_start {level_name=standard_game, stage_index=1}", AnalyticsEvent.Sent);
			Assert.Contains("level_start_with_day {stage_index=1}", AnalyticsEvent.Sent);
			host.CutAt(0.5f);
			// Reset counts a second game_start, but level_start stays at one and no new first-play
			// event is logged.
			var log = host.Click("buttonResultReset");
			Assert.Equal(2, Sent("game_start"));
			Assert.Equal(1, Sent("level_start {"));
			Assert.DoesNotContain("TenJin", log);

			// Stages 9 and 29 are played only where the pack has them, and each logs its own
			// one-based level_start and first-play event.
			foreach (var stage in new[] { 9, 29 }.Where(i => i < Stages.Stages.Length))
			{
				Play(stage, prefsPath: path);
				Assert.Contains("level_start {level_name=standard_game, stage_index=" + (stage + 1) + "}", AnalyticsEvent.Sent);
				Assert.Contains("TenJin: event first_play_" + (stage + 1), Log);
			}
		}
	}
}
