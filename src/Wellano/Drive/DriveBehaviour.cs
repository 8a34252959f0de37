using System.Collections;

namespace Wellano.Drive
{
	/// <summary>
	/// Boots on Awake and enters run state on Start; nothing to wait for.
	/// </summary>
	public class DriveBehaviour :
		SemiSingletonBehaviour<DriveBehaviour,
			Drive>
	{
		protected override void AwakeSemiSingleton ()
		{
			domain.RequestNextState<DriveStateBoot> ();
		}

		protected override IEnumerator WarmUpSemiSingleton ()
		{
			yield break;
		}

		protected override void StartSemiSingleton ()
		{
			domain.RequestNextState<DriveStateRun> ();
		}

		protected override void OnDestroySemiSingleton ()
		{
		}
	}
}
