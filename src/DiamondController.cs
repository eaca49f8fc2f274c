/*
 * Moves a diamond the same way as a coin: down at the hero's speed in the listed game states, and
 * toward the hero under an active magnet. It replays its sprite animation every second until it is
 * collected or falls below the screen.
 */
using UnityEngine;
using System.Collections;

public class DiamondController : AbstractStaticItemController {
    private tk2dSpriteAnimator spriteAnimator;

    private static float DIAMOND_TIME = 1f;

    private void Awake() {
        base.Awake();

        spriteAnimator = GetComponent<tk2dSpriteAnimator>();
    }

    private bool playAnim = true;
    void Start() {
        // The coroutine restarts the animation every DIAMOND_TIME seconds while playAnim holds;
        // clearing playAnim ends the loop at its next check.
        StartCoroutine(PlayDiamondAnim());
    }

    private IEnumerator PlayDiamondAnim() {
        while (playAnim) {
            spriteAnimator.Play();
            yield return new WaitForSeconds(DIAMOND_TIME);
        }
    }

    void Update() {
        if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY || GameState.CURRENT_STATE == GameState.State.GAME_STATE_FREEZE_BUT_MOVING
            || GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_COMPLETE || GameState.CURRENT_STATE == GameState.State.GAME_STATE_BUSTED 
            || GameState.CURRENT_STATE == GameState.State.GAME_STATE_OVER) {
            float yPos = transform.position.y;
		
            // The magnet acts only between the hero's y and three quarters of screen height, and
            // an active boost lowers the horizontal pull factor from 15 to 8.
            if (GameState.MAGNET_ACTIVE && yPos < GScreen.height - GScreen.height/4 && yPos >= GameState.HERO_Y_POS) {
                float xPos = transform.position.x;
        
                float deltaX = xPos - GameState.HERO_X_POS;
                if (GameState.BOOST_ACTIVE) {
                    transform.Translate(Vector3.left * Time.deltaTime * deltaX * 8f, Space.World);
                }
                else {
                    transform.Translate(Vector3.left * Time.deltaTime * deltaX * 15f, Space.World);
                }
                // Under the magnet the downward speed is doubled; both branches move in local
                // space, since Translate defaults to Space.Self.
                transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER * 2f, Space.Self);
            }
            else {
                transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER);
            }

            checkInterval += Time.deltaTime;
            if (checkInterval > 0.5f) {
                checkInterval = 0f;
                if (IsOutOfBottom()) {
                    playAnim = false;
                    DestoryItem();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "hero") {
            playAnim = false;
            Destroy(GetComponent<BoxCollider>());
            DestoryItem();
        }
    }

}
