/*
 * Drives the player's car in a lane-based road game. The touch handlers queue lane changes as
 * HeroMove entries in a linked list. Update takes the head entry and slides the car sideways at
 * _speedX until it reaches that lane's anchor X, tilting it while it moves, and starts a settling
 * punch tween once the queue is empty. FixedUpdate raises the shared vertical speed in GameState
 * once per second, up to a cap taken from the selected car. Trigger contacts are dispatched by tag
 * to armor loss, pickups, boost, magnet and radar busts, and coroutines time the immortality and
 * magnet effects. Much of this state is shared through static GameState fields and the static
 * HERO_STATE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroController : AbstractItemController
{
    private HeroCarInfo carInfo_;
    public HeroCarInfo CarInfo { get { return carInfo_; } set { carInfo_ = value; } }
    
    /// <summary>
    /// Static, so it is shared by every HeroController. Awake sets it to stopped and Start sets it
    /// to racing; Update, FixedUpdate and the collision handlers do nothing unless it is
    /// HERO_RACING.
    /// </summary>
    public static HeroState HERO_STATE;
    private float currentSpeed_;
    public float CurrentSpeed { get { return currentSpeed_; } set { currentSpeed_ = value; } }

    /// <summary>
    /// Both punch tweens carry this name, so one StopByName call cancels the wobble before a new
    /// tilt is applied.
    /// </summary>
    private static string PUNCH_TWEEN_NAME = "sui_punch_rotation";

    private float _rotateSpeedZ;
    public float RotateSpeedZ { get { return _rotateSpeedZ; } set { _rotateSpeedZ = value; } }

    /// <summary>
    /// One-based lane index, clamped to 1..ROAD_LANE_NUM. It is copied into GameState.HERO_LANE_POS
    /// after every turn request.
    /// </summary>
    private int _currentLanePos;
    private float spriteWidth;
    private float spriteHeight;

    /// <summary>
    /// FIFO of pending lane changes. Update works only on the first entry and removes it once the
    /// car reaches its destX.
    /// </summary>
    private LinkedList<HeroMove> moves;
    private BoxCollider innerCollider;
    private tk2dSprite heroSprite;
    private ArmorController armorController;

    private GameObject armor;

    private ExploderController exploderController;

    public GameObject bumpAnimPrefab;
    private GameObject bumpAnim;
    private BumpAnimController bumpAnimController;

    /// <summary>
    /// Amplitude of the settle wobble, used both as the z punch angle in degrees and as the x punch
    /// offset. It shrinks as the car index grows.
    /// </summary>
    private float _punchBaseAngleX;
    private float _speedX;
    /// <summary>
    /// Upper bound for GameState.HERO_SPEED_Y in FixedUpdate. Outside LEVELS gameplay the cap is
    /// twice this value.
    /// </summary>
    private float _maxSpeedTreshold;

    /// <summary>
    /// Set by the Turn*Started calls and cleared by TouchEnded, or by Update when the game is
    /// outside its playing states. While it is set, Update keeps queuing single-lane moves toward
    /// currentSide.
    /// </summary>
    private bool touchDown;

    private HeroMove currentMove;
    /// <summary>
    /// Direction of the most recently started move: 0 is left, 1 is right. It defaults to 0.
    /// </summary>
    private int currentSide;

    /// <summary>
    /// Alpha of 150/255 marks the car as immortal during a boost.
    /// </summary>
    protected Color transparentColor = new Color(1f, 1f, 1f, 150f / 255f);
    protected Color normalColor = new Color(1f, 1f, 1f, 1f);

    private float boostDelta;
    /// <summary>
    /// Seconds accumulated in FixedUpdate. It is reset to 0 each time a speed step is applied.
    /// </summary>
    private float incSpeedDelta;
    private bool tutorialBankCarDone;

    /// <summary>
    /// Counts rockets that found no target during tutorial 1. On the third miss the tutorial hint
    /// is shown and the count starts over.
    /// </summary>
    int numOfMissedRockets = 0;

    private void Awake()
    {
        base.Awake();

        heroSprite = GetComponent<tk2dSprite>();
        spriteWidth = heroSprite.GetBounds().size.x;
        spriteHeight = heroSprite.GetBounds().size.y;
        
        // The sprite size is published here because HeroDestroyed passes these GameState values to
        // the exploder.
        GameState.HERO_SPRITE_HEIGHT = spriteHeight;
        GameState.HERO_SPRITE_WIDTH = spriteWidth;

        moves = new LinkedList<HeroMove>();
        moves.Clear();

        innerCollider = GameUtils.FindChild(gameObject, "hero_collider").GetComponent<BoxCollider>();

        exploderController = GetComponent<ExploderController>();
        // When the explosion finishes, ComplexExplosionComplete reports FAIL_DESTROY to the game
        // controller.
        exploderController.complexExplosionComplete = ComplexExplosionComplete;

        HERO_STATE = HeroState.HERO_STOPPED;
        
        _currentLanePos = GameState.HERO_LANE_POS;

        RotateSpeedZ = 100f;

        // Car indices outside 0..4 keep this default of 10.
        _punchBaseAngleX = 10f;
        if (GameParams.SELECTED_CAR == 0)
        {
            _punchBaseAngleX = 10f;
        }
        else if (GameParams.SELECTED_CAR == 1)
        {
            _punchBaseAngleX = 8f;
        }
        else if (GameParams.SELECTED_CAR == 2)
        {
            _punchBaseAngleX = 7f;
        }
        else if (GameParams.SELECTED_CAR == 3)
        {
            _punchBaseAngleX = 5f;
        }
        else if (GameParams.SELECTED_CAR == 4)
        {
            _punchBaseAngleX = 3f;
        }

        // Sideways speed in units per second, higher on the HD scheme. For example, car 2 on HD
        // moves 240 units/s, and at 60 fps that is about 4 units per frame.
        _speedX = 200f;
        if (PortingHelper.SCHEME_HD)
        {
            if (GameParams.SELECTED_CAR == 0)
            {
                _speedX = 200f;
            }
            else if (GameParams.SELECTED_CAR == 1)
            {
                _speedX = 220f;
            }
            else if (GameParams.SELECTED_CAR == 2)
            {
                _speedX = 240f;
            }
            else if (GameParams.SELECTED_CAR == 3)
            {
                _speedX = 260f;
            }
            else if (GameParams.SELECTED_CAR == 4)
            {
                _speedX = 280f;
            }
        }
        else
        {
            if (GameParams.SELECTED_CAR == 0)
            {
                _speedX = 140f;
            }
            else if (GameParams.SELECTED_CAR == 1)
            {
                _speedX = 160f;
            }
            else if (GameParams.SELECTED_CAR == 2)
            {
                _speedX = 180f;
            }
            else if (GameParams.SELECTED_CAR == 3)
            {
                _speedX = 210f;
            }
            else if (GameParams.SELECTED_CAR == 4)
            {
                _speedX = 240f;
            }
        }
        

        // SELECTED_CAR indexes HERO_CAR_INFOS directly, so it must be a valid index into that
        // array.
        _maxSpeedTreshold = CarsGarageController.HERO_CAR_INFOS[GameParams.SELECTED_CAR].MaxSpeed;

        // An object named "armor" has to exist in the scene; otherwise the GetComponent call on
        // the next line fails.
        armor = GameObject.Find("armor");
        armorController = armor.GetComponent<ArmorController>();

        if (PlayerFlowManager.CanShowArmor())
        {
            ArmorVisible(true);
        }
        else
        {
            ArmorVisible(false);
        }

        // With this test flag both colliders are removed, so OnTriggerEnter never fires for the
        // hero.
        if (GameParams.TEST_NO_HERO_COLLISION)
        {
            Destroy(innerCollider);
            Destroy(GetComponent<BoxCollider>());
        }
    }

    public void ArmorVisible(bool visibility)
    {
        armor.SetActive(visibility);
    }

    private void Start()
    {
        bumpAnim = Instantiate(bumpAnimPrefab) as GameObject;
        // Parenting the bump animation to the hero makes it follow the car across lanes.
        bumpAnim.transform.parent = gameObject.transform;
        // Sits at the bottom edge of the sprite, just in front of the hero.
        bumpAnim.transform.localPosition = new Vector3(0, -spriteHeight / 2, -1);
        bumpAnimController = bumpAnim.GetComponent<BumpAnimController>();

        // From here on Update and FixedUpdate act, because both return early unless the state is
        // racing.
        HERO_STATE = HeroState.HERO_RACING;
        GameController.SCREEN_TOUCHED = false;

        SetHeroOnLane(GameState.HERO_LANE_POS);

        // A boost that is active at spawn skips the PREPARE speed ramp: the speed jumps to the
        // starting speed and the state goes straight to PLAY.
        if (GameState.BOOST_ACTIVE)
        {
            Debug.Log("GameState.BOOST_POWERUP_DISTANCE -> " + GameState.BOOST_POWERUP_DISTANCE);
            

            GameState.HERO_SPEED_Y = GameState.STARTING_HERO_SPEED_Y;
            gameController.SetState(GameState.State.GAME_STATE_PLAY);

            heroSprite.color = transparentColor;
            GameState.HERO_IMMORTAL = true;


            GameState.HERO_SPEED_Y_BEFORE_BOOST = GameState.HERO_SPEED_Y;
            // Update ends the boost when CURRENT_DISTANCE reaches this value. For example, at
            // distance 0 with BOOST_POWERUP_DISTANCE 500, the boost ends at distance 500 and the
            // pre-boost speed is restored.
            GameState.BOOST_DEST_DISTANCE = GameState.CURRENT_DISTANCE + GameState.BOOST_POWERUP_DISTANCE;
            GameState.HERO_SPEED_Y += 1000f;
            Debug.Log("Distance before boost -> " + GameState.CURRENT_DISTANCE);
        }
    }

    /// <summary>
    /// Places the car instantly on a lane. The lane is clamped first, so 0 becomes 1 and a value
    /// above ROAD_LANE_NUM becomes the last lane. The anchor table is zero-based, hence the -1.
    /// _currentLanePos is not changed here.
    /// </summary>
    public void SetHeroOnLane(int laneNumber)
    {
        if (laneNumber < 1)
        {
            laneNumber = 1;
        }
        if (laneNumber > GameParams.ROAD_LANE_NUM)
        {
            laneNumber = GameParams.ROAD_LANE_NUM;
        }

        float x = GameParams.LANE_ANCHOR_POINTS[laneNumber - 1];
        // Y is fixed at one third of the screen height.
        float y = GScreen.height / 3f;
        float z = SpawnParams.Z_GAME_ACTION;
        transform.position = new Vector3(x, y, z);
    }
    
    public void TurnLeftStarted()
    {
        // While a touch is held, further start events are ignored; Update repeats the move
        // instead.
        if (touchDown)
        {
            return;
        }
        touchDown = true;


        int previousLanePos = _currentLanePos;

        _currentLanePos--;
        if (_currentLanePos < 1)
        {
            _currentLanePos = 1;
        }

        // Only when the car is idle and already facing left: the wobble is cancelled and the tilt
        // snaps to 5° so the new move starts fully tilted.
        if (moves.Count == 0 && currentSide == 0)
        {
            iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
            transform.eulerAngles = new Vector3(0f, 0f, 5f);
        }

        // At the left edge the clamp leaves the lane unchanged, and no move is queued.
        if (previousLanePos != _currentLanePos)
        {
            moves.AddLast(new HeroMove(0, _currentLanePos));
        }

        GameState.HERO_LANE_POS = _currentLanePos;

        if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY && GameController.SCREEN == GameController.GameScreen.GAME)
        {
            // The lane-change sound plays only when the queue holds at most one move after this
            // call, so quick repeated taps do not stack sounds.
            if (moves.Count < 2)
            {
                MusicManager.GetInstance().PlaySound("lane_change");
            }
        }
    }

    /// <summary>
    /// Same lane step as TurnLeftStarted, without the touch guard and the sound. Update calls it to
    /// repeat the move while a touch is held.
    /// </summary>
    public void InternalTurnLeft()
    {
        int previousLanePos = _currentLanePos;

        _currentLanePos--;
        if (_currentLanePos < 1)
        {
            _currentLanePos = 1;
        }

        if (moves.Count == 0 && currentSide == 0)
        {
            iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
            transform.eulerAngles = new Vector3(0f, 0f, 5f);
        }

        if (previousLanePos != _currentLanePos)
        {
            moves.AddLast(new HeroMove(0, _currentLanePos));
        }

        GameState.HERO_LANE_POS = _currentLanePos;
    }

    public void TurnRightStarted()
    {
        if (touchDown)
        {
            return;
        }
        touchDown = true;

        int previousLanePos = _currentLanePos;

        _currentLanePos++;
        if (_currentLanePos > GameParams.ROAD_LANE_NUM)
        {
            _currentLanePos = GameParams.ROAD_LANE_NUM;
        }

        if (moves.Count == 0 && currentSide == 1)
        {
            iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
            // 355° is a 5° tilt to the right, because eulerAngles.z is read in the 0..360 range.
            transform.eulerAngles = new Vector3(0f, 0f, 355f);
        }

        if (previousLanePos != _currentLanePos)
        {
            moves.AddLast(new HeroMove(1, _currentLanePos));
        }
        
        GameState.HERO_LANE_POS = _currentLanePos;

        if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY && GameController.SCREEN == GameController.GameScreen.GAME)
        {
            if (moves.Count < 2)
            {
                MusicManager.GetInstance().PlaySound("lane_change");
            }
        }
    }

    /// <summary>
    /// Right-hand counterpart of InternalTurnLeft, called from Update while a touch is held.
    /// </summary>
    public void InternalTurnRight()
    {
        int previousLanePos = _currentLanePos;

        _currentLanePos++;
        if (_currentLanePos > GameParams.ROAD_LANE_NUM)
        {
            _currentLanePos = GameParams.ROAD_LANE_NUM;
        }

        if (moves.Count == 0 && currentSide == 1)
        {
            iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
            transform.eulerAngles = new Vector3(0f, 0f, 355f);
        }

        if (previousLanePos != _currentLanePos)
        {
            moves.AddLast(new HeroMove(1, _currentLanePos));
        }

        GameState.HERO_LANE_POS = _currentLanePos;
    }

    public void TouchEnded()
    {
        touchDown = false;
        Debug.Log("TouchEnded -> touchDown -> " + touchDown);
    }

    private void Update()
    {
        // Outside these five states a held touch is dropped, so it cannot resume steering later.
        if ((GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_INFO && GameState.CURRENT_STATE != GameState.State.GAME_STATE_PREPARE 
            && GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY && GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_COMPLETE 
            && GameState.CURRENT_STATE != GameState.State.GAME_STATE_BUSTED))
        {
            touchDown = false;
            return;
        }

        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }
        
        
        if (touchDown)
        {
            // Holding a touch moves the car one lane at a time: each time the queue drains,
            // another step toward currentSide is queued. At the edge lane the clamp queues
            // nothing.
            if (moves.Count == 0)
            {
                if (currentSide == 0)
                {
                    InternalTurnLeft();
                }
                else if (currentSide == 1)
                {
                    InternalTurnRight();
                }
            }
        }
        
        if (moves.Count > 0)
        {
            if (currentMove == null)
            {
                // When a new head move is taken and its direction is opposite to the last one, the
                // wobble is cancelled and the tilt is preset for the new side.
                currentMove = moves.First.Value;
                
                if (currentSide == 1 && currentMove.side == 0)
                {
                    iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
                    transform.eulerAngles = new Vector3(0f, 0f, 5f);
                }

                if (currentSide == 0 && currentMove.side == 1)
                {
                    iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
                    transform.eulerAngles = new Vector3(0f, 0f, 355f);
                }

                currentSide = currentMove.side;
            }

            if (currentMove != null)
            {
                if (currentMove.side == 0)
                {
                    transform.Translate(Vector3.left * _speedX * Time.deltaTime);
                    RotateCar(currentMove.side);
                    // The last frame can overshoot destX by up to one step, so the position is
                    // snapped back. At 200 units/s and 60 fps a step is about 3.3 units.
                    if (transform.position.x <= currentMove.destX)
                    {
                        transform.position = new Vector3(currentMove.destX, transform.position.y, transform.position.z);
                        moves.RemoveFirst();
                        currentMove = null;
                    }
                }
                else if (currentMove.side == 1)
                {
                    transform.Translate(Vector3.right * _speedX * Time.deltaTime);
                    RotateCar(currentMove.side);
                    if (transform.position.x >= currentMove.destX)
                    {
                        transform.position = new Vector3(currentMove.destX, transform.position.y, transform.position.z);
                        moves.RemoveFirst();
                        currentMove = null;
                    }
                }
            }

            // This is reached with an empty queue only in the frame where the last move was
            // removed, because the outer check needs moves.Count > 0 at entry. The settle
            // coroutine therefore starts once per drained queue.
            if (moves.Count == 0)
            {
                StartCoroutine(ResetAngleAndPunch(currentSide));
            }
        }
        
        // Slow upward drift of 0.05 units per second in local space.
        transform.Translate(Vector3.up * Time.deltaTime * 0.05f);
        GameState.HERO_X_POS = transform.position.x;
        GameState.HERO_Y_POS = transform.position.y;

        if (GameState.BOOST_ACTIVE)
        {
            // The boost ends once the travelled distance reaches the target set when it began. The
            // speed goes back to its pre-boost value, and a blinking immortal period follows.
            if (GameState.CURRENT_DISTANCE >= GameState.BOOST_DEST_DISTANCE)
            {
                GameState.BOOST_ACTIVE = false;
                GameState.HERO_SPEED_Y = GameState.HERO_SPEED_Y_BEFORE_BOOST;

                StartCoroutine(StartPostBoostImmortalTimer());
            }
        }
    }

    /// <summary>
    /// Waits 0.04 s and checks the queue again, so a move queued in between cancels the settle.
    /// </summary>
    private IEnumerator ResetAngleAndPunch(int side)
    {
        yield return new WaitForSeconds(0.04f);

        if (moves.Count == 0)
        {
            if (side == 0)
            {
                // The reset angles keep z inside the range RotateCar tests. 0 is below 5, so a
                // left tilt can start. 359.9 is above 355, so a right tilt can still rotate.
                transform.eulerAngles = Vector3.zero;
            }
            else
            {
                transform.eulerAngles = new Vector3(0f, 0f, 359.9f);
            }

            // Left moves wobble with a negative amplitude and right moves with a positive one. The
            // same value drives both the z rotation and the x position punch.
            float angle = side == 0 ? -_punchBaseAngleX : _punchBaseAngleX;
            iTween.PunchRotation(gameObject, iTween.Hash("x", 0.0f, "y", 0.0f, "z", angle, "time", 2.0f, "name", PUNCH_TWEEN_NAME, "space", Space.World));
            iTween.PunchPosition(gameObject, iTween.Hash("x", angle, "y", 0.0f, "z", 0.0f, "time", 1.5f, "name", PUNCH_TWEEN_NAME, "space", Space.World));
        }
    }

    private void FixedUpdate()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // In PREPARE the speed grows by a fixed increment every physics step until it reaches the
        // starting speed, and then the game switches to PLAY.
        if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_PREPARE)
        {
            GameState.HERO_SPEED_Y += GameState.HERO_SPEED_Y_STARTING_INCREMENT;
            if (GameState.HERO_SPEED_Y >= GameState.STARTING_HERO_SPEED_Y)
            {
                gameController.SetState(GameState.State.GAME_STATE_PLAY);
            }
        }

        if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY && GameState.INCREMENT_SPEED)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this adds up real seconds
            // and applies one speed step per second.
            incSpeedDelta += Time.deltaTime;
            if (incSpeedDelta >= 1f)
            {
                incSpeedDelta = 0f;
                
                // Before FASTER_DISTANCE each step is three increments; after it, one. Both
                // display schemes use the same tripled value.
                if (GameState.CURRENT_DISTANCE < GameState.FASTER_DISTANCE)
                {
                    if (PortingHelper.SCHEME_HD)
                    {
                        GameState.HERO_SPEED_Y += GameState.HERO_SPEED_Y_INCREMENT * 3f;
                    }
                    else
                    {
                        GameState.HERO_SPEED_Y += GameState.HERO_SPEED_Y_INCREMENT * 3f;
                    }
                }
                else
                {
                    GameState.HERO_SPEED_Y += GameState.HERO_SPEED_Y_INCREMENT;
                }

                // For example, with MaxSpeed 300 the speed stops at 300 in LEVELS gameplay and at
                // 600 in other modes.
                if (GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
                {
                    if (GameState.HERO_SPEED_Y > _maxSpeedTreshold)
                    {
                        GameState.HERO_SPEED_Y = _maxSpeedTreshold;
                    }
                }
                else
                {
                    if (GameState.HERO_SPEED_Y > _maxSpeedTreshold * 2f)
                    {
                        GameState.HERO_SPEED_Y = _maxSpeedTreshold * 2f;
                    }
                }
                // Records the highest speed reached in this run.
                GameState.CURRENT_HERO_MAX_SPEED = Mathf.Max(GameState.CURRENT_HERO_MAX_SPEED, GameState.HERO_SPEED_Y);
            }
        }
    }

    /// <summary>
    /// Tilts the car while it is moving. A left move raises z toward 5° and a right move lowers it
    /// toward 355°. Each frame rotates by _rotateSpeedZ * deltaTime, about 1.7° at 100°/s and 60
    /// fps, so the limit can be passed by less than one step.
    /// </summary>
    private void RotateCar(int side)
    {
        if (side == 0)
        {
            if (transform.eulerAngles.z < 5)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * _rotateSpeedZ);
            }
        }
        else
        {
            if (transform.eulerAngles.z > 355f)
            {
                transform.Rotate(-Vector3.forward * Time.deltaTime * _rotateSpeedZ);
            }
        }
    }

    /// <summary>
    /// Cancels both wobble tweens and resets the tilt. 0° and 360° are the same orientation.
    /// </summary>
    private void StopPunchTween(bool left)
    {
        iTween.StopByName(gameObject, PUNCH_TWEEN_NAME);
        if (left)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, 0f, 360f);
        }
    }

    public void CrashOccured()
    {
        // The crash sound plays before the destroyed check, so repeated calls still play it.
        MusicManager.GetInstance().PlaySound("car_crash");
        if (HERO_STATE == HeroState.HERO_DESTROYED)
        {
            return;
        }

        // Armor is zeroed and the display updated before the destruction sequence runs.
        GameState.CURRENT_ARMOR = 0;
        armorController.UpdateArmor();
        HeroDestroyed();
    }

    private void HeroDestroyed()
    {
        // Guard against running twice: both CrashOccured and CollisionWithCar can get here.
        if (HERO_STATE == HeroState.HERO_DESTROYED)
        {
            return;
        }
        HERO_STATE = HeroState.HERO_DESTROYED;

        gameController.SetState(GameState.State.GAME_STATE_OVER);
        StopCoroutine("StartMagnetTimer");
        GameState.MAGNET_ACTIVE = false;

        exploderController.Explode(transform, GameState.HERO_SPRITE_WIDTH, GameState.HERO_SPRITE_HEIGHT);
        // Hides the car while the exploder's pieces play. The renderer is only enabled again by
        // the blink coroutines, for example after HeroRevived.
        heroSprite.renderer.enabled = false;

        Debug.Log("HeroDestroyed -> After explosion request");
    }

    /// <summary>
    /// Hitting a radar field plays the siren. Unless the game is already busted, this removes the
    /// colliders so no further triggers arrive and switches the state. After 1.5 s it reports
    /// FAIL_BUSTED.
    /// </summary>
    private void HeroBusted()
    {
        MusicManager.GetInstance().PlaySound("police_sirene");
        if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_BUSTED)
        {
            return;
        }

        RemoveColliders();
        StopCoroutine("StartMagnetTimer");
        StopCoroutine("StartPostBoostImmortalTimer");
        GameState.MAGNET_ACTIVE = false;

        gameController.SetState(GameState.State.GAME_STATE_BUSTED);

        StartCoroutine(HeroBustedTimer());
    }

    private IEnumerator HeroBustedTimer()
    {
        yield return new WaitForSeconds(1.5f);
        gameController.HeroFailed(GameState.GameResult.FAIL_BUSTED);
    }

    public void ComplexExplosionComplete()
    {
        gameController.HeroFailed(GameState.GameResult.FAIL_DESTROY);
    }

    public void RemoveColliders()
    {
        Destroy(innerCollider);
        Destroy(GetComponent<BoxCollider>());
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts count only while racing. Tags other than the six listed are ignored.
        if (HERO_STATE == HeroState.HERO_RACING)
        {
            if (other.gameObject.tag == "car")
            {
                CollisionWithCar(other.gameObject.GetComponent<CarController>().CarTypeValue);
            }
            else if (other.gameObject.tag == "coin")
            {
                CollisionWithCoin();
            }
            else if (other.gameObject.tag == "magnet")
            {
                CollisionWithMagnet();
            }
            else if (other.gameObject.tag == "diamond")
            {
                CollisionWithDiamond();
            }
            else if (other.gameObject.tag == "boost")
            {
                CollisionWithBoost();
            }
            else if (other.gameObject.tag == "radar_field")
            {
                CollisionWithRadarField();
            }
        }
    }

    private void CollisionWithCar(CarType carType)
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // Bank cars are robbed instead of damaging the car. During tutorial 2 the first hit shows
        // the start-level menu, and tutorialBankCarDone keeps later hits from showing it again.
        if (carType == CarType.BANK_CAR)
        {
            if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 2)
            {
                if (!tutorialBankCarDone)
                {
                    tutorialBankCarDone = true;
                    gameController.ShowStartLevelMenuAfterTutorial(GameState.TUTORIAL_NUM);
                }
            }
            else
            {
                gameController.BankCarRobbed();
            }
        }
        else
        {
            if (GameState.HERO_IMMORTAL)
            {
                return;
            }

            // Each hit costs one armor. For example, 3 becomes 2 with a bump. 2 becomes 1 with a
            // bump and the quick-fix prompt. 1 becomes 0 and the car is destroyed.
            GameState.CURRENT_ARMOR--;
            armorController.UpdateArmor();

            if (GameState.CURRENT_ARMOR > 0)
            {
                bumpAnimController.Play();
                MusicManager.GetInstance().PlaySound("car_side_collision");

                if (GameState.CURRENT_ARMOR == 1)
                {
                    gameController.TriggerQuickFix();
                }
            }
            else
            {
                HeroDestroyed();
            }
        }
    }

    private void CollisionWithCoin()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        gameController.CoinCollected(1);
    }

    private void CollisionWithMagnet()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // The first magnet starts the countdown and the sound loop. A magnet collected while one
        // is active resets the time to the base duration, without the power-up bonus.
        if (!GameState.MAGNET_ACTIVE)
        {
            StartCoroutine(StartMagnetTimer());
            StartCoroutine(StartMagnetSoundTimer());
            gameController.ShowMagnetIconAndBlink();
        }
        else if (MagnetController.MAGNET_TIME > 0f)
        {
            MagnetController.MAGNET_TIME = MagnetController.MAGNET_ACTIVE_TIME;
        }
    }

    /// <summary>
    /// Counts down in whole seconds and clears MAGNET_ACTIVE at the end. For example, a time of 5
    /// is decremented to 4, 3, 2, 1 with a one-second wait after each, then to 0 with no wait, so
    /// the magnet lasts 4 s. A reset of MAGNET_TIME from outside extends the loop.
    /// </summary>
    private IEnumerator StartMagnetTimer()
    {
        GameState.MAGNET_ACTIVE = true;
        MagnetController.MAGNET_TIME = MagnetController.MAGNET_ACTIVE_TIME;
        if (GameState.MAGNET_POWERUP_ACTIVE)
        {
            MagnetController.MAGNET_TIME += MagnetController.MAGNET_POWERUP_ACTIVE_TIME;
        }

        while (MagnetController.MAGNET_TIME > 0f)
        {
            MagnetController.MAGNET_TIME--;
            
            if (MagnetController.MAGNET_TIME > 0f)
            {
                yield return new WaitForSeconds(1.0f);
            }
        }
        GameState.MAGNET_ACTIVE = false;
    }

    /// <summary>
    /// Plays the magnet sound at once and then once per second for as long as the magnet is active.
    /// </summary>
    private IEnumerator StartMagnetSoundTimer()
    {
        while (GameState.MAGNET_ACTIVE)
        {
            MusicManager.GetInstance().PlaySound("magnet");
            yield return new WaitForSeconds(1.0f);
        }
    }

    private void CollisionWithDiamond()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        Debug.Log("Diamond collected.");
        gameController.DiamondCollected(1);
    }

    private void CollisionWithBoost()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // A boost is refused while one is running or while the car is immortal for any other
        // reason, such as after a revive.
        if (GameState.BOOST_ACTIVE || GameState.HERO_IMMORTAL)
        {
            return;
        }

        Debug.Log("Boost collected.");
        heroSprite.color = transparentColor;
        GameState.HERO_IMMORTAL = true;
        
        GameState.HERO_SPEED_Y_BEFORE_BOOST = GameState.HERO_SPEED_Y;
        // A collected boost always lasts 1000 distance units, while a boost active at spawn uses
        // BOOST_POWERUP_DISTANCE.
        GameState.BOOST_DEST_DISTANCE = GameState.CURRENT_DISTANCE + 1000;
        GameState.HERO_SPEED_Y += 1000f;
        GameState.BOOST_ACTIVE = true;
        Debug.Log("Distance before boost -> " + GameState.CURRENT_DISTANCE);
    }

    /// <summary>
    /// 0.5 s, then ten renderer toggles 0.3 s apart, for 3.5 s of blinking. The renderer is then
    /// forced on and immortality ends.
    /// </summary>
    private IEnumerator StartPostBoostImmortalTimer()
    {
        heroSprite.color = transparentColor;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 10; ++i)
        {
            renderer.enabled = !renderer.enabled;
            yield return new WaitForSeconds(0.3f);
        }
        renderer.enabled = true;
        heroSprite.color = normalColor;
        GameState.HERO_IMMORTAL = false;
    }

    /// <summary>
    /// The revived car is immortal with full armor and races again. The blink that follows turns
    /// the renderer back on, since HeroDestroyed disabled it, and then ends immortality.
    /// </summary>
    public void HeroRevived()
    {
        GameState.HERO_IMMORTAL = true;
        armorController.FillupArmor();
        HERO_STATE = HeroState.HERO_RACING;
        
        StartCoroutine(StartPostReviveTimer());
    }

    /// <summary>
    /// Same timing as the post-boost blink, 3.5 s in total. The toggling starts from whatever
    /// renderer state the car is in.
    /// </summary>
    private IEnumerator StartPostReviveTimer()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 10; ++i)
        {
            renderer.enabled = !renderer.enabled;
            yield return new WaitForSeconds(0.3f);
        }
        renderer.enabled = true;
        heroSprite.color = normalColor;
        GameState.HERO_IMMORTAL = false;
    }

    private void CollisionWithRadarField()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // Radar fields bust the player only when the car is not immortal.
        if (!GameState.HERO_IMMORTAL)
        {
            HeroBusted();
        }
    }

    public void LaunchRocket()
    {
        if (HERO_STATE != HeroState.HERO_RACING)
        {
            return;
        }

        // A rocket is always spawned upward, whether or not a target is found.
        spawnController.SpawnRocketUp();

        GameObject nearestCar = FindNearestMafiaCar();
        if(nearestCar != null)
        {
            nearestCar.GetComponent<CarController>().ActivateTargetAim();
        }
        else
        {
            // In tutorial 1, every third rocket without a target shows the second rocket hint.
            if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 1)
            {
                numOfMissedRockets++;
                if (numOfMissedRockets > 2)
                {
                    numOfMissedRockets = 0;
                    gameController.ShowRocketTutorial2();
                }
            }
           
            Debug.Log("ENEMY CAR IS NULL ON LANE -> " + (_currentLanePos - 1));
            // Without a target, a missed indicator is spawned.
            spawnController.SpawnMissed(1f);
        }
    }

    /*
     * Searches nearest mafia car, by first side (left or right) random 50-50,
     * if not found search on the other side, if not found return null.
     */
    private GameObject FindNearestMafiaCar()
    {
        int heroLanePos = GameState.HERO_LANE_POS;
        // Range(0, 100) yields 0..99, and 49 of those values are above 50, so the left side is
        // searched first slightly less than half the time.
        bool searchLeftFirst = UnityEngine.Random.Range(0, 100) > 50;

        GameObject searchedCar = null;
        if (searchLeftFirst)
        {
            searchedCar = SearchLeft(heroLanePos);
            if (searchedCar == null)
            {
                searchedCar = SearchRight(heroLanePos);
            }
        }
        else
        {
            searchedCar = SearchRight(heroLanePos);
            if (searchedCar == null)
            {
                searchedCar = SearchLeft(heroLanePos);
            }
        }
        
        return searchedCar;
    }

    /// <summary>
    /// Checks lane indices from heroLanePos down to 4, including the hero's own index, and returns
    /// the first car whose controller is visible. Hidden cars are skipped. If heroLanePos is 3 or
    /// less, nothing is checked and null is returned.
    /// </summary>
    private GameObject SearchLeft(int heroLanePos)
    {
        GameObject searchedCar = null;
        for (int i = heroLanePos; i > 3; --i)
        {
            searchedCar = spawnController.GetEnemyCarOnLane(i);
            if (searchedCar != null)
            {
                CarController carController = searchedCar.GetComponent<CarController>();
                if (carController.visible)
                {
                    break;
                }
                else
                {
                    searchedCar = null;
                }
            }
        }

        return searchedCar;
    }

    /// <summary>
    /// Checks lane indices from heroLanePos up to 14 and returns the first visible car, or null if
    /// there is none.
    /// </summary>
    private GameObject SearchRight(int heroLanePos)
    {
        GameObject searchedCar = null;
        for (int i = heroLanePos; i < 15; ++i)
        {
            searchedCar = spawnController.GetEnemyCarOnLane(i);
            if (searchedCar != null)
            {
                CarController carController = searchedCar.GetComponent<CarController>();
                if (carController.visible)
                {
                    break;
                }
                else
                {
                    searchedCar = null;
                }
            }
        }

        return searchedCar;
    }
}

/// <summary>
/// One queued lane change. side is 0 for left and 1 for right. destX is the lane's anchor X, looked
/// up from the one-based laneNum when the move is created.
/// </summary>
public class HeroMove
{
    public int side;
    public int laneNum;
    public float destX;

    public HeroMove(int _side, int _laneNum)
    {
        side = _side;
        laneNum = _laneNum;
        destX = GameParams.LANE_ANCHOR_POINTS[laneNum - 1];
    }
}
