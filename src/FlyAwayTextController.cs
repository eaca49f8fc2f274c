/*
 * Shows a "+value" label next to either a coin or a diamond sprite, then moves it up and fades it
 * out before destroying it. Value, Delay and IsCoin must be set before Start runs, because Start
 * reads them once to build the label, destroy the unused icon and choose the sprite to fade.
 */
using UnityEngine;

using System.Collections;

using Holoville.HOTween;

public class FlyAwayTextController : MonoBehaviour
{

	private GameObject coin;
	private GameObject diamond;

	float spriteHeight;
	protected Color transparentColor = new Color(1,1,1,0);
	public float flyAwayTime = 1;

	public int Value
	{
		set
		{
			_value = value;
		}
		get
		{
			return _value;
		}
	}
	private int _value = 10;

	public float Delay
	{
		set
		{
			_delay = value;
		}
		get
		{
			return _delay;
		}
	}
	private float _delay = 1;

	public bool IsCoin
	{
		set
		{
			_isCoin = value;
		}
		get
		{
			return _isCoin;
		}
	}
	private bool _isCoin = true;

	private tk2dSprite sprite;
	private tk2dTextMesh valueText;

	void Awake()
	{
		// The object needs children named value_text, coin and diamond; FindChild returns null
		// when no child matches. The lookups happen in Awake so they are done before Start uses
		// them.
		valueText = GameUtils.FindChild(gameObject,"value_text").GetComponent<tk2dTextMesh>();
		coin = GameUtils.FindChild(gameObject,"coin");
		diamond = GameUtils.FindChild(gameObject,"diamond");
	}

	// Use this for initialization
	void Start ()
	{
		// With the default value of 10, the label reads "+10".
		valueText.text = "+" + _value;
		valueText.Commit();

		if(_isCoin){
			GameObject.Destroy(diamond);
			sprite = coin.GetComponent<tk2dSprite>();
			spriteHeight = sprite.GetBounds().size.y;
		}else{
			GameObject.Destroy(coin);
			sprite = diamond.GetComponent<tk2dSprite>();
			spriteHeight = sprite.GetBounds().size.y;
		}


		if(_delay > 0){
			StartCoroutine(FlyAwayTimer());
		}else{
			FlyAway();
		}
	}

	IEnumerator FlyAwayTimer()
	{
		// Both renderers stay hidden during the wait, so nothing is visible until the flight
		// begins.
		valueText.renderer.enabled = false;
		sprite.renderer.enabled = false;
		yield return new WaitForSeconds(_delay);
		valueText.renderer.enabled = true;
		sprite.renderer.enabled = true;
		FlyAway();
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
		// The fade runs twice as long as the move, so with flyAwayTime 1 the object is destroyed
		// at one second while it is still about half opaque.
		HOTween.To(sprite, flyAwayTime*2, parms);
		HOTween.To(valueText, flyAwayTime*2, parms);
	}

	public void FlyAwayDone()
	{
		GameObject.Destroy(this.gameObject);
	}
}
