using UnityEngine;

/// <summary>
/// Repair pickup; touching the hero only removes the item.
/// </summary>
public class QuickFixController : AbstractStaticItemController {

    private void OnTriggerEnter(Collider other) {
        var tag = other.gameObject.tag;

        if (tag == "hero") {
            DestoryItem();
        }
    }

}
