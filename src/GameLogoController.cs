/*
 * Slides a tk2d logo in from 1.5 sprite widths to the left of its scene position, after a 0.5 s
 * delay, with an overshooting ease. Awake moves it out, and Start tweens it back.
 */
using UnityEngine;

public class GameLogoController : MonoBehaviour {
    private Vector3 initLocalPos;
    private float spriteWidth;

    void Awake() {
        initLocalPos = this.transform.localPosition;
        spriteWidth = this.GetComponent<tk2dSprite>().GetBounds().size.x;
        this.transform.localPosition = new Vector3(initLocalPos.x - spriteWidth* 3 / 2, initLocalPos.y, initLocalPos.z);
    }

    // Use this for initialization
    void Start() {
        iTween.MoveTo(gameObject, iTween.Hash("x", initLocalPos.x, "delay", 0.5f, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "space", Space.World));
    }
}
