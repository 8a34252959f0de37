namespace Wellano.Drive
{
	public class DriveStateBoot : UnitState<Drive>
	{
		/// <summary>
		/// ULoad is added at boot, not in run state: others wait for Drive to be Ready and load at
		/// once, and Ready comes before the run state enters on LateUpdate. It is never removed.
		/// </summary>
		public override void Enter ()
		{
			domain.Add <ULoad, ULoad> ();
		}

		public override void Exit ()
		{
		}
	}
}
