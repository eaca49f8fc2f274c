/*
 * Invokes the heroBusted callback when the hero enters this trigger, unless the hero is immortal
 * or no callback is assigned.
 */
using UnityEngine;

public class RadarFieldController : MonoBehaviour {
    public delegate void HeroBusted();
    public HeroBusted heroBusted;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "hero") {
            if (!GameState.HERO_IMMORTAL && heroBusted != null) {
                heroBusted();
            }
        }
    }
}
