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
		bool playing;
		int playFrame;
		// A blank clip has no length, so a non-looping one is over once the frame it started in ends.
		public bool isPlaying => playing && (loop || Time.frameCount == playFrame);
		public void Play() { playing = true; playFrame = Time.frameCount; }
		public void Stop() => playing = false;
	}

	public class RuntimeAnimatorController : Object { }

	public sealed class Animator : Behaviour
	{
		[field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}
}
