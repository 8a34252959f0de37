/*
 * Holds the round's state and runs cutting, undo, reset, hints and the game-state machine. OnCut
 * records each accepted cut as a pair of points and, one frame later, counts the pieces and lets
 * CheckResult write a request into nextGameState. ChangeState, called from LateUpdate, applies
 * that request to the shared score state. Redo rebuilds the stage and replays every cut but the
 * last one, one cut per frame. Hint progress for each stage is kept in PlayerPrefs.
 */
#pragma warning disable IDE1006

using System;
using System.Collections;
using System.Collections.Generic;
using Kitte.ScreenGame;
using MeshSlicer;
using Wellano;
using Wellano.Xeno.HapticFeedback;
using UniRx;
using UnityEngine;

namespace Kitte.ContentGame
{
public class ContentGameDomain : ContentDomain<ContentGame>, IUseCutter,IContentGame,ISemiSingletonPass{
	public IDisposable unsubscribeWallPaper;
	public Stage stage;
	public Cutter cutter;
	public Hint[] hints;
	public int targetPieces;
	public List<Vector2> cutPositionHistory;
	public float goodRatio;
	public float greatRatio;
	public float perfectRatio;
	/// <summary>
	/// This holds a pending state request, and None means there is nothing to apply. ChangeState
	/// uses up the request and may queue a follow-up.
	/// </summary>
	public GameState nextGameState;

	public ReactiveProperty<int> currentPieces;

	public void Redo(){
		Behaviour.StartCoroutine(RedoInternal());
	}
	public IEnumerator RedoInternal(){
		// With no cut recorded there is nothing to undo, so the stage stays as it is.
		if(cutPositionHistory.Count==0)yield break;
		stage.Regenerate();
		// Waiting a frame lets the destroyed pieces leave the hierarchy before the cuts are
		// replayed.
		yield return null;
		// History holds two points per cut, so the last cut is removed as two entries.
		var pointCount = cutPositionHistory.Count;
		// The last index is removed first so the second index is still valid. With 6 points,
		// indices 5 and then 4 go, and cuts (0,1) and (2,3) remain to replay.
		cutPositionHistory.RemoveAt(pointCount-1);
		cutPositionHistory.RemoveAt(pointCount-2);
		var newSliceInfo = new List<SliceInfo>();
		for(int i=0;i<cutPositionHistory.Count;i+=2){
			newSliceInfo.Clear();
			MeshSlicer2D.Slice(cutPositionHistory[i],cutPositionHistory[i+1],true,ref newSliceInfo);
			yield return null;
		}

		foreach(Transform child in Behaviour.sliceableMeshOrigin.transform){
			// Pieces with an area under 0.1 get the very-small outline color instead of their
			// type's color.
			if(MeshSlicerDef.Area(child.GetComponent<PolygonCollider2D>().points) < 0.1f){
				stage.AddOutline(child.gameObject,child.GetComponent<PolygonCollider2D>().points,KitteDef.colorVerySmallOutline);
			}else{
				stage.AddOutline(child.gameObject,child.GetComponent<PolygonCollider2D>().points,child.GetComponent<SliceableMesh>().property.sliceType);
			}
		}

		currentPieces.Value = CountPieces();
	}
	
	public void Reset(){
		Behaviour.StartCoroutine(ResetInternal());
	}
	public IEnumerator ResetInternal(){
		stage.Regenerate();
		cutPositionHistory.Clear();
		yield return null;
		currentPieces.Value = CountPieces();
	}

	public void ChangeState(){
		if(nextGameState==GameState.None)return;

		var scoreKeeping = Core.GetAO<ScoreManagement>();
		if(nextGameState==scoreKeeping.gameState.Value){
			nextGameState = GameState.None;
			return;
		}

		var currentState = scoreKeeping.gameState.Value;
		// Leaving Play releases touch input, and only entering Play registers it again.
		if(currentState==GameState.Play){
			cutter.UnregisterTouch();
		}

		GameState followingState = GameState.None;
		switch (nextGameState)
		{
			case GameState.Start:{
				stage.Generate();
				currentPieces.Value = CountPieces();
				ShowHint();
				Core.GetAO<StageManagement>().SendEventStartStage();
				// Start does its setup and then queues Play, so the next LateUpdate moves into
				// Play and registers touch, and Start lasts one frame.
				followingState = GameState.Play;
			}break;
			case GameState.Play:{
				cutter.RegisterTouch();
			}break;
			case GameState.Clear:{
				Core.GetAO<StageManagement>().OpenNextStage();
				Core.GetAO<StageManagement>().SaveScore(scoreKeeping.score);
				stage.SpreadDebris();
			}break;
			case GameState.Failed:{
				stage.SpreadDebris();
			}break;
			default:break;
		}

		scoreKeeping.gameState.Value = nextGameState;
		nextGameState = followingState;
	}

