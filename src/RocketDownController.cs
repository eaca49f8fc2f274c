/*
 * Animates a rocket falling onto an enemy car. Setting EnemyTransform also turns on tracking, so
 * Update pulls the rocket toward the target. Start waits 0.5 s, places the rocket above the target
 * at scale 10 and shrinks it to 1 over 0.5 s. On completion it kills and explodes the car,
 * destroys itself and notifies the game controller. If the target is gone at any step, the rocket
 * only destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketDownController : MonoBehaviour
{
    private Transform _enemyTransform;
    public Transform EnemyTransform { get { return _enemyTransform; } set { _enemyTransform = value; track = true; } }

    private bool track;

	void Awake()
	{
	    
	}

    void Start()
    {
        StartCoroutine(FlyDownTimer());
    }

    private IEnumerator FlyDownTimer()
    {
        yield return new WaitForSeconds(0.5f);

        if (_enemyTransform == null)
        {
            RocketMissed();
            yield break;
        }
        
        // Only the target's x is used. The rocket starts at half the screen height.
        transform.localPosition = new Vector3(_enemyTransform.position.x, GScreen.height / 2f, SpawnParams.Z_ROCKET_VALUE);
        transform.localScale = new Vector3(10f, 10f, 10f);

        FlyDown();
    }

    private void FlyDown()
    {
        if (_enemyTransform != null)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "islocal", true, "oncomplete", "FlyDownDone", "space", Space.World));
        }
        else
        {
            RocketMissed();
        }
    }

    

    private void FlyDownDone()
    {
        if (_enemyTransform != null)
        {
            CarController cc = _enemyTransform.gameObject.GetComponent<CarController>();
            // The target's collider is removed before the kill, so the dying car triggers no more
            // contacts.
            Destroy(_enemyTransform.gameObject.GetComponent<BoxCollider>());
            cc.MafiaCarKilled();
            cc.Explode();
            Destroy(gameObject);

            GameController gc = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
            // In tutorial 1 a hit advances the tutorial instead of counting a mafia kill.
            if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 1)
            {
                gc.ShowStartLevelMenuAfterTutorial(GameState.TUTORIAL_NUM);
            }
            else
            {
                Debug.Log("[FlyDownDone] GameState.MAFIA_CAR_KILLED -> " + GameState.MAFIA_CAR_KILLED);
                gc.MafiaCarKilled();
            }
        }
        else
        {
            RocketMissed();
        }
    }

    private void RocketMissed()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (track)
        {
            if (_enemyTransform != null)
            {
                float distance = transform.position.y - _enemyTransform.position.y;
                // The speed is proportional to the vertical gap, so it eases in. For example, a
                // gap of 100 gives 1000 units/s. If the target is above the rocket, the gap is
                // negative and the rocket moves up.
                transform.Translate(Vector3.down * Time.deltaTime * distance * 10f, Space.World);
            }
            else
            {
                track = false;
            }
        }
    }
}
