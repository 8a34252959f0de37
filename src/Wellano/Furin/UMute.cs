/*
 * Reads and sets the shared mute flag and applies it to every occupied and pooled audio source, so
 * idle sources keep the same state.
 */
namespace Wellano.Furin
{
	public class UMute : UnitUseCase<Furin>
	{
		public bool IsMute {
			get {
				return domain.isMute;
			}
		}

		public void Mute (bool isMute)
		{
			domain.isMute = isMute;
			foreach (var audioSource in domain.audioSourceOccupiedList) {
				audioSource.mute = isMute;
			}
			foreach (var audioSource in domain.audioSourcePoolStack) {
				audioSource.mute = isMute;
			}
		}
	}
}
