/*
 * Builds and manages the round's pieces under sliceableMeshOrigin from the selected stage's shapes
 * and graphics. Generate creates the materials and outline colors that the outline and hint
 * methods reuse, so it runs first, and Regenerate tears everything down and builds again.
 * CalcAreaRatio labels each divisible piece with its share of the total area and returns the
 * spread between the shares, which ContentGameDomain grades. SpreadDebris, run on Clear or Failed,
 * pushes the divisible pieces apart.
 */
#pragma warning disable IDE1006

using DG.Tweening;
using Kitte.ContentGame;
using MeshSlicer;
using Wellano;
using Wellano.Furin;
using Wellano.Xeno.HapticFeedback;
using TMPro;
using UnityEngine;

namespace Kitte.ContentGame
{
public class Stage{
	private ContentGameDomain domain;
	private Material materialDivisible;
	private Color colorDivisibleOutline;
	private Material materialIndivisible;
	private Color colorIndivisibleOutline;

	
	public Stage(ContentGameDomain domain){
		this.domain = domain;
	}

	public void Generate(){
		var stage = Core.GetAO<StageManagement>().SelectedStage;

		// The Color type uses a single body color, and every other type is set up as a top and
		// bottom gradient.
		if(stage.graphicsDivisible.graphicsType==KitteGraphicsType.Color){
			materialDivisible = KitteDef.CreateColorMaterial(domain.Behaviour.textureDetail);
			materialDivisible.SetColor("_Color",stage.graphicsDivisible.colorBody);
		}else{
			materialDivisible = KitteDef.CreateGradientMaterial(domain.Behaviour.textureDetail);
			materialDivisible.SetColor("_TopColor",stage.graphicsDivisible.colorTop);
			materialDivisible.SetColor("_BottomColor",stage.graphicsDivisible.colorBottom);
		}
		colorDivisibleOutline = stage.graphicsDivisible.colorOutline;

		if(stage.graphicsIndivisible.graphicsType==KitteGraphicsType.Color){
			materialIndivisible = KitteDef.CreateColorMaterial(domain.Behaviour.textureDetail);
			materialIndivisible.SetColor("_Color",stage.graphicsIndivisible.colorBody);
		}else{
			materialIndivisible = KitteDef.CreateGradientMaterial(domain.Behaviour.textureDetail);
			materialIndivisible.SetColor("_TopColor",stage.graphicsIndivisible.colorTop);
			materialIndivisible.SetColor("_BottomColor",stage.graphicsIndivisible.colorBottom);
		}
		colorIndivisibleOutline = stage.graphicsIndivisible.colorOutline;

		var self = domain.Behaviour.sliceableMeshOrigin;

		// One bounding box built from every point is shared by all pieces. Starting at the float
		// extremes makes the first point set both ends.
		var maxX = float.MinValue;
		var minX = float.MaxValue;
		var maxY = float.MinValue;
		var minY = float.MaxValue;
		for(int i=0;i<stage.settings.shapes.Length;i++){
			var shape = stage.settings.shapes[i];
			for(int j=0;j<shape.points.Length;j++){
				var point = shape.points[j];
				maxX = Mathf.Max(maxX,point.x);
				minX = Mathf.Min(minX,point.x);
				maxY = Mathf.Max(maxY,point.y);
				minY = Mathf.Min(minY,point.y);
			}
		}

		// Setting max and then min yields exactly these corners, with z at 0. For example, points
		// (0,0), (4,0) and (2,3) give x from 0 to 4 and y from 0 to 3.
		var bound = new Bounds(){max=new Vector2(maxX,maxY),min=new Vector2(minX,minY)};
		for(int i=0;i<stage.settings.shapes.Length;i++){
			var shape = stage.settings.shapes[i];
			var piece = SliceableMeshCreator.Create(
				new SliceableMeshProperty(){
					tag=self.tag,
					layer=self.layer,
					parentInstanceID=self.GetInstanceID(),
					sortingLayerID=0,
					sortingOrder=0,
					numCutsSinceParent=0,
					color= Color.white,
					bounds=bound,
					sliceType=shape.sliceType
				},
				self.transform,
				self.GetComponent<Rigidbody2D>(),
				self.GetComponent<PolygonCollider2D>(),
				shape.sliceType==SliceType.Divisible?materialDivisible:materialIndivisible,
				shape.points,
				true
				).gameObject;

			piece.name       = stage.settings.name;
			piece.transform.parent = self.transform;
			// Indivisible pieces sit 3 units toward negative z and divisible ones 1 unit, which
			// keeps the two kinds at different depths.
			if(piece.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				piece.transform.position += new Vector3(0,0,-1);
			}else{
				piece.transform.position += new Vector3(0,0,-3);
			}
			AddOutline(piece,shape.points,shape.sliceType);
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the old children still exist right after
	/// this call; callers wait a frame before counting children. The old materials go with them,
	/// since Generate makes new ones.
	/// </summary>
	public void Regenerate(){
		Object.Destroy(materialDivisible);
		Object.Destroy(materialIndivisible);
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			Object.Destroy(child.gameObject);
		}
		Generate();
	}

	public void AddOutline(GameObject piece,Vector2[] polygonPoints,Color color){
		for(int i=0;i<polygonPoints.Length;i++){
			var point0 = polygonPoints[i];
			var point1 = polygonPoints[(i+1)%polygonPoints.Length];
			var outline = GameObject.Instantiate(domain.Behaviour.prefabOutline,piece.transform);
			TransformPosition.AddPositionZ(outline.transform,-1f);
			var lineRenderer = outline.GetComponent<LineRenderer>();
			lineRenderer.startColor  = color;
			lineRenderer.endColor    = color;
			lineRenderer.positionCount=2;
			lineRenderer.SetPositions(new Vector3[]{point0,point1});
		}
	}

	/// <summary>
	/// The color is chosen from the outline colors that Generate stored, and anything not Divisible
	/// gets the indivisible one.
	/// </summary>
	public void AddOutline(GameObject piece,Vector2[] polygonPoints,SliceType sliceType){
		Color color;
		if(sliceType==SliceType.Divisible){
			color=colorDivisibleOutline;
		}else{
			color=colorIndivisibleOutline;
		}

		for(int i=0;i<polygonPoints.Length;i++){
			var point0 = polygonPoints[i];
			var point1 = polygonPoints[(i+1)%polygonPoints.Length];
			
			var lineRenderer = GameObject.Instantiate(domain.Behaviour.prefabOutline,piece.transform).GetComponent<LineRenderer>();
			lineRenderer.startColor  = color;
			lineRenderer.endColor    = color;
			lineRenderer.positionCount=2;
			lineRenderer.SetPositions(new Vector3[]{point0,point1});
		}
	}

	public void CreateHint(Hint hint){
		var hintLine = GameObject.Instantiate(domain.Behaviour.prefabHintLine,domain.Behaviour.transformGameField).GetComponent<LineRenderer>();
		hintLine.startColor   = colorDivisibleOutline;
		hintLine.endColor     = colorDivisibleOutline;
		hintLine.positionCount=2;
		hintLine.SetPositions(new Vector3[]{hint.point0,hint.point1});
	}

	/// <summary>
	/// The first pass sums the area of the divisible pieces. The second pass turns each piece's
	/// area into a percentage of that sum, labels the piece, and tracks the largest and smallest
	/// share. The spread is floored to one decimal, so shares of 33.37, 33.30 and 33.33 give 0.07,
	/// which becomes 0.0. Each call adds a new label to every divisible piece.
	/// </summary>
	public float CalcAreaRatio(){
		var area = 0f;
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				area += MeshSlicerDef.Area(child.GetComponent<PolygonCollider2D>().points);
			}
		}

