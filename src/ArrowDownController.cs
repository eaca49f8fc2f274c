/*
 * Moves this sprite upward by four of its own heights, linearly, over two seconds. The movement
 * repeats forever and is not affected by the game's time scale.
 */
using UnityEngine;

public class ArrowDownController : MonoBehaviour {
	
	private float spriteHeight;
	
	private float moveTime = 2.0f;
	
	// Use this for initialization
	private void Start () {
		spriteHeight = GetComponent<tk2dSprite>().GetBounds().size.y;
		
		Move();
	}
	
	/// <summary>
	/// Example: with a sprite height of 20, each loop runs from the current local y to y + 80, then
	/// jumps back and starts again.
	/// </summary>
	public void Move() {
		iTween.MoveTo(gameObject, 
			iTween.Hash( "y", transform.localPosition.y + spriteHeight * 4, 
				"time", moveTime,
				"islocal", true,
				"looptype", iTween.LoopType.loop,
				"easetype", iTween.EaseType.linear, 
				"ignoretimescale", true,
				"space", Space.Self
			)
		);
	}
}
