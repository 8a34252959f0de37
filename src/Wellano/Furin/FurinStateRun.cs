/*
 * Registers the audio use cases (update, load, unload, play, stop, mute) on entry and removes the
 * same ones on exit, so they exist only while the domain is running.
 */
namespace Wellano.Furin
{
	public class FurinStateRun : UnitState<Furin>
	{
		public override void Enter ()
		{
			domain.Add <UUpdate, UUpdateInRun> ();

			domain.Add <ULoad, ULoad> ();
			domain.Add <UUnload, UUnload> ();
			domain.Add <UPlay, UPlay> ();
			domain.Add <UStop, UStop> ();
			domain.Add <UMute, UMute> ();
		}

		public override void Exit ()
		{
			domain.Remove <UUpdate> ();

			domain.Remove <ULoad> ();
			domain.Remove <UUnload> ();
			domain.Remove <UPlay> ();
			domain.Remove <UStop> ();
			domain.Remove <UMute> ();
		}
	}
}
