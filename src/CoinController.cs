/*
 * Moves a coin down at the hero's speed while the game is in one of the listed states. An active
 * magnet pulls it toward the hero's x, and the coin is removed when collected or when it falls
 * below the screen. Coins spawned in a lane start their animation at a frame taken from their
 * index in the lane.
 */
using UnityEngine;

public class CoinController : AbstractStaticItemController {
    private bool _onLane = false;
    private int _onLaneNum = 0;
    public bool OnLane {
        set {
            _onLane = value;
        }
        get {
            return _onLane;
        }
    }
    public int OnLaneNum {
        set {
            _onLaneNum = value;
        }
        get {
            return _onLaneNum;
        }
    }

    void Awake() {
        base.Awake();
    }

    void Start() {
        if (!_onLane) {
            GetComponent<tk2dSpriteAnimator>().Play();
        }
        else {
            // Indices 12 and up are shifted back once by 12, so index 15 starts at frame 3.
            if (_onLaneNum >= 12) {
                _onLaneNum = _onLaneNum - 12;
            }
            GetComponent<tk2dSpriteAnimator>().PlayFromFrame(_onLaneNum);
        }
    }

    void Update() {
        if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY || GameState.CURRENT_STATE == GameState.State.GAME_STATE_FREEZE_BUT_MOVING
            || GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_COMPLETE || GameState.CURRENT_STATE == GameState.State.GAME_STATE_BUSTED 
            || GameState.CURRENT_STATE == GameState.State.GAME_STATE_OVER) {
            float yPos = transform.position.y;

            // The magnet acts only in the band from the hero's y up to three quarters of the
            // screen height.
            if (GameState.MAGNET_ACTIVE && yPos < GScreen.height - GScreen.height/4 && yPos >= GameState.HERO_Y_POS) {
                float xPos = transform.position.x;

                // The horizontal pull is proportional to the distance from the hero. At deltaX 2
                // and factor 15 the coin moves 30 units per second to the left, and a negative
                // deltaX moves it right.
                float deltaX = xPos - GameState.HERO_X_POS;
                if (GameState.BOOST_ACTIVE) {
                    transform.Translate(Vector3.left * Time.deltaTime * deltaX * 8f, Space.World);
                }
                else {
                    transform.Translate(Vector3.left * Time.deltaTime * deltaX * 15f, Space.World);
                }
                transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER * 2f, Space.Self);
            }
            else {
                transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER);
            }

            checkInterval += Time.deltaTime;
            if (checkInterval > 0.5f) {
                checkInterval = 0f;
                if (IsOutOfBottom()) {
                    DestoryItem();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "hero") {
            Destroy(GetComponent<BoxCollider>());
            DestoryItem();
        }
    }
}
