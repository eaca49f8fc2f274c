/*
 * Spawns one to three adjacent vertical lines of coins above the screen top, then removes itself.
 * Awake measures the coin sprite height once into a shared static value. Start picks a random lane
 * among 13 anchor points. CreateCoinLane then parents each coin to the main camera and gives it
 * its index for the animation offset.
 */
using UnityEngine;

public class CoinLaneController : AbstractStaticItemController {

    private int _pararelLanesNum = 0;
    private int _coinsNum = 0;
    public int PararelLanesNum {
        set {
            _pararelLanesNum = value;
        }
        get {
            return _pararelLanesNum;
        }
    }
    public int CoinsNum {
        set {
            _coinsNum = value;
        }
        get {
            return _coinsNum;
        }
    }

    public GameObject coinPrefab;

    private Transform staticCameraTransform;

    void Awake() {
        SetupCoinSize();

        // These are defaults set in Awake; a spawner can overwrite them before Start builds the
        // lanes.
        PararelLanesNum = 1;
        CoinsNum = 10;
        base.Awake();
        staticCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<Transform>();
    }

    void Start() {
        CreateCoinLanes();
    }

    private void CreateCoinLanes() {
        // The int overload excludes the upper bound, giving lanes 0 to 12.
        var lanePosition = UnityEngine.Random.Range(0, 13);
        if (PararelLanesNum == 1) {
            CreateCoinLane(lanePosition);
        }
        else
            if (PararelLanesNum == 2) {
                // Near the last lane the extra lanes go to the left so every index stays within 0
                // to 12; three lanes at position 11 use 11, 10 and 9.
                if (lanePosition > 11) {
                    CreateCoinLane(lanePosition);
                    CreateCoinLane(lanePosition - 1);
                }
                else {
                    CreateCoinLane(lanePosition);
                    CreateCoinLane(lanePosition + 1);
                }
            }
            else
                if (PararelLanesNum == 3) {
                    if (lanePosition > 10) {
                        CreateCoinLane(lanePosition);
                        CreateCoinLane(lanePosition - 1);
                        CreateCoinLane(lanePosition - 2);
                    }
                    else {
                        CreateCoinLane(lanePosition);
                        CreateCoinLane(lanePosition + 1);
                        CreateCoinLane(lanePosition + 2);
                    }
                }

        DestoryItem();
    }

    private void CreateCoinLane(int lanePosition) {
        float x = GameParams.LANE_ANCHOR_POINTS[lanePosition];

        Transform parent = staticCameraTransform;

        for (var i = 0; i < _coinsNum; i ++) {
            // Coins start a tenth of the screen height above the top, spaced 1.5 sprite heights
            // apart, so coin 3 sits 4.5 heights above coin 0.
            float y = (GScreen.height + GScreen.height/10) + i * 1.5f * SpawnParams.COIN_SPRITE_HEIGHT;
            var coinPosition = new Vector3(x, y, SpawnParams.Z_ITEM_VALUE);
            GameObject coin = (GameObject)Instantiate(coinPrefab, coinPosition, Quaternion.identity);
            CoinController coinController = coin.GetComponent<CoinController>();
            coin.transform.parent = parent;
            coin.transform.localPosition = coinPosition;
            coinController.OnLane = true;
            coinController.OnLaneNum = i;
        }
    }

    private void SetupCoinSize() {
        // The value -1 marks the height as not yet measured; a temporary coin is created only to
        // read its bounds.
        if (SpawnParams.COIN_SPRITE_HEIGHT == -1) {
            GameObject coin = (GameObject)Instantiate(coinPrefab, this.gameObject.transform.localPosition, Quaternion.identity);
            SpawnParams.COIN_SPRITE_HEIGHT = coin.GetComponent<tk2dSprite>().GetBounds().size.y;
            Destroy(coin);
        }
    }
}
