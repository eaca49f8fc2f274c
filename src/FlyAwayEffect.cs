/*
 * Makes a sprite rise four of its own heights while fading to transparent over flyAwayTime, then
 * destroys its object. A positive delay hides the sprite first; if the game is not in the play
 * state when the delay ends, the object is destroyed without flying.
 */
using UnityEngine;

using System.Collections;

using Holoville.HOTween;

public class FlyAwayEffect : MonoBehaviour
{
	
	float spriteHeight;
	protected Color transparentColor = new Color(1,1,1,0);
	public float flyAwayTime = 1;

	public float delay = 0;

	private tk2dSprite sprite;

	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<tk2dSprite>();
		// The height is read once here, and FlyAway moves the sprite up by four times this value.
		spriteHeight = sprite.GetBounds().size.y;
		if(delay > 0){
			sprite.renderer.enabled = false;
			StartCoroutine(FlyAwayTimer());
		}else{
			FlyAway();
		}
	}

	IEnumerator FlyAwayTimer()
	{
		yield return new WaitForSeconds(delay);
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY){
			sprite.renderer.enabled = true;
			FlyAway();
		}else{
			FlyAwayDone();
		}
	}

	void FlyAway()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", transform.localPosition.y + spriteHeight*4,
			"time", flyAwayTime,
			"islocal", true,
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", true,
			"oncomplete", "FlyAwayDone",
			"space", Space.World
			));
		FadeOut();
	}

	public void FadeOut()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("color", transparentColor);
		parms.Ease(EaseType.Linear);
		// The fade and the move share flyAwayTime, so the sprite reaches zero alpha just as
		// oncomplete destroys it.
		HOTween.To(sprite, flyAwayTime, parms);
	}

	public void FlyAwayDone()
	{
		GameObject.Destroy(this.gameObject);
	}
}
