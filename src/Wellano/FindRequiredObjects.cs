using UnityEngine;
using UnityEngine.UI;


namespace Wellano
{
	public class FindRequiredObjects : UnitUseCase<IScreenDomain>
	{
		/// <summary>
		/// The paths are fixed, and ViewAreaAdjustWidth must sit under ViewAreaAdjustHeight. If a
		/// child is missing, Find returns null and GetComponent throws.
		/// </summary>
		public void Invoke(Transform transform)
		{
			domain.CanvasRoot = transform.Find("Canvas").GetComponent<Canvas>();
			domain.CanvasScalerRoot = domain.CanvasRoot.GetComponent<CanvasScaler>();
			domain.ViewArea = transform.Find("Canvas/ViewArea").GetComponent<RectTransform>();
			domain.ViewAreaAdjustHeight = transform.Find("Canvas/ViewArea/ViewAreaAdjustHeight").GetComponent<RectTransform>();
			domain.ViewAreaAdjustWidth = transform.Find("Canvas/ViewArea/ViewAreaAdjustHeight/ViewAreaAdjustWidth").GetComponent<RectTransform>();
		}
	}
}
