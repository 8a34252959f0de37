namespace Wellano.Furin
{
	public abstract class UUpdate : UnitUseCase<Furin>
	{
		public abstract void Update ();
	}


	/// <summary>
	/// Each frame, sources that have stopped playing go back to the pool.
	/// </summary>
	public class UUpdateInRun : UUpdate
	{
		public override void Update ()
		{
			for (int i = domain.audioSourceOccupiedList.Count - 1; i >= 0; i--) {
				var audioSource = domain.audioSourceOccupiedList [i];
				if (audioSource.isPlaying == false) {
					domain.audioSourceOccupiedList.RemoveAt (i);
					domain.audioSourcePoolStack.Push (audioSource);
				}
			}
		}
	}
}
