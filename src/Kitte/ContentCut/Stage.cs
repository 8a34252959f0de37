/*
 * Builds the playfield pieces for the selected stage and draws their outlines, hints and area
 * labels. Generate turns the stage's two graphics settings into materials and outline colors, then
 * makes a sliceable mesh under sliceableMeshOrigin for each shape. The outline and hint methods
 * reuse those stored colors, so Generate has to run before them. Regenerate destroys the current
 * pieces and materials and builds them again, and the area methods read the pieces under the same
 * origin.
 */
using DG.Tweening;
using MeshSlicer;
using Wellano;
using Wellano.Xeno.HapticFeedback;
using UnityEngine;

namespace Kitte.ContentCut
{
public class Stage{
	private ContentCutDomain domain;
	private Material materialDivisible;
	private Color colorDivisibleOutline;
	private Material materialIndivisible;
	private Color colorIndivisibleOutline;
	
	public Stage(ContentCutDomain domain){
		this.domain = domain;
	}

	public void Generate(){
		var stage = Core.GetAO<StageManagement>().SelectedStage;

		// Color graphics fill with one body color, and any other graphics type is set up as a
		// two-color gradient from top to bottom.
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

		// Every piece shares one bounding box that covers every point of every shape. The running
		// values start at the opposite float extremes, so the first point sets both ends.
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

		// Max is set before min, and each Bounds setter keeps the other corner, so the box ends
		// with exactly these corners and z is 0 from the Vector2 conversion. For example, points
		// (-2,1) and (3,4) give x from -2 to 3 and y from 1 to 4.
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
			// Divisible pieces move 1 unit and indivisible ones 3 units toward negative z, so the
			// two kinds sit at separate depths.
			if(piece.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				piece.transform.position += new Vector3(0,0,-1);
			}else{
				piece.transform.position += new Vector3(0,0,-3);
			}
			AddOutline(piece,shape.points,shape.sliceType);
		}
	}

	/// <summary>
	/// Old children are destroyed only at the end of the frame, so they are still present right
	/// after this call. The old materials go with them, since Generate makes new ones.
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
	/// Anything that is not Divisible gets the indivisible outline color that Generate stored.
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

	/// <summary>
	/// Hint lines go under the game field, not under a piece, and they use the divisible outline
	/// color.
	/// </summary>
	public void CreateHint(Hint hint){
		var hintLine = GameObject.Instantiate(domain.Behaviour.prefabHintLine,domain.Behaviour.transformGameField).GetComponent<LineRenderer>();
		hintLine.startColor   = colorDivisibleOutline;
		hintLine.endColor     = colorDivisibleOutline;
		hintLine.positionCount=2;
		hintLine.SetPositions(new Vector3[]{hint.point0,hint.point1});
	}

	public float CalcArea(){
		var area = 0f;
		foreach(Transform child in domain.Behaviour.sliceableMeshOrigin.transform){
			if(child.GetComponent<SliceableMesh>().property.sliceType==SliceType.Divisible){
				area = MeshSlicerDef.Area(child.GetComponent<PolygonCollider2D>().points);
			}
		}

		return area;
	}

	public float CalcAreaRatio(){
		var area = CalcArea();
		// This turns the area into a percentage of domain.maxArea, so an area of 2.5 against a
		// maxArea of 10 returns 25.
		return area / domain.maxArea * 100;
	}

	public void CreateAreaRatioText(Transform parent,float areaRatio){
		var text = GameObject.Instantiate(domain.Behaviour.prefabTextAreaRatio);
		text.transform.SetParent(parent);
		text.transform.position = parent.GetComponent<MeshRenderer>().bounds.center + new Vector3(0,0,-2);
		// The label sits at the center of the parent's rendered bounds, 2 units toward negative z,
		// and shows one decimal, so 12.345 reads as 12.3%.
		text.GetComponent<TMPro.TextMeshPro>().SetText(areaRatio.ToString("#0.0")+"%");
	}
}
}
