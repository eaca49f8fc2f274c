/*
 * Drops a bomb straight down. Its speed grows each frame up to the hero's vertical speed. The bomb
 * is removed once it falls below the screen or touches a car.
 */
using UnityEngine;

public class BombController : AbstractStaticItemController {

    private float speedY;

    void Awake() {
        base.Awake();
        speedY = 0;
    }

    void Update() {
        transform.Translate(Vector3.down * speedY * Time.deltaTime, Space.World);
        // The increase is 100 per frame, not per second, so how fast it reaches the cap depends on
        // frame rate.
        speedY += 100;
        if (speedY >= GameState.HERO_SPEED_Y) {
            speedY = GameState.HERO_SPEED_Y;
        }

        checkInterval += Time.deltaTime;
        if (checkInterval > 0.5f) {
            checkInterval = 0f;
            if (IsOutOfBottom()) {
                DestoryItem();
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "car") {
            DestoryItem();
        }
    }

}
