/*
 * Removes the boost pickup when an object tagged hero touches it, logging the tag of every
 * collision first.
 */
using UnityEngine;

public class BoostController : AbstractStaticItemController {

    private void OnTriggerEnter(Collider other) {
        Debug.Log("[HeroController] COLLIDES WITH ->" + other.gameObject.tag + "<-");
        if (other.gameObject.tag == "hero") {
            DestoryItem();
        }
    }

}
