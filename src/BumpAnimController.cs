/*
 * Shows a bump animation on demand. The object hides itself at start, and Play reveals it and runs
 * the sprite animation. The completion callback hides it again and starts the armor tutorial if
 * that is not done yet.
 */
using UnityEngine;

public class BumpAnimController : MonoBehaviour {

    private GameController gameController;
    private tk2dSpriteAnimator spriteAnimator;

    void Awake() {
        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        spriteAnimator = GetComponent<tk2dSpriteAnimator>();
        // Assigning replaces any earlier completion handler on this animator.
        spriteAnimator.AnimationCompleted = AnimComplete;
    }

    void Start() {
        gameObject.SetActive(false);
    }

    public void Play() {
        gameObject.SetActive(true);
        spriteAnimator.Play();
    }

    private void AnimComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        gameObject.SetActive(false);

        if (!PlayerFlowManager.ARMOR_TUTORIAL_DONE) {
            gameController.TriggerArmorTutorial();
        }
    }

}
