/*
 * Blinks a target marker by toggling its renderer. When locked, it toggles every 0.1 seconds for
 * 11 toggles and then holds. When unlocked, it blinks on a timeout. During tutorial 1 it blinks
 * only while the hero is in LANE_NUM_4 and is hidden otherwise.
 */
using UnityEngine;

public class TargetAimController : MonoBehaviour {
    private bool _locked = false;
    /// <summary>
    /// Setting true restarts the lock blink and shows the marker in white at once, so the blink
    /// starts from a visible frame; setting false only clears the flag.
    /// </summary>
    public bool Locked {
        set {
            _locked = value;
            if (_locked) {
                lockedCounter = 0;
                lockedDone = false;
                this.transform.renderer.enabled = true;
                sprite.color = Color.white;
            }
        }
        get {
            return _locked;
        }
    }

    private tk2dSprite sprite;

    private float timeout = 0.5f;
    private float delta = 0.0f;

    private int lockedCounter = 0;
    private bool lockedDone = false;

    void Awake() {
        sprite = GetComponent<tk2dSprite>();
    }

    void Update() {
        if (_locked) {
            delta += Time.deltaTime;

            if (!lockedDone && delta > 0.1f) {
                lockedCounter++;
                delta = 0.0f;
                transform.renderer.enabled = !transform.renderer.enabled;
                // Eleven toggles from the visible frame the setter shows leave the marker hidden
                // once lockedDone is set.
                if (lockedCounter > 10) {
                    lockedDone = true;
                }
            }
        }
        else {
            // delta is shared with the locked branch, so switching modes carries over the time
            // already accumulated.
            delta += Time.deltaTime;

            if (delta > timeout) {
                delta = 0.0f;
                if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 1) {
                    if (GameState.HERO_LANE_POS == (int)GameState.MainLanes.LANE_NUM_4) {
                        transform.renderer.enabled = !transform.renderer.enabled;
                        if (transform.renderer.enabled) {
                            timeout = 0.3f;
                        }
                        else {
                            timeout = 0.3f;
                        }
                    }
                    else {
                        transform.renderer.enabled = false;
                    }
                }
                else {
                    transform.renderer.enabled = !transform.renderer.enabled;
                    if (transform.renderer.enabled) {
                        // Outside the tutorial the marker stays visible for 1 second and hidden
                        // for 0.5; the tutorial case uses 0.3 for both.
                        timeout = 1f;
                    }
                    else {
                        timeout = 0.5f;
                    }
                }
            }
        }
    }
}
