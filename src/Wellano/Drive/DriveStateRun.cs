/*
 * Drive's run state, requested from DriveBehaviour's Start; entering and leaving it change
 * nothing.
 */
namespace Wellano.Drive
{
	public class DriveStateRun : UnitState<Drive>
	{
		public override void Enter ()
		{
		}

		public override void Exit ()
		{
		}
	}
}
