/*
 * Removes the magnet pickup on contact with the hero; it holds static magnet durations but does
 * not read them itself.
 */
using UnityEngine;

public class MagnetController : AbstractStaticItemController {
    public static float MAGNET_ACTIVE_TIME = 6f;
    public static float MAGNET_POWERUP_ACTIVE_TIME = 10f;
    public static float MAGNET_TIME;

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "hero") {
            DestoryItem();
        }
    }

}
