/*
 * Slides a sprite half its width to the right or left over moveTime, restarting from the start
 * position on each loop.
 */
using UnityEngine;


public class Mover : MonoBehaviour
{
	
	float spriteWidth;
	public bool toRight = true;
	public float moveTime = 1;

	// Use this for initialization
	void Start ()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		spriteWidth = sprite.GetBounds().size.x;
		Move();
	}


	public void Move()
	{
		// The target is computed once from the current position, so every loop replays the same
		// span with a circular ease-out.
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", transform.localPosition.x + (toRight ? spriteWidth/2 : -spriteWidth/2),
			"time", moveTime,
			"islocal", true,
			"looptype", iTween.LoopType.loop,
			"easetype", iTween.EaseType.easeOutCirc,
			"ignoretimescale", true,
			"space", Space.World
			));
	}
}
