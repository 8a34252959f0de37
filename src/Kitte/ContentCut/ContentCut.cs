/*
 * Runs the cutting game screen. On awake the behaviour creates the domain's stage, cutter, history
 * and reactive values; each frame it updates the cutter while ready, and in LateUpdate the domain
 * applies any pending game-state change. Each cut that slices something records its two endpoints
 * and keeps only the largest piece; one frame later the remaining area ratio is compared with the
 * target to choose Clear or Failed. Undo and reset rebuild the stage and replay recorded cuts
 * across frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using GoogleMobileAds.Api;
using Kitte.ScreenGame;
using Wellano;
using Wellano.AdGeneration;
using Wellano.Gnosis;
using Wellano.IGAWorks;
using Wellano.Mies;
using Wellano.TenJin;
using Wellano.Xeno;
using Wellano.Xeno.Ads;
using Wellano.Xeno.HapticFeedback;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using MeshSlicer;

namespace Kitte.ContentCut
{
	public class ContentCut : Wellano.ContentBehaviour<ContentCut, ContentCutDomain>
	{
		#region Reference field

		public Camera cameraGame;
		public Transform transformGameField;

		public SpriteRenderer spriteRendererBackground;
		/// <summary>
		/// StartContent writes indices 0 and 1, so at least two animators are needed.
		/// </summary>
		public Animator[] animatorCutIcon;

		public GameObject prefabOutline;
		public GameObject prefabHintLine;
		public GameObject prefabTextAreaRatio;

		public Texture textureDetail;

		public LineRenderer cutLine;
		public Transform[] transformCutLinePoints;

		/// <summary>
		/// CheckResult walks the direct children of this object and reads a SliceableMesh from
		/// each.
		/// </summary>
		public GameObject sliceableMeshOrigin;

		#endregion

		#region MonoBehaviourContent family

		/// <summary>
		/// Runs before StartContent, so the history list and reactive values exist before any cut
		/// or subscriber reads them; the score is reset for the new round.
		/// </summary>
		protected override void AwakeContent()
		{
			// 必要なインスタンスを生成
			domain.cutPositionHistory = new List<Vector2>();

			domain.stage = new Stage(domain);
			domain.cutter = new Cutter(domain, cutLine, transformCutLinePoints);

			domain.currentPieces = new ReactiveProperty<int>();
			domain.currentSize = new ReactiveProperty<float>(100f);

			Core.GetAO<ScoreManagement>().Reset();

			// Tuning thresholds from remote settings, falling back to 5, 3 and 1 when a key is
			// absent; CheckResult uses perfectRatio as the tolerance around targetSize.
			domain.goodRatio = RemoteSettings.GetInt("reduce_score_1", 5);
			domain.greatRatio = RemoteSettings.GetInt("reduce_score_2", 3);
			domain.perfectRatio = RemoteSettings.GetInt("reduce_score_3", 1);
		}

		protected override IEnumerator WarmUpContent()
		{
			yield break;
		}

		protected override void StartContent()
		{
			var stage = Core.GetAO<StageManagement>().SelectedStage;

			domain.unsubscribeWallPaper = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);

			animatorCutIcon[0].runtimeAnimatorController =
				Core.GetAO<SkinManagement>().CutIconSkinCurrent.Value.animatorControllerInGame;
			animatorCutIcon[1].runtimeAnimatorController =
				Core.GetAO<SkinManagement>().CutIconSkinCurrent.Value.animatorControllerInGame;

			// On the iOS full-screen resolution category the camera's orthographic size is raised
			// to 8, showing more of the field.
			if (Core.Get<Wellano.IOrchestra>().Get<UManageScreen>().GetResolutionCategory() == ResolutionCategory.AllScreenDisplay_iOS)
			{
				domain.Behaviour.cameraGame.orthographicSize = 8f;
			}

			domain.hints = stage.settings.hints;
			domain.targetSize = stage.settings.targetSize;
		}

		protected override void ReadyContent()
		{
		}

		protected override void OnDestroyContent()
		{
			domain.unsubscribeWallPaper?.Dispose();
			domain.cutter?.Dispose();
		}

		protected void Update()
		{
			if (IsNotReady())
				return;
			
			domain.cutter.Update();
		}

		/// <summary>
		/// Coroutines resumed after Update, such as the one-frame result check, have already run
		/// here, so a Clear or Failed result takes effect in the same frame.
		/// </summary>
		protected override void LateUpdate()
		{
			base.LateUpdate();

			if (IsNotReady())
				return;

			domain.ChangeState();
		}

		#endregion

		private void ChangeWallPaper(WallPaperSkin skin)
		{
			spriteRendererBackground.sprite = skin.sprite;
		}
	}
	
		public class ContentCutDomain : ContentDomain<ContentCut>, IUseCutter, IContentGame
		{
			public IDisposable unsubscribeWallPaper;

			// ゲーム開始時に生成したデータ
			public Stage stage;
			public Cutter cutter;
			public Hint[] hints;
			
			// Undo Redo用に使用
			public List<Vector2> cutPositionHistory;
			
			public float maxArea;
			
			// 運営サイドでいじる数値
			public float targetSize;
			public float goodRatio;
			public float greatRatio;
			public float perfectRatio;

			// 次に遷移するゲームステート
			public GameState nextGameState;

			public ReactiveProperty<int> currentPieces;
			public ReactiveProperty<float> currentSize;

			public void Redo()
			{
				Behaviour.StartCoroutine(RedoInternal());
			}
			
			public IEnumerator RedoInternal()
			{
				// With no cut recorded there is nothing to undo, so the stage stays as it is.
				if (this.cutPositionHistory.Count == 0)
					yield break;

				stage.Regenerate();

				yield return null;

				// Example: with history [A1, B1, A2, B2] the count is 4, so indices 3 then 2 are
				// removed, leaving [A1, B1]; removing the higher index first keeps the lower one
				// valid.
				var pointCount = this.cutPositionHistory.Count;

				// このstageに、切った後の頂点があるので、消す！
				this.cutPositionHistory.RemoveAt(pointCount - 1);
				// History holds two points per cut (A, then B).
				this.cutPositionHistory.RemoveAt(pointCount - 2);

				// 切る位置を算出してリフレッシュ！
				List<SliceInfo> infoSlices = new List<SliceInfo>();
				// Replays one cut per frame, taking points in pairs. As in OnCut, only the largest
				// piece of each replayed cut is kept; shapes the cut did not split stay.
				for (int i = 0; i < this.cutPositionHistory.Count; i += 2)
				{
					infoSlices.Clear();
					MeshSlicer.MeshSlicer2D.Slice(this.cutPositionHistory[i], this.cutPositionHistory[i + 1], true, ref infoSlices);

					var maxAreaTemp = 0f;
					GameObject largestPiece = null;
					foreach (SliceInfo infoSlice in infoSlices)
					foreach (GameObject piece in infoSlice.ChildObjects)
					{
						var areaTemp = MeshSlicer.MeshSlicerDef.Area(piece.GetComponent<PolygonCollider2D>().points);
						// Strict comparison keeps the first of equally large pieces. Destroy is
						// deferred to the end of the frame.
						if (maxAreaTemp < areaTemp)
						{
							maxAreaTemp = areaTemp;
							UnityEngine.Object.Destroy(largestPiece);
							largestPiece = piece;
						}
						else
						{
							UnityEngine.Object.Destroy(piece);
						}
					}

					stage.AddOutline(largestPiece, largestPiece.GetComponent<PolygonCollider2D>().points, largestPiece.GetComponent<SliceableMesh>().property.sliceType);
				
					yield return null;
				}

				this.currentSize.Value = stage.CalcAreaRatio();
			}
			
			public void Reset()
			{
				Behaviour.StartCoroutine(ResetInternal());
			}
			
			/// <summary>
			/// Clearing the history means a later undo finds nothing to replay.
			/// </summary>
			public IEnumerator ResetInternal()
			{
				this.stage.Regenerate();
				this.cutPositionHistory.Clear();

				yield return null;

				this.currentSize.Value = stage.CalcAreaRatio();
			}

			/// <summary>
			/// Example: a Start request generates the stage, records maxArea, shows saved hints,
			/// sends the start event, sets Start and queues Play; the next call registers touch,
			/// sets Play and clears the request.
			/// </summary>
			public void ChangeState()
			{
				if (this.nextGameState == GameState.None)
					return;

				var score = Core.GetAO<ScoreManagement>();
				
				// Requesting the state already in effect just drops the request with no side
				// effects.
				if (this.nextGameState == score.gameState.Value)
				{
					this.nextGameState = GameState.None;
					return;
				}
				
				GameState followingState;

				// ステート別遷移時の処理
				switch (score.gameState.Value)
				{
					case GameState.Play:
						this.cutter.UnregisterTouch();
						break;
				}

				followingState = GameState.None;

				switch (this.nextGameState)
				{
					case GameState.Start:
						this.stage.Generate();
						maxArea = stage.CalcArea();
						ShowHint();
						Core.GetAO<StageManagement>().SendEventStartStage();
						followingState = GameState.Play;
						break;
					case GameState.Play:
						this.cutter.RegisterTouch();
						break;
					case GameState.Clear:
						Core.GetAO<StageManagement>().OpenNextStage();
						Core.GetAO<StageManagement>().SaveScore(score.score);
						break;
					case GameState.Failed:
						break;
				}

				// The state is written after the side effects, so subscribers to gameState see a
				// generated stage or a saved score.
				score.gameState.Value = this.nextGameState;
				this.nextGameState = followingState;
			}

			/// <summary>
			/// PlayerData内にあるStepだけ生成
			/// </summary>
			public void ShowHint()
			{
				// Stored step s means hints 0 through s were shown. Example: s = 1 recreates
				// hints[0] and hints[1]; on a first visit -1 is stored and none is shown.
				var key = $"HintStep_{Core.GetAO<StageManagement>().SelectedStageIndex}";
				// まだHintのStep(0~)が保存されていなかったら、StepをPlayerPrefsに-1で保存
				if (PlayerPrefs.HasKey(key))
				{
					var stepStage = PlayerPrefs.GetInt(key);
					for (int i = 0; i <= stepStage; i++)
					{
						stage.CreateHint(hints[i]);
					}
				}
				else
				{
					PlayerPrefs.SetInt(key, -1);
					PlayerPrefs.Save();
				}
				
			}

			/// <summary>
			/// Shows one more hint and stores its index. Example: stored -1 gives step 0, so
			/// hints[0] is created and 0 saved; once the step reaches hints.Length nothing happens.
			/// </summary>
			public void NextHint()
			{
				var key = $"HintStep_{Core.GetAO<StageManagement>().SelectedStageIndex}";
				var stepStage = PlayerPrefs.GetInt(key) + 1;
				if (stepStage < hints.Length)
				{
					this.stage.CreateHint(hints[stepStage]);
					PlayerPrefs.SetInt(key, stepStage);
					PlayerPrefs.Save();
				}
			}

			#region External Method

			public Camera GetCamera()
			{
				return Behaviour.cameraGame;
			}

			/// <summary>
			/// Ignored on an indivisible shape; history and haptics change only when the slice
			/// produced results.
			/// </summary>
			public void OnCut(Vector2 positionA, Vector2 positionB)
			{
				if (KitteDef.ExistIndivisibleShape(positionA, positionB))
				{
					return;
				}

				var infoSlices = new List<SliceInfo>();
				MeshSlicer.MeshSlicer2D.Slice(positionA, positionB, true, ref infoSlices);

				if (infoSlices.Count > 0)
				{
					HapticFeedback.PlayHapticFeedback(HapticFeedbackType.Medium);
					this.cutPositionHistory.Add(positionA);
					this.cutPositionHistory.Add(positionB);

					
					var maxAreaTemp = 0f;
					GameObject largestPiece = null;
					for (int i = 0; i < infoSlices.Count; i++)
					{
						for (int j = 0; j < infoSlices[i].ChildObjects.Count; j++)
						{
							GameObject piece = infoSlices[i].ChildObjects[j];
							var areaTemp = MeshSlicer.MeshSlicerDef.Area(piece.GetComponent<PolygonCollider2D>().points);
							// A piece replaces the current largest only when strictly bigger, and
							// every other piece is destroyed. Example: areas 4, 9, 9 keep the
							// first 9 and destroy the other two.
							if (maxAreaTemp < areaTemp)
							{
								maxAreaTemp = areaTemp;
								UnityEngine.Object.Destroy(largestPiece);
								largestPiece = piece;
							}
							else
							{
								UnityEngine.Object.Destroy(piece);
							}
						}
					}
					
					stage.AddOutline(largestPiece, largestPiece.GetComponent<PolygonCollider2D>().points, largestPiece.GetComponent<SliceableMesh>().property.sliceType);

					// The result check waits a frame so the Destroy calls above have completed
					// first.
					Behaviour.StartCoroutine(this.OnCutInternal());
				}
			}

			private IEnumerator OnCutInternal()
			{
				yield return null;
				this.CheckResult();
			}

			/// <summary>
			/// Example: target 30, perfectRatio 1: ratio 30.8 gives gap 0.8, so Perfect and Clear;
			/// ratio 28 gives gap 2 below target, so NotClear and Failed; ratio 45 sets nothing and
			/// play goes on.
			/// </summary>
			private void CheckResult()
			{
				var score = Core.GetAO<ScoreManagement>();
				var ratio = stage.CalcAreaRatio();
				currentSize.Value = ratio;
				var diff = Mathf.Abs(ratio - this.targetSize);

				foreach (Transform child in Behaviour.sliceableMeshOrigin.transform)
				{
					if (child.GetComponent<SliceableMesh>().property.sliceType == SliceType.Divisible)
					{
						stage.CreateAreaRatioText(child, ratio);
						break;
					}
				}

				if (diff <= this.perfectRatio)
				{
					score.score = Score.Perfect;
					this.nextGameState = GameState.Clear;
				}
				else if (ratio < this.targetSize)
				{
					score.score = Score.NotClear;
					this.nextGameState = GameState.Failed;
				}
			}

			#endregion

			#region IContentGame

			public void ChangeGameState(GameState gameState)
			{
				this.nextGameState = gameState;
			}

			public ReactiveProperty<int> GetCurrentPieces()
			{
				return this.currentPieces;
			}

			public ReactiveProperty<float> GetCurrentSize()
			{
				return this.currentSize;
			}

			public bool HasNextHint()
			{
				// A missing key counts as a next hint being available; otherwise, with 3 hints,
				// stored 1 gives 2 < 3 true and stored 2 gives false.
				var key = $"HintStep_{Core.GetAO<StageManagement>().SelectedStageIndex}";
				
				// 次のHintが存在する
				if (PlayerPrefs.HasKey(key) == false)
					return true;
				
				return PlayerPrefs.GetInt(key) + 1 < hints.Length;
			}
			
			#endregion

		}
}
