/*
 * Reports a crash to the hero controller when the hero's collider touches a car, unless it is a
 * bank car or the hero is immortal.
 */
using UnityEngine;

public class HeroColliderController : MonoBehaviour {

    private HeroController heroController;

    void Start() {
        heroController = GameObject.FindGameObjectWithTag(GameParams.HERO_TAG_NAME).GetComponent<HeroController>();
    }

    void Update() {
    }

    private void OnTriggerEnter(Collider other) {
        var objectTag = other.gameObject.tag;
        
        if (objectTag == "car") {
            // Any object tagged car must carry a CarController, or GetComponent returns null here.
            CarType carType = other.gameObject.GetComponent<CarController>().CarTypeValue;
            if(carType != CarType.BANK_CAR && !GameState.HERO_IMMORTAL) {
                Debug.Log("[HeroColliderController] COLLIDES WITH ->" + other.gameObject.tag + "<-");
                heroController.CrashOccured();
            }
        }
    }

}
