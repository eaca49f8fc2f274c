/*
 * Slides a tk2d label in from 1.5 sprite widths to the right of its scene position over 0.5 s.
 * Awake moves it out before the first frame, and Start tweens it back.
 */
using UnityEngine;

public class ChessLabelController : MonoBehaviour {
    private Vector3 initLocalPos;
    private float spriteWidth;

    void Awake() {
        initLocalPos = this.transform.localPosition;
        spriteWidth = this.GetComponent<tk2dSprite>().GetBounds().size.x;
        this.transform.localPosition = new Vector3(initLocalPos.x + spriteWidth* 3 / 2, initLocalPos.y, initLocalPos.z);
    }

    // Use this for initialization
    void Start() {
        iTween.MoveTo(gameObject, iTween.Hash("x", initLocalPos.x,"time", 0.5f, "easetype", iTween.EaseType.easeInQuint, "islocal", true, "space", Space.World));
    }
}
