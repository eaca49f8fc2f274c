/*
 * Spawns and tracks the moving objects of a lane-based road game: traffic, special mafia, bank and
 * police cars, coins, power-ups, flying obstacles, the hero and reward effects. Update does
 * nothing until SpawnItems is set true. After that, each frame advances a set of independent
 * timers, and when one passes its threshold (checked by GameUtils.TimeHasCome) the matching prefab
 * is instantiated as a child of the static camera. Objects created through SpawnItem or SpawnHero
 * are recorded in spawnedItems, and cars also go into per-lane lists that cap lane occupancy and
 * that GetEnemyCarOnLane searches. The special-car timers only raise pending flags, which
 * SpawnCars clears when the car is actually placed, and other code reports removed objects through
 * RemoveSpawnedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-lane car timer state. Awake stores laneNum as the array index plus one, but SpawnCars
/// addresses lanes by array index.
/// </summary>
public class SpawnLaneConfig
{
    public int laneNum;
    /// <summary>
    /// Seconds this lane waits between spawn attempts. Awake picks the first value at random, and
    /// CalculateNextSpawnInterval replaces it after every attempt.
    /// </summary>
    public float nextSpawnInterval;
    /// <summary>
    /// True selects the oncoming-traffic branch of CalculateSpeedY for this lane.
    /// </summary>
    public bool oposite;
    /// <summary>
    /// Time gathered since the lane's last attempt. It is advanced in batches of about 0.3 s, not
    /// every frame.
    /// </summary>
    public float currentTime;

    public SpawnLaneConfig(int _laneNum, float _nextSpawnInterval, bool _oposite)
    {
        currentTime = 0f;
        laneNum = _laneNum;
        nextSpawnInterval = _nextSpawnInterval;
        oposite = _oposite;
    }
}

public class SpawnController : MonoBehaviour {

    public GameObject hero1Prefab;
    public GameObject hero2Prefab;
    public GameObject hero3Prefab;
    public GameObject hero4Prefab;
    public GameObject hero5Prefab;

    /// <summary>
    /// SpawnCar's redraw keeps the first entry out of lanes 3 to 9.
    /// </summary>
    public GameObject[] normalCarPrefabs;
    public GameObject[] mafiaCarsPrefab;

    public GameObject bank1Prefab;

    public GameObject police1Prefab;

    public GameObject coinPrefab;
    public GameObject coinLanePrefab;
    public GameObject magnetPrefab;
    public GameObject diamondPrefab;
    public GameObject boostPrefab;
	public GameObject quickFixPrefab;

    public GameObject rocketPrefab;
    public GameObject rocketDownPrefab;

    public GameObject bankCoinPrefab;
    public GameObject bankDiamondPrefab;

    public GameObject obstacleAirplanePrefab;
    public GameObject[] obstacleCloudPrefabs;
    /// <summary>
    /// SpawnObstacleBridge picks one of these by GameState.CURRENT_ROUTE.
    /// </summary>
    public GameObject beachBridgePrefab, mountainBridgePrefab, cityBridgePrefab;
	public GameObject flyAwayTextPrefab;

    public GameObject missedPrefab;
    public GameObject boostParticlePrefab;

    /// <summary>
    /// Parent of most spawned objects, so their positions are local to this camera.
    /// </summary>
    Transform staticCameraTransform;
    Transform routeCameraTransform;

    /// <summary>
    /// Newest first. Holds objects made by SpawnItem or SpawnHero and those passed to
    /// AddSpawnedItem; DestoroyAllSpawnedItems destroys exactly these. Objects created by direct
    /// Instantiate calls elsewhere in this class are not added.
    /// </summary>
    private LinkedList<GameObject> spawnedItems = new LinkedList<GameObject>();
    /// <summary>
    /// Keyed by lane index and filled in Awake, with the newest car first. SpawnCar reads the count
    /// here to cap a lane. Both clear methods remove the keys themselves, and Awake is the only
    /// code here that adds them.
    /// </summary>
    private Dictionary<int,LinkedList<GameObject>> spawnedCars = new Dictionary<int, LinkedList<GameObject>>();

    /// <summary>
    /// Parent for the text created by SpawnMissed.
    /// </summary>
    private Transform anchorMiddleCenter;
    /// <summary>
    /// Starts false, so no timed spawning happens until another component sets SpawnItems.
    /// </summary>
    bool _spawnItems = false;

    public bool SpawnItems
    {
        get { return _spawnItems; }
        set { _spawnItems = value; }
    }

    /// <summary>
    /// Indexed by lane index, in the same way as spawnedCars.
    /// </summary>
    SpawnLaneConfig[] laneConfigs;

    /// <summary>
    /// obstacleCounter selects the next obstacle kind: 0 bridge, 1 cloud, 2 plane.
    /// </summary>
    float obstacleTime;
    int obstacleCounter;
	
    /// <summary>
    /// Looks up both cameras by name, so those objects must exist when this runs.
    /// SpawnParams.SetupParams runs before the obstacle-time assignment at the end, so for early
    /// levels that assignment is the value left in place.
    /// </summary>
    void Awake()
    {
        staticCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<Transform>();
        routeCameraTransform = GameObject.Find(GameParams.ROUTE_CAMERA_NAME).GetComponent<Transform>();

        anchorMiddleCenter = GameUtils.FindChild(staticCameraTransform.gameObject, "anchor_middle_center").transform;

        SpawnParams.SetupParams();

        laneConfigs = new SpawnLaneConfig[GameParams.ROAD_LANE_NUM];

        float minSpawnInterval = 2f;
        float maxSpawnInterval = 7f;

        // The first three lanes carry oncoming traffic and get longer first waits: lane 0 draws
        // from 4 to 14 s, lane 1 from 5 to 17.5 s, lane 2 from 6 to 21 s.
        laneConfigs[0] = new SpawnLaneConfig(1, UnityEngine.Random.Range(minSpawnInterval*2f, maxSpawnInterval*2f), true);
        laneConfigs[1] = new SpawnLaneConfig(2, UnityEngine.Random.Range(minSpawnInterval*2.5f, maxSpawnInterval*2.5f), true);
        laneConfigs[2] = new SpawnLaneConfig(3, UnityEngine.Random.Range(minSpawnInterval*3f, maxSpawnInterval*3f), true);
        // The remaining lanes run with the hero and first wait 2 to 7 s.
        laneConfigs[3] = new SpawnLaneConfig(4, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[4] = new SpawnLaneConfig(5, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[5] = new SpawnLaneConfig(6, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[6] = new SpawnLaneConfig(7, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[7] = new SpawnLaneConfig(8, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[8] = new SpawnLaneConfig(9, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[9] = new SpawnLaneConfig(10, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[10] = new SpawnLaneConfig(11, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[11] = new SpawnLaneConfig(12, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[12] = new SpawnLaneConfig(13, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);
        laneConfigs[13] = new SpawnLaneConfig(14, UnityEngine.Random.Range(minSpawnInterval, maxSpawnInterval), false);

        // One empty list per lane index. SpawnCar indexes this dictionary without checking that
        // the key exists.
        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        {
            spawnedCars.Add(i, new LinkedList<GameObject>());
        }

        // Below level 2, an obstacle is due every 5 s.
        if (GameState.CURRENT_LEVEL_NUM < 2)
        {
            SpawnParams.SPAWN_OBSTACLE_TIME = 5f;
        }
    }

    float coinTime;
    /// <summary>
    /// Number of single coins spawned since the last coin lane.
    /// </summary>
    int coinTypeIndex;

    float magnetTime, diamondTime, boostTime, quickFixTime;

    /// <summary>
    /// Pending special cars. The Update...Time methods set these, and SpawnCars clears one only
    /// when SpawnCar succeeds for that type.
    /// </summary>
    bool spawnBankCar, spawnMafiaCar, spawnPoliceCar;

    /// <summary>
    /// Per-type accumulators compared with the SpawnParams special-car times.
    /// </summary>
    float mafiaSpawnDelta, bankSpawnDelta, policeSpawnDelta;

    /// <summary>
    /// Endless parameters are refreshed first, so the CanSpawn checks below see this frame's
    /// values. The special-car timers run before SpawnCars, so a flag raised this frame can be used
    /// in the same batch. The special-car, diamond and magnet timers advance only while their check
    /// passes, so they pause when that spawn type is not allowed.
    /// </summary>
    void Update()
    {
        if (!SpawnItems)
        { 
            return;
        }

        float delta = Time.deltaTime;

        if (GameState.GAMEPLAY == GameState.Gameplay.ENDLESS)
        {
            SpawnParams.UpdateEndlessSpawnParams();
        }

        if(SpawnParams.CanSpawnMafia())
            UpdateSpawnMafiaTime(delta);

        if (SpawnParams.CanSpawnBankCar())
            UpdateSpawnBankTime(delta);

        if (SpawnParams.CanSpawnPoliceCar())
            UpdateSpawnPoliceTime(delta);

        SpawnCars(delta);

        SpawnObstacle(delta);

        SpawnCoins(delta);

        if (SpawnParams.CanSpawnDiamonds())
            SpawnDiamonds(delta);

        if (SpawnParams.CanSpawnMagnets())
            SpawnMagnets(delta);
    }

    /// <summary>
    /// The plane always starts from the left. Its path is handled by ObstacleAirplaneController
    /// once StartFlying is called.
    /// </summary>
    void SpawnObstaclePlane()
    {
		GameObject flyingObj = SpawnItem(obstacleAirplanePrefab, Vector3.zero, staticCameraTransform);
		ObstacleAirplaneController obController = flyingObj.GetComponent<ObstacleAirplaneController>();
		obController.FromLeft = true;
		obController.StartFlying();
    }

    void SpawnObstacleCloud()
    {
        // Integer Range excludes 99, so the draw is 0 to 98. Only 51 to 98 give left, which is 48
        // of 99 values.
        bool fromLeft = UnityEngine.Random.Range(0, 99) > 50;
        
        // Four heights at 1.5, 1.25, 1.0 and 0.75 screen heights. For example, a 640 px screen
        // gives 960, 800, 640 and 480.
        float[] yPositions = new float[4] {GScreen.height * 1f + GScreen.height/2f, GScreen.height * 3f/4f + GScreen.height/2f, GScreen.height * (1f/2f) + GScreen.height/2f, GScreen.height * (1f/4f) + GScreen.height/2f };
        // Indexes into yPositions that are still free in this call.
        ArrayList allLanes = new ArrayList();

        allLanes.Add(0);
        allLanes.Add(1);
        allLanes.Add(2);
        allLanes.Add(3);

        foreach (GameObject cloudPrefab in obstacleCloudPrefabs)
        {
            GameObject flyingObj = SpawnItem(cloudPrefab, Vector3.zero, staticCameraTransform);

            ObstacleCloudController obController = flyingObj.GetComponent<ObstacleCloudController>();
            obController.FromLeft = fromLeft;

            int chosenLane = UnityEngine.Random.Range(0, allLanes.Count - 1);
            int randLaneNum = (int)allLanes[chosenLane];
            obController.YPos = yPositions[randLaneNum];

            // Removing the used index keeps any two clouds from one call off the same height.
            allLanes.RemoveAt(chosenLane);
            
            
            obController.StartFlying();
        }
    }

    /// <summary>
    /// Routes other than beach, mountain and city spawn no bridge.
    /// </summary>
    void SpawnObstacleBridge()
    {
        if (GameState.CURRENT_ROUTE == GameState.Road.BEACH)
        {
            GameObject beachBridge = SpawnItem(beachBridgePrefab, Vector3.zero, staticCameraTransform);
        }
        else if (GameState.CURRENT_ROUTE == GameState.Road.MOUNTAIN)
        {
            GameObject moutainBridge = SpawnItem(mountainBridgePrefab, Vector3.zero, staticCameraTransform);
        }
        else if (GameState.CURRENT_ROUTE == GameState.Road.CITY)
        {
            GameObject cityBridge = SpawnItem(cityBridgePrefab, Vector3.zero, staticCameraTransform);
        }
    }

    /// <summary>
    /// Picks one obstacle per tick, skipping kinds that are not allowed within the same tick.
    /// Trace: counter 0, bridges not allowed, clouds allowed gives 0→1, a cloud spawns, then the
    /// final increment makes it 2, so a plane is next. If nothing is allowed, the counter goes
    /// 0→1→2→3→4 and wraps to 0 with no spawn.
    /// </summary>
    void SpawnObstacle(float delta)
    {
        // Uses Time.deltaTime, which is the same value Update passes in as delta.
        obstacleTime += Time.deltaTime;

        if (GameUtils.TimeHasCome(obstacleTime, SpawnParams.SPAWN_OBSTACLE_TIME))
        {
            obstacleTime = 0f;

            if (obstacleCounter == 0)
            {
                if (SpawnParams.CanSpawnBridgeObstacles())
                {
                    SpawnObstacleBridge();
                    Debug.Log("[SPAWN-OBSTACLE] BRIDGE , obstacleCounter -> " + obstacleCounter);
                }
                else
                {
                    obstacleCounter++;
                }
            }

            if (obstacleCounter == 1)
            {
                if (SpawnParams.CanSpawnCloudObstacles())
                {
                    Debug.Log("[SPAWN-OBSTACLE] CLOUD , obstacleCounter -> " + obstacleCounter);
                    SpawnObstacleCloud();
                }
                else
                {
                    obstacleCounter++;
                }
            }

            if (obstacleCounter == 2)
            {
                if (SpawnParams.CanSpawnPlaneObstacles())
                {
                    Debug.Log("[SPAWN-OBSTACLE] AIRPLANE , obstacleCounter -> " + obstacleCounter);
                    SpawnObstaclePlane();
                }
                else
                {
                    obstacleCounter++;
                }
            }


            // Moves past the kind handled this tick.
            obstacleCounter++;

            if (obstacleCounter >= 3)
            {
                obstacleCounter = 0;
            }
        }
    }

    /// <summary>
    /// Alternates SINGLE_COINS_IN_ROW single coins with one coin lane. For example, a value of 3
    /// gives coin, coin, coin, lane, coin and so on. Each item takes one SPAWN_COINS_TIME tick.
    /// </summary>
    void SpawnCoins(float deltaTime)
    {
        coinTime += deltaTime;

        if (GameUtils.TimeHasCome(coinTime, SpawnParams.SPAWN_COINS_TIME))
        {
            coinTime = 0;

            if (coinTypeIndex < SpawnParams.SINGLE_COINS_IN_ROW)
            {
                GameObject coin = SpawnItem(coinPrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
                // A value of -1 marks the height as not yet measured, so the first coin spawned
                // sets it.
                if (SpawnParams.COIN_SPRITE_HEIGHT == -1)
                {
                    SpawnParams.COIN_SPRITE_HEIGHT = coin.GetComponent<tk2dSprite>().GetBounds().size.y;
                }
                coinTypeIndex++;
            }
            else
            {
                GameObject coinLane = SpawnItem(coinLanePrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
                CoinLaneController controller = coinLane.GetComponent<CoinLaneController>();
                // Integer Range excludes the upper bound: 1 or 2 parallel lanes and 10 to 19
                // coins.
                controller.PararelLanesNum = UnityEngine.Random.Range(1, 3);
                controller.CoinsNum = UnityEngine.Random.Range(10, 20);

                coinTypeIndex = 0;
            }
        }
    }

    /// <summary>
    /// Same timer pattern as SpawnDiamonds. The accumulator resets only when an item spawns.
    /// </summary>
    void SpawnMagnets(float delta)
    {
        magnetTime += delta;
        if (GameUtils.TimeHasCome(magnetTime, SpawnParams.SPAWN_MAGNET_TIME))
        {
            magnetTime = 0;
            GameObject magnet = SpawnItem(magnetPrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
        }
    }

    void SpawnDiamonds(float delta)
    {
        diamondTime += delta;
        if (GameUtils.TimeHasCome(diamondTime, SpawnParams.SPAWN_DIAMOND_TIME))
        {
            diamondTime = 0;
            GameObject diamond = SpawnItem(diamondPrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
        }
    }

    /// <summary>
    /// Same timer pattern as the magnet and diamond spawns, using SPAWN_BOOST_TIME.
    /// </summary>
    void SpawnBoost(float delta)
    {
        boostTime += delta;
        if (GameUtils.TimeHasCome(boostTime, SpawnParams.SPAWN_BOOST_TIME))
        {
            boostTime = 0;
            GameObject boost = SpawnItem(boostPrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
        }
    }

    /// <summary>
    /// Same timer pattern, using SPAWN_QUICKFIX_TIME.
    /// </summary>
    void SpawnQuickFix(float delta)
    {
        quickFixTime += delta;
        if (GameUtils.TimeHasCome(quickFixTime, SpawnParams.SPAWN_QUICKFIX_TIME))
        {
            quickFixTime = 0;
            GameObject quickFix = SpawnItem(quickFixPrefab, SpawnParams.GetRandomCollectiblePosition(), staticCameraTransform);
        }
    }

    /// <summary>
    /// Frame time gathered until a lane batch runs. The whole amount is passed on, so no time is
    /// lost. For example, 19 frames of 0.016 s give 0.304 s added to every lane.
    /// </summary>
    float carSpawnDelta;
    private void SpawnCars(float delta)
    {
        carSpawnDelta += delta;
        float carSpawnLimit = 0.3f;
        if (carSpawnDelta >= carSpawnLimit)
        {
            // -1 means no lane was drawn for that type in this batch.
            int laneWhereToSpawnMafiaCar = -1;
            int laneWhereToSpawnBankCar = -1;
            int laneWhereToSpawnPoliceCar = -1;

            if (spawnMafiaCar)
            {
                // Range(3, 13) yields 3 to 12, so special cars never go to the oncoming lanes 0 to
                // 2 or to lane 13. A pending car also needs its drawn lane to be due in this same
                // batch, and a new lane is drawn each batch.
                laneWhereToSpawnMafiaCar = UnityEngine.Random.Range(3, 13);
            }

            if (spawnBankCar)
            {
                laneWhereToSpawnBankCar = UnityEngine.Random.Range(3, 13);
            }

            if (spawnPoliceCar)
            {
                laneWhereToSpawnPoliceCar = UnityEngine.Random.Range(3, 13);
            }   

            // Lanes are walked from the highest index down. If two special cars draw the same
            // lane, mafia beats bank and bank beats police, and the loser stays pending, as does a
            // special car whose lane is full.
            for (int l = GameParams.ROAD_LANE_NUM - 1; l >= 0; l--)
            {
                SpawnLaneConfig conf = laneConfigs[l];
                // Every lane gets the same batch time, including lanes that do not spawn.
                conf.currentTime += carSpawnDelta;

                if(conf.currentTime >= conf.nextSpawnInterval)
                {
                    
                    // The timer resets before the attempt, so a full lane still waits a whole new
                    // interval.
                    conf.currentTime = 0;
                    float speed = CalculateSpeedY(l, conf.oposite);

                    if (spawnMafiaCar && laneWhereToSpawnMafiaCar == l)
                    {
                        // The flag clears only if SpawnCar returns true. A car refused by a full
                        // lane stays pending and draws a new lane next batch.
                        spawnMafiaCar = !SpawnCar(l, speed, conf.oposite, CarType.MAFIA_CAR);

                        conf.nextSpawnInterval = CalculateNextSpawnInterval(l, speed, conf.oposite, 
                                                                            CarType.MAFIA_CAR);
                    }
                    else if (spawnBankCar && laneWhereToSpawnBankCar == l)
                    {
                        spawnBankCar = !SpawnCar(l, speed, conf.oposite, CarType.BANK_CAR);

                        conf.nextSpawnInterval = CalculateNextSpawnInterval(l, speed, conf.oposite, 
                                                                            CarType.BANK_CAR);
                    }
                    else if (spawnPoliceCar && laneWhereToSpawnPoliceCar == l)
                    {
                        spawnPoliceCar = !SpawnCar(l, speed, conf.oposite, CarType.POLICE_CAR);

                        conf.nextSpawnInterval = CalculateNextSpawnInterval(l, speed, conf.oposite, 
                                                                            CarType.POLICE_CAR);
                    }
                    else
                    {
                        // The result is ignored, so a normal car refused by a full lane is simply
                        // skipped.
                        SpawnCar(l, speed, conf.oposite, CarType.NORMAL_CAR);

                        conf.nextSpawnInterval = CalculateNextSpawnInterval(l, speed, conf.oposite, CarType.NORMAL_CAR);
                    }
                }
            }

            carSpawnDelta = 0;
        }
    }

    /// <summary>
    /// Creates the car at x = -GScreen.width in camera-local space, then
    /// CarController.SetInitPosition places it using speedY. Returns true once a car is created and
    /// registered in its lane.
    /// </summary>
    bool SpawnCar(int laneNum, float speedY, bool oposite, CarType carType)
    {
        Vector3 carPos = new Vector3(-GScreen.width, 0, SpawnParams.Z_GAME_ACTION);

        GameObject car = null;

        int numCarsOnLane = spawnedCars[laneNum].Count;
        
        // A lane that already holds five tracked cars gets no more, and false tells the caller
        // that nothing was spawned. The lane timer was reset anyway.
        if (numCarsOnLane > 4)
        {
            return false;
        }

        if (carType == CarType.NORMAL_CAR)
        {
            // In lanes 3..9, index 0 is drawn again from 1 up to the last prefab.
            int normalCarIndex = UnityEngine.Random.Range(0, normalCarPrefabs.Length);

            if (normalCarIndex == 0 && laneNum < 10 && laneNum > 2)
            {
                normalCarIndex = UnityEngine.Random.Range(1, normalCarPrefabs.Length);
            }
            car = SpawnItem(normalCarPrefabs[normalCarIndex], carPos);

            
        }
        else if (carType == CarType.MAFIA_CAR)
        {
            // Every mafia prefab can be picked, because integer Range excludes the length.
            car = SpawnItem(mafiaCarsPrefab[UnityEngine.Random.Range(0, mafiaCarsPrefab.Length)], carPos);
        }
        else if (carType == CarType.BANK_CAR)
        {
            car = SpawnItem(bank1Prefab, carPos);
        }
        else if (carType == CarType.POLICE_CAR)
        {
            car = SpawnItem(police1Prefab, carPos);
        }

        CarController controller = car.GetComponent<CarController>();
        controller.Oposite = oposite;
        controller.LaneNum = laneNum;
        controller.CarTypeValue = carType;
        controller.SetInitPosition(speedY);

        // Registered after setup, so the lane count used by the cap includes this car.
        AddCarToSpawnedList(laneNum, car, speedY);
        return true;
    }

    /// <summary>
    /// Adds to the front of the lane list, so GetEnemyCarOnLane meets the newest mafia car first.
    /// The car is already in spawnedItems through SpawnItem.
    /// </summary>
    void AddCarToSpawnedList(int laneNum, GameObject car, float carSpeedY)
    {
        int index = spawnedCars[laneNum].Count;
        spawnedCars[laneNum].AddFirst(car);
    }

    /// <summary>
    /// Adds two parts. The first falls linearly from 3 s at starting hero speed to 1.5 s at 700,
    /// with speed capped at 700. The second is 2 divided by the speed gap in hundreds, so lanes
    /// moving close to the hero wait longer. A zero gap gives float infinity, which lands in the 17
    /// to 20 s branch. Trace on HD at start speed, lane 13 at S-200: gap 2 gives 1, plus 3 is 4,
    /// doubled to 8 below level 5.
    /// </summary>
    float CalculateNextSpawnInterval(int laneNum, float speedY, bool oposite, CarType carType)
    {

        float heroSpeed = GameState.HERO_SPEED_Y;
        if (heroSpeed > 700f)
        {
            heroSpeed = 700f;
        }
        float spawnTimeStart = (3.0f - 1.5f * ((heroSpeed - GameState.STARTING_HERO_SPEED_Y) / (700f - GameState.STARTING_HERO_SPEED_Y)));
        // Uses the uncapped hero speed, unlike spawnTimeStart above.
        float startingSpeedDifference = Mathf.Abs(GameState.HERO_SPEED_Y - speedY) / 100f;
        float minimalNextSpawnTime = 2f / startingSpeedDifference;
        if (minimalNextSpawnTime > 20)
        {
            minimalNextSpawnTime = UnityEngine.Random.Range(17f, 20f);
        }

        float total = spawnTimeStart + minimalNextSpawnTime;

        // Below level 5, normal and police intervals are doubled, while mafia and bank intervals
        // are not.
        if (GameState.CURRENT_LEVEL_NUM < 5)
        {
            if (carType != CarType.MAFIA_CAR && carType != CarType.BANK_CAR)
                total += total;
        }

        return total;
    }

    /// <summary>
    /// Same-direction lanes get a fixed offset from the starting hero speed, whatever the current
    /// speed. Oncoming lanes grow more negative as the hero speeds up. On HD, at start speed they
    /// move at -500, and 100 above start gives -600. Non-HD scales everything by ML_HD_RATIO from a
    /// -200 base.
    /// </summary>
    float CalculateSpeedY(int laneNum, bool oposite)
    {
        float speedY;
        if (!oposite)
        {
            // Same-direction lanes get faster the further they sit from the last lane. On HD, lane
            // 13 runs at start speed -200, and each lower lane gains 30.
            int lanesBehindStart = Mathf.Abs(laneNum - (GameParams.ROAD_LANE_NUM - 1));
            float calculatedLaneSpeedDifference;
            if (PortingHelper.SCHEME_HD)
            {
                // For example, lane 3 is 10 lanes behind, so it gets 300 - 200 = +100, that is,
                // starting speed +100.
                calculatedLaneSpeedDifference = 30f * lanesBehindStart - 200f;
            }
            else
            {
                calculatedLaneSpeedDifference = 30f * PortingHelper.ML_HD_RATIO * lanesBehindStart - 200f * PortingHelper.ML_HD_RATIO;
            }
            speedY = GameState.STARTING_HERO_SPEED_Y + calculatedLaneSpeedDifference;
        }
        else if (PortingHelper.SCHEME_HD)
        {
            speedY = -500f - (GameState.HERO_SPEED_Y - GameState.STARTING_HERO_SPEED_Y);
        }
        else
        {
            speedY = -200f * PortingHelper.ML_HD_RATIO - (GameState.HERO_SPEED_Y - GameState.STARTING_HERO_SPEED_Y) * PortingHelper.ML_HD_RATIO;
        }

        return speedY;
    }

    /// <summary>
    /// Raises the pending flag each time the interval passes. The timer restarts at once, and extra
    /// triggers while a car is pending do not queue a second car.
    /// </summary>
    void UpdateSpawnMafiaTime(float delta)
    {
        mafiaSpawnDelta += delta;

        if (GameUtils.TimeHasCome(mafiaSpawnDelta, SpawnParams.SPAWN_MAFIA_CAR_TIME))
        {
            mafiaSpawnDelta = 0;
            spawnMafiaCar = true;
        }
    }

    void UpdateSpawnBankTime(float delta)
    {
        bankSpawnDelta += delta;

        if (GameUtils.TimeHasCome(bankSpawnDelta, SpawnParams.SPAWN_BANK_CAR_TIME))
        {
            bankSpawnDelta = 0;
            spawnBankCar = true;
        }
    }

    void UpdateSpawnPoliceTime(float delta)
    {
        policeSpawnDelta += delta;

        if (GameUtils.TimeHasCome(policeSpawnDelta, SpawnParams.SPAWN_POLICE_CAR_TIME))
        {
            policeSpawnDelta = 0;
            spawnPoliceCar = true;
        }
    }

    /// <summary>
    /// SELECTED_CAR values 0 to 4 pick a prefab. Parenting through transform.parent keeps the world
    /// position at zero, because localPosition is not reset here as it is in SpawnItem. The hero is
    /// tracked, so DestoroyAllSpawnedItems destroys it too.
    /// </summary>
    public GameObject SpawnHero()
    {
        GameObject heroPrefab = null;

        if (GameParams.SELECTED_CAR == 0)
            heroPrefab = hero1Prefab;
        else if (GameParams.SELECTED_CAR == 1)
            heroPrefab = hero2Prefab;
        else if (GameParams.SELECTED_CAR == 2)
            heroPrefab = hero3Prefab;
        else if (GameParams.SELECTED_CAR == 3)
            heroPrefab = hero4Prefab;
        else if (GameParams.SELECTED_CAR == 4)
            heroPrefab = hero5Prefab;

        GameObject hero = Instantiate(heroPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        hero.transform.parent = staticCameraTransform;
        spawnedItems.AddFirst(hero);

        return hero;
    }

    /// <summary>
    /// One magnet per lane index at four fifths of screen height, for example y 512 on a 640 px
    /// screen.
    /// </summary>
    public void SpawnMagnetsFromStore()
    {
        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        {
            SpawnItem(magnetPrefab, SpawnParams.GetCollectiblePosition(i, GScreen.height - GScreen.height/5f), staticCameraTransform);
        }
    }

    /// <summary>
    /// One boost per lane index at the same height as the store magnets.
    /// </summary>
    public void SpawnBoostsFromStore()
    {
        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        {
            SpawnItem(boostPrefab, SpawnParams.GetCollectiblePosition(i, GScreen.height - GScreen.height / 5f), staticCameraTransform);
        }
    }

    /// <summary>
    /// Coins and diamonds start at (x, y) and tween over 1 s to a random offset: -250 to 249 px on
    /// HD, -160 to 159 otherwise. Because timescale is ignored, they still move while the game is
    /// paused. These objects are not added to spawnedItems.
    /// </summary>
    public void SpawnItemsFromActiveCar(int coinNum, int diamondsNum, float x, float y)
    {
        Vector3 basicPos = new Vector3(x, y, SpawnParams.Z_GAME_ACTION);

        for (int i = 0; i < coinNum; i++)
        {
            GameObject coin = Instantiate(bankCoinPrefab) as GameObject;
            coin.transform.parent = staticCameraTransform;
            coin.transform.localPosition = basicPos;

            float randX;
            float randY;

            if (PortingHelper.SCHEME_HD)
            {
                randX = basicPos.x + UnityEngine.Random.Range(-250, 250);
                randY = basicPos.y + UnityEngine.Random.Range(-250, 250);
            }
            else
            {
                randX = basicPos.x + UnityEngine.Random.Range(-160, 160);
                randY = basicPos.y + UnityEngine.Random.Range(-160, 160);
            }

            iTween.MoveTo(coin, iTween.Hash("x", randX, "y", randY, "islocal", true, "time", 1f, "ignoretimescale", true, "space", Space.Self));
        }

        for (int i = 0; i < diamondsNum; i++)
        {
            GameObject diamond = Instantiate(bankDiamondPrefab) as GameObject;
            diamond.transform.parent = staticCameraTransform;
            diamond.transform.localPosition = basicPos;

            float randX;
            float randY;

            if (PortingHelper.SCHEME_HD)
            {
                randX = basicPos.x + UnityEngine.Random.Range(-250, 250);
                randY = basicPos.y + UnityEngine.Random.Range(-250, 250);
            }
            else
            {
                randX = basicPos.x + UnityEngine.Random.Range(-160, 160);
                randY = basicPos.y + UnityEngine.Random.Range(-160, 160);
            }

            iTween.MoveTo(diamond, iTween.Hash("x", randX, "y", randY, "islocal", true, "time", 1f, "ignoretimescale", true, "space", Space.Self));
        }

        // Labels sit a tenth of a screen higher and reset to mid-height if off screen. For
        // example, with a 640 px screen, y 600 becomes 664, which is over 640, so it becomes 320.
        y = y + GScreen.height/10f;
        if (y > GScreen.height || y < 0)
            y = GScreen.height / 2f;

        if (coinNum > 0)
        {
            GameObject flyAwayText = Instantiate(flyAwayTextPrefab) as GameObject;
            FlyAwayTextController controller = flyAwayText.GetComponent<FlyAwayTextController>();
            controller.Value = coinNum;
            controller.IsCoin = true;
            controller.Delay = 0;
            flyAwayText.transform.parent = staticCameraTransform;
            flyAwayText.transform.localPosition = new Vector3(x, y, SpawnParams.Z_GAME_ACTION);
        }

        if (diamondsNum > 0)
        {
            GameObject flyAwayText = Instantiate(flyAwayTextPrefab) as GameObject;
            FlyAwayTextController controller = flyAwayText.GetComponent<FlyAwayTextController>();
            controller.Value = diamondsNum;
            controller.IsCoin = false;
            // The diamond label starts 0.5 s after the coin label.
            controller.Delay = 0.5f;
            flyAwayText.transform.parent = staticCameraTransform;
            flyAwayText.transform.localPosition = new Vector3(x, y, SpawnParams.Z_GAME_ACTION);
        }
    }

    GameObject SpawnItem(GameObject prefab, Vector3 pos)
    {
        // Parents to the static camera, which is what nearly every spawn uses.
        return SpawnItem(prefab, pos, staticCameraTransform);
    }

    GameObject SpawnItem(GameObject prefab, Vector3 pos, Transform parentTransform)
    {
        GameObject item = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        item.transform.parent = parentTransform;
        // Assigning transform.parent keeps the world position, so pos is set again to make it
        // relative to parentTransform.
        item.transform.localPosition = pos;
        spawnedItems.AddFirst(item);

        return item;
    }

    /// <summary>
    /// Lets other code register objects it created itself, so they are destroyed along with the
    /// rest.
    /// </summary>
    public void AddSpawnedItem(GameObject spawnedItem)
    {
        spawnedItems.AddFirst(spawnedItem);
    }

    /// <summary>
    /// Removes the object from both collections. Cars are found through CarController.LaneNum, so
    /// that value must still be a key of spawnedCars. Removing an object that is not listed leaves
    /// LinkedList unchanged.
    /// </summary>
    public void RemoveSpawnedItem(GameObject spawnedItem)
    {
        spawnedItems.Remove(spawnedItem);

        CarController carController = spawnedItem.GetComponent<CarController>();

        if (carController != null)
        {
            spawnedCars[carController.LaneNum].Remove(spawnedItem);
        } 
    }

    /// <summary>
    /// Forgets every tracked object without destroying it, and removes the lane keys as well.
    /// </summary>
    public void RemoveAllSpawnedItems()
    {
        spawnedItems.Clear();

        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        { 
            spawnedCars[i].Clear();
        }

        spawnedCars.Clear();
    }

    /// <summary>
    /// Destroys and then forgets tracked objects. Objects that were never registered, such as
    /// reward bursts and labels, survive.
    /// </summary>
    public void DestoroyAllSpawnedItems()
    {
        foreach (GameObject obj in spawnedItems)
        {
            Destroy(obj);
        }

        spawnedItems.Clear();

        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        {
            spawnedCars[i].Clear();
        }

        spawnedCars.Clear();
    }

    /// <summary>
    /// Skewed range from -d/r to +d/(2r). For example, d = 10 and r = 5 give 8 to 11.
    /// </summary>
    private static float GetRandValue(float defaultValue, float randDenominator)
    {
        return defaultValue + UnityEngine.Random.Range(-defaultValue / randDenominator, defaultValue / (randDenominator * 2));
    }

    /// <summary>
    /// Symmetric range. For example, d = 10 and r = 5 give 8 to 12.
    /// </summary>
    public static float GetRandValueFair(float defaultValue, float randDenominator)
    {
        return defaultValue + UnityEngine.Random.Range(-defaultValue / randDenominator, defaultValue / (randDenominator));
    }

    public void SpawnRocketUp()
    {
        // Starts at the hero's recorded position, at rocket depth.
        Vector3 rocketPos = new Vector3(GameState.HERO_X_POS, GameState.HERO_Y_POS, SpawnParams.Z_ROCKET_VALUE);
        SpawnItem(rocketPrefab, rocketPos, staticCameraTransform);
    }

    public void SpawnRocketDown(Transform enemyTransform)
    {
        // Starts off screen at the bottom-left camera-local corner. RocketDownController receives
        // the target.
        Vector3 rocketPos = new Vector3(-GScreen.width, -GScreen.height, SpawnParams.Z_ROCKET_VALUE);
        GameObject rocketDown = SpawnItem(rocketDownPrefab, rocketPos, staticCameraTransform);
        rocketDown.GetComponent<RocketDownController>().EnemyTransform = enemyTransform;
        
    }

    /// <summary>
    /// Takes a 1-based lane number. For example, 1 reads spawnedCars[0]. Returns the newest mafia
    /// car in that lane, or null if there is none.
    /// </summary>
    public GameObject GetEnemyCarOnLane(int laneNum)
    {
        laneNum--;

        GameObject enemyCar = null;
        LinkedList<GameObject> carsInLane = spawnedCars[laneNum];
        foreach (GameObject carSpawned in carsInLane)
        {
            CarController carController = carSpawned.GetComponent<CarController>();
            if (carController.CarTypeValue == CarType.MAFIA_CAR)
            {
                enemyCar = carSpawned;
                break;
            }
        }

        return enemyCar;
    }

    public void SpawnMissed(float delay)
    {
        GameObject missedTextObj = Instantiate(missedPrefab) as GameObject;
        // A delay of zero or less leaves the prefab's own FlyAwayEffect delay unchanged.
        if (delay > 0)
        {
            missedTextObj.GetComponent<FlyAwayEffect>().delay = delay;
        }

        missedTextObj.transform.parent = anchorMiddleCenter;

        missedTextObj.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_GAME_ACTION - 1f);

    }

    public void SpawnMafiaCarForTutorial()
    {
        // Uses lane index 5.
        SpawnMafiaCarForTutorial(5);
    }

    /// <summary>
    /// Places a mafia car directly at a fixed speed of 200, scaled off HD, in the hero's direction.
    /// It bypasses the lane timers and the five-car cap. TutorialType is 1 here and 2 for bank
    /// cars.
    /// </summary>
    public void SpawnMafiaCarForTutorial(int laneNum)
    {
        float speedY;

        if (PortingHelper.SCHEME_HD)
        {
            speedY = 200f;
        }
        else
        {
            speedY = 200f * PortingHelper.ML_HD_RATIO;
        }

        Vector3 carPos = new Vector3(-GScreen.width, 0, SpawnParams.Z_GAME_ACTION);
        GameObject car = null;

        car = SpawnItem(mafiaCarsPrefab[UnityEngine.Random.Range(0, mafiaCarsPrefab.Length)], carPos);
        CarController controller = car.GetComponent<CarController>();
        controller.Oposite = false;
        controller.LaneNum = laneNum;
        controller.CarTypeValue = CarType.MAFIA_CAR;
        controller.SetInitPositionForTutorial(speedY);
        controller.TutorialType = 1;

        AddCarToSpawnedList(laneNum, car, speedY);
    }

    /// <summary>
    /// One bank car per lane index.
    /// </summary>
    public void SpawnBankCarsForTutorial()
    {
        for (int i = 0; i < GameParams.ROAD_LANE_NUM; i++)
        {
            SpawnBankCarForTutorial(i);
        }
    }

    public void SpawnBankCarForTutorial(int laneNum)
    {
        float speedY;

        if (PortingHelper.SCHEME_HD)
        {
            speedY = 200f;
        }
        else
        {
            speedY = 200f * PortingHelper.ML_HD_RATIO;
        }

        Vector3 carPos = new Vector3(-GScreen.width, 0, SpawnParams.Z_GAME_ACTION);
        GameObject car = null;

        car = SpawnItem(bank1Prefab, carPos);
        CarController controller = car.GetComponent<CarController>();
        controller.Oposite = false;
        controller.LaneNum = laneNum;
        controller.CarTypeValue = CarType.BANK_CAR;
        controller.SetInitPositionForTutorial(speedY);
        controller.TutorialType = 2;

        AddCarToSpawnedList(laneNum, car, speedY);
    }

    /// <summary>
    /// The particle appears within a quarter of the hero width of the hero's x, two thirds of the
    /// hero height below it, one unit behind game-action depth. It is not tracked in spawnedItems.
    /// </summary>
    public void SpawnBoostParticle()
    {
        GameObject boostParticle = Instantiate(boostParticlePrefab) as GameObject;
        boostParticle.transform.parent = staticCameraTransform;

        boostParticle.transform.localPosition = new Vector3(GameState.HERO_X_POS + UnityEngine.Random.Range(-GameState.HERO_SPRITE_WIDTH / 4f, GameState.HERO_SPRITE_WIDTH / 4f),
                                                        GameState.HERO_Y_POS - (GameState.HERO_SPRITE_HEIGHT * 2f / 3f),
                                                        SpawnParams.Z_GAME_ACTION + 1f);
    }
}
