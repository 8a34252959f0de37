/*
 * Starts a coroutine and returns immediately. The coroutine waits until the Orchestra reports
 * LoadingCompositionState.Ready, then asks UConductor to change to the named composition with the
 * default fade time.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

namespace Wellano
{
	public class RequestNextComposition : UnitUseCase<IUnitDomain>
	{
		public void Invoke(string compositionName)
		{
			Core.StartCoroutine(() => InvokeInternal(compositionName));
		}

		private IEnumerator InvokeInternal(string compositionName)
		{
			// WaitUntil re-checks the condition each frame.
			yield return new WaitUntil(() => Core.Get<Orchestra>().loadingCompositionState == LoadingCompositionState.Ready);
			Core.Get<Orchestra>().Get<UConductor>().RequestChangeComposition(compositionName, CoreDef.DEFAULT_FADE_TIME);
		}
	}
}
