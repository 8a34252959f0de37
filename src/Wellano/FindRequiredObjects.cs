/*
 * Finds the root Canvas, its CanvasScaler and three view-area RectTransforms under the given
 * transform by the fixed CoreDef paths, and stores them on the screen domain. If a path is
 * missing, Find yields null and the chained GetComponent throws.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Wellano
{
	public class FindRequiredObjects : UnitUseCase<IScreenDomain>
	{
		public void Invoke(Transform transform)
		{
			domain.CanvasRoot = transform.Find(CoreDef.CANVAS_ROOT_GAMEOBJECT_PATH).GetComponent<Canvas>();
			// Read from the canvas object itself, so this must follow the CanvasRoot assignment.
			domain.CanvasScalerRoot = domain.CanvasRoot.GetComponent<CanvasScaler>();
			domain.ViewArea = transform.Find(CoreDef.VIEW_AREA_GAMEOBJECT_PATH).GetComponent<RectTransform>();
			domain.ViewAreaAdjustHeight = transform.Find(CoreDef.VIEW_AREA_HEIGHT_GAMEOBJECT_PATH).GetComponent<RectTransform>();
			domain.ViewAreaAdjustWidth = transform.Find(CoreDef.VIEW_AREA_WIDTH_GAMEOBJECT_PATH).GetComponent<RectTransform>();
		}
	}
}
