/*
 * Builds the main menu scene. One screen object carries the menu, and the garage and trophy list
 * are children offset by one scene width to either side. Navigation buttons send their messages to
 * the main camera's menu controller. Garage buttons target the garage's shop controller. The
 * Facebook, sound and music buttons target themselves and carry their own controllers. The menu
 * controller's loading, endless-locked, get-coins and exit popups are made as prefabs at the end.
 */
using UnityEngine;

public static partial class Scenes {

	// The menu camera pans between the trophies (left), the main menu (0) and the garage (right).
	static void MainMenu() {
		// The scene size follows the native resolution set by MainCamera: 800 by 1280 in HD, 480
		// by 854 in ML.
		float width = HD ? 800 : 480, height = HD ? 1280 : 854;
		GameObject camera = MainCamera();
		MainMenuController menu = camera.AddComponent<MainMenuController>();
		Obj("main_anchor_middle_center", camera);
		Sprite("main_bg", camera, width, height);
		Text("trash_currency_value", Obj("currency_meter", camera));
		Obj(GameParams.TAPJOY_MANAGER_NAME).AddComponent<TapjoyManager>().gameLocation = "menu";

		GameObject screens = Obj(GameParams.MENU_CAMERA_NAME);
		Sprite("fader", screens, width, height).AddComponent<FaderController>();
		// The race button sends Race to the camera's menu controller and also pulses through a
		// button effect.
		Button(GameParams.MENU_RACE_BUTTON_NAME, screens, camera, "Race").AddComponent<ButtonEffectController>();
		// The padlock is a child of the endless button, not of the screen.
		Obj("endless_padlock", Button("endless_button", screens, camera, "EndlessRace"));
		Counter<TrophyCounterController>(Obj("trophy_counter", Button("trophies_button", screens, camera, "GoToTrophies")), "trophy_counter_num");
		Button("garage_button", screens, camera, "GoToCars");
		Button("free_coins_button", screens, camera, "GoToFreeCoins");
		Button("more_games_button", screens, camera, "GoToMoreGames");
		// A null target aims the button at itself, where FacebookController takes LikeUs.
		Button("facebook_button", screens, null, "LikeUs").AddComponent<FacebookController>();
		Button("exit_button", screens, camera, "ExitGame");
		AudioToggle("sound", screens, "SetSound");
		AudioToggle("music", screens, "SetMusic");

		// The garage sits one scene width to the right of the menu, for example x = 480 in ML.
		GameObject garage = Obj("garage", screens, width);
		GameObject shop = Obj("shop", garage);
		shop.AddComponent<CarsGarageController>();
		GameObject cars = Obj(GameParams.CAR_GROUP_OBJECT_NAME, garage);
		for(int i = 1; i <= 5; i++) Sprite("shop_hero_" + i, cars);
		Button("arrow_left", garage, shop, "Left");
		Button("arrow_right", garage, shop, "Right");
		Obj("tick", Obj("selection_frame", garage));
		// The function button sends Execute to the shop and shows one of its three label children.
		GameObject function = Button("function_button", garage, shop, "Execute");
		function.AddComponent<FunctionButtonController>();
		foreach(string label in new[] { "btn_select_label", "btn_race_label", "btn_buy_label" }) Obj(label, function);
		// The speed and armor gauges each get seven point children named prefix_1 to prefix_7.
		Points(Obj("car_speed", garage), "speed_").AddComponent<CarSpeedController>();
		Points(Obj("car_armor", garage), "armor_").AddComponent<CarArmorController>();
		Text("car_name", garage);
		Text("car_prize", garage);
		foreach(string name in new[] { "car_prize_label", "car_locked", "car_available", "discount_badge" }) Obj(name, garage);
		Counter<CarsCounterController>(Obj("cars_counter", garage), "cars_counter_num");
		Button("garage_back_button", garage, camera, "GoToMenu");

		// The trophies sit one scene width to the left of the menu.
		GameObject trophies = Obj("trophies", screens, -width);
		GameObject list = Obj("trophy_list", trophies);
		list.AddComponent<TrophyListController>();
		Obj("arrow_up", list);
		Text("endless_race_best_distance", Obj("endless_race_trophy", list));
		// Trophy IDs run from 1 to Trophy.TROPHY_NUM, spaced 100 apart downward, with the endless
		// trophy at the list's origin.
		for(int id = 1; id <= Trophy.TROPHY_NUM; id++) {
			GameObject trophy = Obj("trophy_" + id, list, 0, -100 * id);
			trophy.AddComponent<TrophyController>().trophyId = id;
			foreach(string name in new[] { "bronze", "silver", "gold", "trophy_tick" }) Obj(name, trophy);
			foreach(string name in new[] { "title", "desc", "trophy_reward" }) Text(name, trophy);
		}
		Button("trophies_back_button", trophies, camera, "GoToMenu");

		menu.loadingTextPrefab = LoadingTextPrefab();
		GameObject locked = Obj("endless_locked");
		locked.AddComponent<EndlessLockedController>();
		Text("text", locked);
		menu.endlessLockedPrefab = Prefab(locked);
		GameObject getCoins = Obj("get_coins");
		getCoins.AddComponent<GetCoinsController>();
		Text("like_value", Button("like_button", getCoins, getCoins, "CoinsForLike"));
		Button("offer_wall_button", getCoins, getCoins, "CoinsForFree");
		Button("close_button", getCoins, getCoins, "Exit");
		menu.getCoinsPrefab = Prefab(getCoins);
		GameObject exit = Obj("exit_popup");
		exit.AddComponent<ExitController>();
		Button("yes_button", exit, exit, "Yes");
		Button("no_button", exit, exit, "No");
		// This button targets itself, so GoToMoreGames reaches its own MoreGamesController rather
		// than the exit controller.
		Button("more_games_button", exit, null, "GoToMoreGames").AddComponent<MoreGamesController>();
		menu.exitPopupPrefab = Prefab(exit);
	}

	/// <summary>A counter badge: its controller and the text child with the number.</summary>
	static void Counter<T>(GameObject o, string number) where T : Component, new() {
		o.AddComponent<T>();
		Text(number, o);
	}

	static GameObject Points(GameObject o, string prefix) {
		// Children are numbered 1 to 7: "speed_" gives speed_1 to speed_7.
		for(int i = 1; i <= 7; i++) Obj(prefix + i, o);
		return o;
	}

	static void AudioToggle(string kind, GameObject parent, string message) {
		// A null target makes the toggle message go to the button's own AudioController.
		GameObject button = Button(kind + "_button", parent, null, message);
		button.AddComponent<AudioController>();
		// Each toggle has an on and an off icon child, named after its kind.
		Sprite(kind + "_icon_on", button);
		Sprite(kind + "_icon_off", button);
	}
}
