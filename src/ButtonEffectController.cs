/*
 * Animates a tk2d menu button. On the first menu visit it slides in from off-screen to its scene
 * position, and it can pulse its scale back and forth in a loop. Awake caches the start position
 * and hides the renderer. Start moves the button off-screen before showing it, so it never appears
 * at its final spot first. A named pulse is stopped on press and restarted at scale 1 on release.
 */
using UnityEngine;

public class ButtonEffectController : MonoBehaviour {
    private Vector3 initLocalPos;
    private float spriteWidth;

    public bool fromLeft;

    public float delay;
    public bool pulseAfterAppear;
    public bool onlyPulse;

    public string pulseName;
    public float pulseScale = 1.05f;
    private bool isPulsing = true;

    private tk2dButton button;

    void Awake() {
        initLocalPos = this.transform.localPosition;
        spriteWidth = this.GetComponent<tk2dBaseSprite>().GetBounds().size.x;
        button = this.GetComponent<tk2dButton>();
        button.ButtonDownEvent += ButtonDown;
        button.ButtonUpEvent += ButtonUp;
        renderer.enabled = false;
    }

    public void ButtonDown(tk2dButton button) {
        if (pulseName != null) {
            iTween.StopByName(gameObject, pulseName);
        }
    }

    public void ButtonUp(tk2dButton button) {
        if (pulseName != null) {
            if (pulseAfterAppear || onlyPulse) {
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                Pulse();
            }
        }
    }

    // Use this for initialization
    void Start() {
        if (!onlyPulse) {
            if (!MainMenuController.MENU_BUTTON_ANIMATION_SHOWN) {
                if (fromLeft) {
                    // Offsets by half the screen width plus 1.5 sprite widths. For example, screen
                    // width 800 and sprite width 100 from x 0 give x -550 from the left or 550
                    // from the right.
                    this.transform.localPosition = new Vector3(initLocalPos.x - GScreen.width / 2f - spriteWidth * 3f / 2f, initLocalPos.y, initLocalPos.z);
                } else {
                    this.transform.localPosition = new Vector3(initLocalPos.x + GScreen.width / 2f + spriteWidth * 3f / 2f, initLocalPos.y, initLocalPos.z);
                }
                StartAppearFromSide();
            } else if (pulseAfterAppear) {
                Pulse();
            }
        } else {
            Pulse();
        }

        renderer.enabled = true;
    }

    /// <summary>
    /// Slides back to the cached x over 0.7 s. When the tween ends, iTween calls ButtonAppeared by
    /// name, so renaming that method stops the pulse that follows the slide-in.
    /// </summary>
    public void StartAppearFromSide() {
        if (delay > 0f) {
            iTween.MoveTo(gameObject, iTween.Hash("x", initLocalPos.x, "delay", delay, "time", 0.7f, "easetype", iTween.EaseType.easeInQuint, "islocal", true, "oncomplete", "ButtonAppeared", "space", Space.World));
        } else {
            iTween.MoveTo(gameObject, iTween.Hash("x", initLocalPos.x, "time", 0.7f, "easetype", iTween.EaseType.easeInQuint, "islocal", true, "oncomplete", "ButtonAppeared", "space", Space.World));
        }
    }

    private void ButtonAppeared() {
        if (pulseAfterAppear) {
            Pulse();
        }
    }

    public void Pulse() {
        if (pulseName != null) {
            // Scales to pulseScale and back each second on unscaled time, so it keeps running
            // while the game is paused. Only a named tween can later be stopped by StopPulse or
            // ButtonDown.
            iTween.ScaleTo(gameObject, iTween.Hash("name", pulseName, "x", pulseScale, "y", pulseScale, "z", pulseScale, "time", 1.0f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "space", Space.World));
        } else {
            iTween.ScaleTo(gameObject, iTween.Hash("x", pulseScale, "y", pulseScale, "z", pulseScale, "time", 1.0f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "space", Space.World));
        }
    }

    public void StopPulse() {
        if (pulseName != null) {
            iTween.StopByName(gameObject, pulseName);
        }
    }
}
