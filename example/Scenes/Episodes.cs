/*
 * Builds the episode map scene. A main camera carries the map controller, the currency meter and
 * the navigation buttons. A child episode camera holds thirty level icons: the first ten sit
 * directly on the episode camera, and the next two tens sit on their own page objects. Each icon
 * gets a level number from 1 to 30, its three button states, and number and star texts. The map's
 * loading text and unlock popup are attached last as prefabs.
 */
using UnityEngine;

public static partial class Scenes {

	/// <summary>The episode map: three pages of ten level icons under the sliding episode camera.</summary>
	static void Episodes() {
		GameObject camera = MainCamera();
		EpisodeController map = camera.AddComponent<EpisodeController>();
		Obj("main_bg", camera);
		Sprite("fader", camera, GScreen.width, GScreen.height).AddComponent<FaderController>();
		Obj("main_anchor_middle_center", camera);
		Text("trash_currency_value", Obj("currency_meter", camera, 200, 480));
		Button("arrow_left", camera, camera, "Left").transform.localPosition = new Vector3(-250, 0, 0);
		Button("arrow_right", camera, camera, "Right").transform.localPosition = new Vector3(250, 0, 0);
		Button("back_button", camera, camera, "Back").transform.localPosition = new Vector3(-220, -460, 0);
		Button("rate_button", camera, camera, "RateUs").transform.localPosition = new Vector3(220, -460, 0);

		GameObject episodeCamera = Obj(GameParams.EPISODE_EP_CAM_NAME, camera);
		episodeCamera.AddComponent<EpisodeCameraController>();
		Button("race_button", episodeCamera, camera, "RequestStartRace", 160, 80).AddComponent<ButtonEffectController>().onlyPulse = true;
		string[] episodes = { "mountain", "city", "beach" };
		for(int e = 0; e < 3; e++) {
			// Mountain levels sit on the camera itself: its page offset is 0.
			GameObject page = e == 0 ? episodeCamera : Obj((e + 1) + "_" + episodes[e], episodeCamera);
			// Only the city and beach pages get a logo, named after the page, for example
			// "2_city_logo".
			if(e > 0) Obj(page.name + "_logo", episodeCamera);
			// Level numbers run on across pages. The beach page's fifth icon is 2 * 10 + 5 = 25.
			for(int n = 1; n <= 10; n++) LevelIcon(page, episodes[e] + "_level_" + n, e * 10 + n);
		}

		map.loadingTextPrefab = LoadingTextPrefab();
		map.episodeUnlockedPrefab = Prefab(Text("episode_unlocked_popup", null, "NEW EPISODE UNLOCKED"));
		map.episodeUnlockedPrefab.AddComponent<EpisodeUnlockedController>();
	}

	static void LevelIcon(GameObject page, string name, int num) {
		// Icons zigzag by parity and climb by 90 per level within a page. Level 1 sits at (-120,
		// -400), level 10 at (120, 410), and level 11 starts again at (-120, -400) on its own
		// page.
		GameObject level = Obj(name, page, num % 2 == 0 ? 120 : -120, (num - 1) % 10 * 90 - 400);
		level.AddComponent<LevelController>().rawLevelNum = num;
		// With no target and no message, the locked state's button is aimed at itself and has an
		// empty message name.
		Button("locked", level, null, null, 120, 120);
		Button("unlocked", level, level, "Select", 120, 120);
		Button("selected", level, level, "StartRace", 120, 120);
		Text("num", Obj("level_num", level));
		GameObject stars = Obj("stars", level);
		for(int s = 1; s <= 3; s++) Text("star" + s + "_value", stars, "*");
	}
}
