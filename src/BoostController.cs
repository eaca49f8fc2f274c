using UnityEngine;

/// <summary>
/// Boost pickup; touching the hero only removes the item.
/// </summary>
public class BoostController : AbstractStaticItemController {

    private void OnTriggerEnter(Collider other) {
        Debug.Log("[HeroController] COLLIDES WITH ->" + other.gameObject.tag + "<-");
        var tag = other.gameObject.tag;

        if (tag == "hero") {
            DestoryItem();
        }
    }

}
