// Stand-in for 2D Toolkit (tk2d, the 2D sprite kit for Unity), not the kit: nothing is drawn. A sprite keeps
// its color and the size of its blank placeholder art (set by the scene) for GetBounds; a text mesh shows
// the text of its last Commit; a button takes a press from the host; an animator "plays" a clip for
// clipLength seconds and then reports the end; the camera reads its resolutions from the screen and the scene.
using System;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
	public Vector2 size; // plumbing: the placeholder art's size, in local space
	Color _color = Color.white;
	public Color color { get { return _color; } set { _color = value; } }
	public Bounds GetBounds() { Bounds b = new Bounds(); b.size = new Vector3(size.x, size.y, 0); return b; }
}

public class tk2dSprite : tk2dBaseSprite {}

public class tk2dClippedSprite : tk2dBaseSprite {
	Rect clipRect = new Rect(0, 0, 1, 1);
	public Rect ClipRect { get { return clipRect; } set { clipRect = value; } }
}

public class tk2dTextMesh : MonoBehaviour {
	string _text = "";
	Color _color = Color.white;
	public string text { get { return _text; } set { _text = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public string CommittedText { get; private set; } = ""; // plumbing: what the screen shows
	public void Commit() { CommittedText = _text; }
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
	public GameObject targetObject;
	public string messageName = "";
	public Camera viewCamera;

	// Plumbing: the host's tap. A disabled button or an inactive object takes no press.
	public bool Press() {
		if(!enabled || !gameObject.activeInHierarchy) return false;
		if(ButtonDownEvent != null) ButtonDownEvent(this);
		if(ButtonUpEvent != null) ButtonUpEvent(this);
		if(targetObject != null && !string.IsNullOrEmpty(messageName) && !targetObject.SendMessage(messageName)) {
			EngineHost.Log("SendMessage " + messageName + " has no receiver (" + targetObject.name + ")");
		}
		return true;
	}
}

public class tk2dSpriteAnimationClip {}

public class tk2dSpriteCollectionData : MonoBehaviour {}

public class tk2dSpriteAnimator : MonoBehaviour {
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public float clipLength = 0.5f; // plumbing: seconds (scaled time) a clip plays
	tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
	float clipTime = -1; // < 0: not playing

	public void Play() { clipTime = 0; }
	public void PlayFromFrame(int frame) { clipTime = 0; }

	void Update() {
		if(clipTime < 0) return;
		clipTime += Time.deltaTime;
		if(clipTime < clipLength) return;
		clipTime = -1;
		if(AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}

public class tk2dCameraResolutionOverride {
	public enum AutoScaleMode { None, PixelPerfect }
	public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

public class tk2dCamera : MonoBehaviour {
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640; // plumbing
	tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();
	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }
	public Vector2 NativeResolution { get { return new Vector2(nativeResolutionWidth, nativeResolutionHeight); } }
	public tk2dCameraResolutionOverride CurrentResolutionOverride { get { return resolutionOverride; } }
}
