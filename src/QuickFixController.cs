/*
 * Removes the quick-fix pickup when an object tagged hero touches it.
 */
using UnityEngine;

public class QuickFixController : AbstractStaticItemController {

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "hero") {
            DestoryItem();
        }
    }

}
