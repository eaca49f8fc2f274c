/*
 * Plays one explosion animation on start. When it completes, it notifies singleExplosionComplete
 * if set and destroys its own object.
 */
using UnityEngine;

public class SingleExplosionController : MonoBehaviour {
    private tk2dSpriteAnimator spriteAnimator;

    public delegate void SingleExplosionComplete();
    public SingleExplosionComplete singleExplosionComplete;

    void Awake() {
        spriteAnimator = this.GetComponent<tk2dSpriteAnimator>();
        // Assignment replaces any earlier handler on this animator.
        spriteAnimator.AnimationCompleted = ExplosionComplete;
    }

    void Start() {
        spriteAnimator.Play();
    }

    private void ExplosionComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
        if (singleExplosionComplete != null) {
            singleExplosionComplete();
        }
        Destroy(this.gameObject);
    }
}
