/*
 * Shows one trophy popup and pays out its reward. SetupTrophyInfo must be called before the
 * slide-in finishes, because it picks the cup that TrophyOnScreenTimer reveals. Start slides the
 * panel in from the right. The iTween callbacks then chain through TrophyOnScreen and CupShown to
 * the coin animation, which credits the reward, destroys the popup and tells the game controller
 * it is done.
 */
using System.Collections;
using UnityEngine;

public class TrophyAchievedController : MonoBehaviour {
	
	private GameObject bronze;
	private GameObject silver;
	private GameObject gold;
	
	private GameObject cup;

    private tk2dTextMesh title;
	private tk2dTextMesh desc;
	private tk2dTextMesh reward;
	private FanfareEffect fanfareEffect;

	private GameController gameController;

	private TrophyInfo trophyInfo;

	public GameObject coinPrefab;
	
	void Awake () {	
		bronze = GameUtils.FindChild (gameObject, "bronze");
		silver = GameUtils.FindChild (gameObject, "silver");
		gold = GameUtils.FindChild (gameObject, "gold");
		
		title = GameUtils.FindChild (gameObject, "title").GetComponent<tk2dTextMesh> ();
    	desc = GameUtils.FindChild (gameObject, "desc").GetComponent<tk2dTextMesh> ();
    	reward = GameUtils.FindChild (gameObject, "trophy_reward").GetComponent<tk2dTextMesh> ();

		fanfareEffect = GetComponent <FanfareEffect>();

		gameController = GameObject.Find (GameParams.GAME_CONTROLLER_NAME).GetComponent <GameController>();
	}

	/// <summary>
	/// The trophy level must be 1, 2 or 3. Any other value leaves cup unset for the reveal.
	/// </summary>
	public void SetupTrophyInfo (int id) {
		bronze.SetActive (false);
		silver.SetActive (false);
		gold.SetActive (false);
	
		trophyInfo = Trophy.GetTrophyInfoById (id);

		title.text = "" + trophyInfo.title;
		title.Commit ();
		
		desc.text = "" + trophyInfo.desc;
		desc.Commit ();

		reward.text = "" + trophyInfo.reward;
		reward.Commit ();

		if (trophyInfo.trophyLevel == 1) {
			cup = bronze;
		} else if (trophyInfo.trophyLevel == 2) {
			cup = silver;
		} else if (trophyInfo.trophyLevel == 3) {
			cup = gold;
		}
	}

	// Use this for initialization
	void Start () {
		// Starts 1.5 screen widths to the right, for example x 960 on a 640-wide screen, so the
		// panel begins off-screen.
		transform.localPosition = new Vector3 (GScreen.width * 3f / 2f, 0, SpawnParams.Z_INGAME_MENU);
		
		// ignoretimescale keeps the slide moving even while time scale is zero.
		iTween.MoveTo( gameObject,
                          iTween.Hash("x",0,
                                      "time", 0.7f,
                                      "easetype", iTween.EaseType.easeOutCirc,
                                      "islocal", true,
                                      "oncomplete", "TrophyOnScreen",
				"ignoretimescale",true, 
				"space",Space.Self));
	}

	public void TrophyOnScreen () {
		StartCoroutine (TrophyOnScreenTimer ());
		MusicManager.GetInstance().PlaySound("trophy_unlocked");
	}

	private IEnumerator TrophyOnScreenTimer () {
		yield return new WaitForSeconds (.4f);
		cup.SetActive (true);
		
		// The cup starts at ten times its size and shrinks to normal over 0.5 s. Its callback goes
		// to this object, not to the cup.
		cup.transform.localScale = new Vector3 (10f, 10f, 10f);
		iTween.ScaleTo (cup, iTween.Hash ( "x", 1, 
							"y", 1, 
							"z", 1,
			                  "time", 0.5f,
			                  "easetype",iTween.EaseType.linear,
			                  "islocal",true,
			                  "oncomplete","CupShown",
			                  "oncompletetarget",gameObject,			                  
			                  "space",Space.Self));
	}

	
	public void CupShown () {
		fanfareEffect.Fanfare (cup.transform.localPosition.x, cup.transform.localPosition.y, gameController.GetAnchorMiddleCenter ());
		StartCoroutine ( AnimateCoinsFlowToCounter() );
	}

	private IEnumerator AnimateCoinsFlowToCounter() {
		Vector3 startPos = GameUtils.FindChild (gameObject, "trophy_reward").transform.localPosition;
		// Offset two units along z from the menu plane.
		startPos = new Vector3 (startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2);

		MusicManager.GetInstance().PlaySound("coins_scattering");
		GameObject coinCounter = GameObject.Find ("gp_coin_meter");
		Vector2 destPoint = PortingHelper.GetFlyingCoinsPointUpperLeft (coinCounter);

		// Five coins are launched 0.1 s apart, and each flies for 0.5 s. The last one leaves at
		// 0.4 s and lands at about 0.9 s.
		for (int i = 0; i < 5; ++i) {
			GameObject coin = Instantiate(coinPrefab) as GameObject; 
			coin.transform.parent = gameController.GetAnchorMiddleCenter ();
			coin.transform.localPosition = startPos;

			iTween.MoveTo( coin, 
				iTween.Hash(
			        "x", destPoint.x,       
			        "y", destPoint.y,
			        "islocal", true,
			        "time", 0.5f,
			        "oncomplete", "FanfareCoinDone",
			        "oncompletetarget", coin, 
			        "space",Space.Self)
		    );

			yield return new WaitForSeconds (.1f);
		}
	
		// 0.5 s of loop waits plus 0.4 s puts the credit at 0.9 s, as the last coin arrives.
		yield return new WaitForSeconds (.4f);
		gameController.CoinCollected (trophyInfo.reward);
		
		yield return new WaitForSeconds (.6f);
		// Destroy takes effect at the end of the frame, so TrophyShown below still runs.
		Destroy (gameObject);
		
		gameController.TrophyShown ();
	}
}
