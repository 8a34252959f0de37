/*
 * Registers the per-frame update and gesture-subscription use cases on entry and removes both on
 * exit.
 */
namespace Wellano.Gnosis
{
	public class GnosisStateRun : UnitState<Gnosis>
	{
		public override void Enter ()
		{
			domain.Add <UUpdate, UUpdateInRun> ();

			domain.Add <USubscribeGesture, USubscribeGesture> ();
		}

		public override void Exit ()
		{
			domain.Remove <UUpdate> ();

			domain.Remove <USubscribeGesture> ();
		}
	}
}
