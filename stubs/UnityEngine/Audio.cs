// Stand-in for Unity's audio and animation (the engine does not run here): inert, keeping the values they are given.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class RuntimeAnimatorController : Object { }

	public sealed class Animator : Behaviour
	{
		[field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}
}
