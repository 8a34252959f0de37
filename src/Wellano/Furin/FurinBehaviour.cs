/*
 * Runs the audio domain's lifecycle: it enters the boot state on awake, waits for the Drive domain
 * to be ready, and then enters the run state. Each frame it calls the registered UUpdate use case,
 * if there is one.
 */
using System.Collections;

namespace Wellano.Furin
{
	public class FurinBehaviour :
		SemiSingletonBehaviour<FurinBehaviour,
			Furin>
	{
		protected override void AwakeSemiSingleton ()
		{
			domain.RequestNextState<FurinStateBoot> ();
		}

		protected override IEnumerator WarmUpSemiSingleton ()
		{
			yield return Core.WaitReady<Wellano.Drive.Drive> ();
		}

		protected override void StartSemiSingleton ()
		{
			domain.RequestNextState<FurinStateRun> ();
		}

		protected override void OnDestroySemiSingleton ()
		{
		}

		protected void Update ()
		{
			if (domain.Has <UUpdate> ()) {
				domain.Get <UUpdate> ().Update ();
			}
		}
	}
}
