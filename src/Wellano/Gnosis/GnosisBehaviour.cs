/*
 * Runs the input domain's lifecycle: it enters the boot state on awake, waits for the Drive domain
 * to be ready, and then enters the run state. Each frame it calls the registered UUpdate use case,
 * if there is one.
 */
using System.Collections;

namespace Wellano.Gnosis
{
	public class GnosisBehaviour :
		SemiSingletonBehaviour<GnosisBehaviour,
			Gnosis>
	{
		protected override void AwakeSemiSingleton ()
		{
			domain.RequestNextState<GnosisStateBoot> ();
		}

		protected override IEnumerator WarmUpSemiSingleton ()
		{
			yield return Core.WaitReady<Wellano.Drive.Drive> ();
		}

		protected override void StartSemiSingleton ()
		{
			domain.RequestNextState<GnosisStateRun> ();
		}

		protected override void OnDestroySemiSingleton ()
		{
		}

		void Update()
		{
			if (domain.Has <UUpdate> ()) {
				domain.Get <UUpdate> ().Update ();
			}
		}
	}
}
