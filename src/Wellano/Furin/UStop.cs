namespace Wellano.Furin
{
	public class UStop : UnitUseCase<Furin>
	{
		/// <summary>
		/// Stops every playing source and returns it to the pool.
		/// </summary>
		public void StopAll ()
		{
			foreach (var audioSource in domain.audioSourceOccupiedList) {
				audioSource.Stop ();
				domain.audioSourcePoolStack.Push (audioSource);
			}
			domain.audioSourceOccupiedList.Clear ();
		}
	}
}