		var maxRatio = float.MinValue;
		var minRatio = float.MaxValue;
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				var areaRatio = MeshSlicerDef.Area(child.GetComponent<PolygonCollider2D>().points) / area * 100;
				CreateAreaRatioText(child,areaRatio);
				maxRatio = Mathf.Max(maxRatio,areaRatio);
				minRatio = Mathf.Min(minRatio,areaRatio);
			}
		}

		return Mathf.Floor((maxRatio-minRatio)*10)/10;
	}

	private void CreateAreaRatioText(Transform parent,float areaRatio){
		var text = GameObject.Instantiate(domain.Behaviour.prefabTextAreaRatio);
		text.transform.SetParent(parent);
		// The label sits at the center of the piece's rendered bounds, 2 units toward negative z.
		text.transform.position = parent.GetComponent<MeshRenderer>().bounds.center + new Vector3(0,0,-2);
		text.GetComponent<TextMeshPro>().SetText(areaRatio.ToString("#0.0")+"%");
	}

	public void SpreadDebris(){
		Core.Get<IFurin>().Get<UPlay>().PlaySE(Sound.IngameSpreadDebris,1f,false);
		
		// 分散する位置を算出
		int pieceNum = 0;
		var pos = Vector3.zero;
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				pos += child.GetComponent<MeshRenderer>().bounds.center;
				pieceNum++;
			}
		}
		// pos is the mean of the centers of the divisible pieces' rendered bounds.
		pos = pos / pieceNum;
		
		// 最大距離を算出
		var maxDist = float.MinValue;
		// maxDist stays at 0 for a single piece or for centers that all coincide, and then the
		// method ends before any piece moves.
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				var sliceCenter = child.GetComponent<MeshRenderer>().bounds.center;
				maxDist = Mathf.Max( Vector3.Distance(sliceCenter,pos), maxDist);
			}
		}

		// 移動前提でエラー回避
		if(maxDist==0)return;

		// 離れる
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				var sliceCenter = child.GetComponent<MeshRenderer>().bounds.center;
				// Each piece moves directly away from pos by 0.3 times its distance relative to
				// the farthest piece. With a maxDist of 4, a piece 2 away moves 0.15 units and the
				// farthest piece moves 0.3.
				var rate = Vector3.Distance(sliceCenter,pos)/maxDist;
				var newPos = child.position + (sliceCenter-pos).normalized * rate * 0.3f;
				// Each piece has its own sequence, which waits 0.18 s and then moves the piece
				// over 0.15 s.
				var seq = DOTween.Sequence();
				seq.AppendInterval(0.18f);
				seq.Append(child.DOMove(newPos,0.15f));
				seq.Play();
			}
		}
	}
}
}
