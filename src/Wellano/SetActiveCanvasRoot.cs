/*
 * Turns the root Canvas component and its GameObject on or off together. CanvasRoot must already
 * be set, as FindRequiredObjects does.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Wellano
{
	public class SetActiveCanvasRoot : UnitUseCase<IScreenDomain>
	{
		public void SetActive(bool isActive)
		{
			this.domain.CanvasRoot.enabled = isActive;
			this.domain.CanvasRoot.gameObject.SetActive(isActive);
		}
	}
}
