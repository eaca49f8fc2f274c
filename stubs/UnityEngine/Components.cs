// Stand-in for the Unity engine's built-in components and assets (not the engine): Renderer (a flag),
// BoxCollider (a box for trigger checks), Camera (screen size), AudioSource/AudioClip (state only, no sound).
using System;

namespace UnityEngine {

public class Renderer : Component {
	public bool enabled { get; set; } = true;
}

public class Collider : Component { }

public class BoxCollider : Collider {
	public Vector3 size { get; set; } = Vector3.one;
	public Vector3 center { get; set; }
}

public class Camera : Behaviour {
	public int pixelWidth { get { return Screen.width; } }
	public int pixelHeight { get { return Screen.height; } }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour {
	bool playing;
	public AudioClip clip { get; set; }
	public bool isPlaying { get { return playing; } }
	public bool loop { get; set; }
	public float volume { get; set; } = 1f;
	public void Play() { playing = clip != null; }
	public void Pause() { playing = false; }
	public void Stop() { playing = false; }
	public void PlayOneShot(AudioClip clip, float volumeScale) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }
}
