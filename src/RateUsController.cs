/*
 * Slides in a rate prompt from the right. Rate opens the link named gamescore and records the
 * rating and an analytics event, while Later only closes. Both report LikeRateUsDone before
 * destroying the panel.
 */
using UnityEngine;

public class RateUsController : MonoBehaviour {
	
	GameController gameController;	
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
	}
	
	void Start() {
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.World));
	}
	
	public void Rate()
	{
		Adunion4Unity.Instance.linkTo("gamescore");
		PersistManager.GiveRate();
		
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_GAMPLAY_RATE_TAPPED);
		
		gameController.LikeRateUsDone();
		Destroy(gameObject);
	}
	
	public void Later()
	{
		gameController.LikeRateUsDone();
		Destroy(gameObject);
	}
}
