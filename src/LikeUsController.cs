/*
 * Slides in a prompt that shows LIKEUS_COIN_AWARD. Like opens the fan page, credits that award and
 * records the like, while Later closes without a reward. Both report LikeRateUsDone to the
 * GameController and destroy the panel.
 */
using UnityEngine;

public class LikeUsController : MonoBehaviour {
	
	GameController gameController;	
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		tk2dTextMesh rewardValue = GameUtils.FindChild(gameObject, "likeus_reward_value").GetComponent<tk2dTextMesh>();
		rewardValue.text = "" + GameParams.LIKEUS_COIN_AWARD;
		rewardValue.Commit();
	}
	
	void Start() {
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.World));
	}
	
	public void Like()
	{
		Application.OpenURL(FacebookController.FAN_PAGE);
		// The award is credited as soon as the page is opened.
		PersistManager.AddGlobalTrashCurrency(GameParams.LIKEUS_COIN_AWARD);
		
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_GAMPLAY_FB_LIKE_TAPPED);
		PersistManager.GiveGameplayLike();
		
		gameController.LikeRateUsDone();
		Destroy(gameObject);
	}
	
	public void Later()
	{
		gameController.LikeRateUsDone();
		Destroy(gameObject);
	}
}
