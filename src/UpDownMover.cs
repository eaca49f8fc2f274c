/*
 * Moves a sprite one full height down or up over moveTime, restarting from the original position
 * on each loop, with a circular ease-out.
 */
using UnityEngine;


public class UpDownMover : MonoBehaviour
{
	
	float spriteHeight;
	public bool toDown = true;
	public float moveTime = 1;

	// Use this for initialization
	void Start ()
	{
		spriteHeight = GetComponent<tk2dSprite>().GetBounds().size.y;
		Move();
	}


	public void Move()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", transform.localPosition.y + (toDown ? -spriteHeight : spriteHeight),
			"time", moveTime,
			"islocal", true,
			"looptype", iTween.LoopType.loop,
			"easetype", iTween.EaseType.easeOutCirc,
			"ignoretimescale", true,
			"space", Space.World
			));
	}
}