	public void ShowHint(){
		// The stored value is the index of the last hint shown for this stage, and -1 means none,
		// so the loop draws hints 0 through that index.
		var key = "HintStep_"+Core.GetAO<StageManagement>().SelectedStageIndex;
		if(PlayerPrefs.HasKey(key)){
			var lastStep = PlayerPrefs.GetInt(key);
			for(int i=0;i<=lastStep;i++){
				stage.CreateHint(hints[i]);
			}
		}else{
			// Storing -1 lets NextHint work out step 0 for the first hint.
			PlayerPrefs.SetInt(key,-1);
			PlayerPrefs.Save();
		}
	}

	public void NextHint(){
		var key = "HintStep_"+Core.GetAO<StageManagement>().SelectedStageIndex;
		// This expects the key that ShowHint stored at Start. Past the last hint, nothing is drawn
		// or saved.
		var step = PlayerPrefs.GetInt(key)+1;
		if(step<hints.Length){
			stage.CreateHint(hints[step]);
			PlayerPrefs.SetInt(key,step);
			PlayerPrefs.Save();
		}
	}

	#region IUseCutter

		public Camera GetCamera()=>Behaviour.cameraGame;

		public void OnCut(Vector2 positionA,Vector2 positionB){
			// 不可分割図形が在れば、描画もカウントも行わない
			if(KitteDef.ExistIndivisibleShape(positionA,positionB)){
				return;
			}

			var sliceInfos = new System.Collections.Generic.List<SliceInfo>();
			MeshSlicer2D.Slice(positionA,positionB,true,ref sliceInfos);

			// With no slice results the cut is ignored: there is no haptic feedback, no history
			// entry and no count.
			if(sliceInfos.Count>0){
				HapticFeedback.PlayHapticFeedback(HapticFeedbackType.Medium);
				
				// Redo depends on both endpoints being stored as a pair, because it removes and
				// replays cuts two entries at a time.
				cutPositionHistory.Add(positionA);
				cutPositionHistory.Add(positionB);

				for(int i=0;i<sliceInfos.Count;i++){
					for(int j=0;j<sliceInfos[i].ChildObjects.Count;j++){
						var child = sliceInfos[i].ChildObjects[j];
						if(MeshSlicerDef.Area(child.GetComponent<PolygonCollider2D>().points) < 0.1f){
							stage.AddOutline(child,child.GetComponent<PolygonCollider2D>().points,KitteDef.colorVerySmallOutline);
						}else{
							stage.AddOutline(child,child.GetComponent<PolygonCollider2D>().points,child.GetComponent<SliceableMesh>().property.sliceType);
						}
					}
				}

				// Counting and judging run one frame later, after this frame's changes to the
				// hierarchy.
				Behaviour.StartCoroutine(OnCutInternal());
			}
		}

		private IEnumerator OnCutInternal(){
			yield return null;
			currentPieces.Value = CountPieces();
			CheckResult();
		}

		private int CountPieces(){
			var result = 0;
			for(int i=0;i<Behaviour.sliceableMeshOrigin.transform.childCount;i++){
				if(Behaviour.sliceableMeshOrigin.transform.GetChild(i).GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
					result++;
				}
			}
			return result;
		}

		/// <summary>
		/// The rate is the spread, in percentage points, between the largest and smallest divisible
		/// share, so lower is better and the tightest threshold is checked first. With the defaults
		/// of 0.6, 3 and 5, a spread of 2.4 gives Great and 5.1 gives NotClear with Failed. Fewer
		/// pieces than the target leaves nextGameState unchanged.
		/// </summary>
		private void CheckResult(){
			var scoreManagement = Core.GetAO<ScoreManagement>();
			if(currentPieces.Value == targetPieces){
				var rate = stage.CalcAreaRatio();
				if(rate <= perfectRatio){
					scoreManagement.score = Score.Perfect;
					nextGameState = GameState.Clear;
				}else if(rate <= greatRatio){
					scoreManagement.score = Score.Great;
					nextGameState = GameState.Clear;
				}else if(rate <= goodRatio){
					scoreManagement.score = Score.Good;
					nextGameState = GameState.Clear;
				}else{
					scoreManagement.score = Score.NotClear;
					nextGameState = GameState.Failed;
				}
			}else if (currentPieces.Value>targetPieces){
				scoreManagement.score = Score.NotClear;
				nextGameState = GameState.Failed;
			}
		}
	#endregion
		
	#region IContentGame
		public void ChangeGameState(GameState gameState)=>nextGameState=gameState;
		public ReactiveProperty<int> GetCurrentPieces()=>currentPieces;

		public ReactiveProperty<float> GetCurrentSize()=>null;
		public bool HasNextHint(){
			var key = "HintStep_"+Core.GetAO<StageManagement>().SelectedStageIndex;
			if(PlayerPrefs.HasKey(key)){
				var step = PlayerPrefs.GetInt(key)+1;
				return step<hints.Length;
			}else{
				// When no progress is stored, the first hint counts as available.
				return true;
			}
		}
	#endregion
}
}
