// Stand-in for Unity's sound, animation and rendering components (not the real engine): they keep what
// is set on them; nothing is played or drawn.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play(string stateName) { state = stateName; }
	}
}
