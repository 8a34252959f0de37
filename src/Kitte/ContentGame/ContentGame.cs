/*
 * Scene behaviour of the cutting game that holds the references the domain reads. On awake it
 * creates the domain's stage, cutter, cut history and piece counter and resets the score, and on
 * start it applies the skins and the selected stage's hints and target. Each frame the cutter runs
 * in Update and any requested state change is applied in LateUpdate, and both steps are skipped
 * while the content is not ready. On destroy it releases the wallpaper subscription and the
 * cutter.
 */
using System.Collections;
using Wellano;
using UniRx;
using UnityEngine;

namespace Kitte.ContentGame
{
public class ContentGame : ContentBehaviour<ContentGame,ContentGameDomain>{
	public Camera cameraGame;

	public Transform transformGameField;

	public SpriteRenderer spriteRendererBackground;

	public Animator[] animatorCutIcon;

	public GameObject prefabOutline;
	public GameObject prefabHintLine;
	public GameObject prefabTextAreaRatio;

	public Texture textureDetail;

	public LineRenderer cutLine;

	public Transform[] transformCutLinePoints;

	public GameObject sliceableMeshOrigin;


	protected override void AwakeContent(){
		domain.cutPositionHistory = new System.Collections.Generic.List<Vector2>();
		domain.stage = new Stage(domain);
		domain.cutter = new Cutter(domain,cutLine,transformCutLinePoints);
		domain.currentPieces = new ReactiveProperty<int>(0);
		Core.GetAO<ScoreManagement>().Reset();
		
		// These are the largest spreads between piece shares, in percentage points, that
		// CheckResult accepts for each grade. The defaults apply when the remote keys are missing.
		domain.goodRatio    = RemoteSettings.GetFloat("score_1",5f);
		domain.greatRatio   = RemoteSettings.GetFloat("score_2",3f);
		domain.perfectRatio = RemoteSettings.GetFloat("score_3",0.6f);
	}

	protected override IEnumerator WarmUpContent(){
		yield break;
	}
	
	protected override void StartContent(){
		var stage = Core.GetAO<StageManagement>().SelectedStage;

		domain.unsubscribeWallPaper = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);
		animatorCutIcon[0].runtimeAnimatorController = Core.GetAO<SkinManagement>().CutIconSkinCurrent.Value.animatorControllerInGame;
		animatorCutIcon[1].runtimeAnimatorController = Core.GetAO<SkinManagement>().CutIconSkinCurrent.Value.animatorControllerInGame;
		
		// Only this resolution category changes the camera, and every other one keeps the size set
		// in the scene.
		if(Core.Get<IOrchestra>().Get<UManageScreen>().GetResolutionCategory()==ResolutionCategory.AllScreenDisplay_iOS){
			domain.Behaviour.cameraGame.orthographicSize = 8;
		}

		domain.hints = stage.settings.hints;
		domain.targetPieces = stage.settings.targetNum;
	}

	protected override void ReadyContent(){
	}

	protected override void OnDestroyContent(){
		domain.unsubscribeWallPaper?.Dispose();
		domain.cutter?.Dispose();
	}

	protected void Update(){
		if(IsNotReady())return;
		domain.cutter.Update();
	}

	protected override void LateUpdate(){
		base.LateUpdate();
		// Because state changes are applied here, a change requested during this frame's Update
		// takes effect in the same frame.
		if(IsNotReady())return;
		domain.ChangeState();
	}

	private void ChangeWallPaper(WallPaperSkin skin){
		spriteRendererBackground.sprite = skin.sprite;
	}
}
}
