/*
 * Builds the race scene. A camera holds the HUD anchors, meters, armor, pause, rocket and start
 * counter. A manager object carries the game, spawn, road, store, trophy and touch controllers.
 * Every prefab the game controller instantiates later is attached to it. Sizes are written at HD
 * scale and multiplied by gpK, which Gameplay sets before any helper reads it. The order matters:
 * the level-completed prefab must be assigned before LosingPrefabs reads its controller, and the
 * shared fanfare star and flying coin are made once and handed to every screen that uses them.
 */
using UnityEngine;

public static partial class Scenes {

	static float gpK; // HD sizes, scaled down for the ML scheme

	static void Gameplay() {
		// gpK has to be set here before the Gp helpers run, because they read it directly. In ML
		// an HD size of 90 becomes 56.7.
		gpK = HD ? 1f : 0.63f;
		float w = GScreen.width, h = GScreen.height, k = gpK;
		GameObject camera = MainCamera();
		// The anchors sit at the screen's corners, right edge and middle, so HUD children can use
		// offsets from those points.
		GameObject upperLeft = Obj("anchor_upper_left", camera, 0, h), upperRight = Obj("anchor_upper_right", camera, w, h);
		GameObject middleRight = Obj("anchor_middle_right", camera, w, h / 2), center = Obj("anchor_middle_center", camera, w / 2, h / 2);
		GameObject star = Prefab(Sprite("fanfare_star", null, 16 * k, 16 * k));
		star.AddComponent<FanfareStarController>();

		// HUD
		Sprite("finish_line", camera, w, 40 * k).AddComponent<FinishLineController>();
		GpMeter<CoinMeterController>("gp_coin_meter", "coin", upperLeft, -50, star);
		GpMeter<DiamondMeterController>("gp_diamond_meter", "diamond", upperLeft, -110, star);
		GpMeter<DistanceMeterController>("gp_dist_meter", "dist", upperLeft, -170, star);
		// The distance, mafia car and bank car meters share one slot at -170.
		GpMeter<MafiaCarMeterController>("gp_mafiacar_meter", "mafiacar", upperLeft, -170, star);
		GpMeter<BankCarMeterController>("gp_bankcar_meter", "bankcar", upperLeft, -170, star);
		string[] icons = { "goggle_icon", "magnet_powerup_icon", "anti_radar_icon", "magnet_icon" }, labels = { "GOGGLES", "MAGNET", "ANTI-RADAR", "MAGNET ON" };
		// The four power-up labels sit in a row at x = 60, 170, 280 and 390 (times gpK), below the
		// meters.
		for(int i = 0; i < icons.Length; i++) GpAt(Text(icons[i], upperLeft, labels[i]), (60 + 110 * i) * k, -240 * k);
		GameObject armor = Obj("armor", upperRight, -330 * k, -120 * k);
		armor.AddComponent<ArmorController>();
		// Seven armor segments, 40 * gpK apart, each a sprite with its own value controller.
		for(int i = 1; i <= 7; i++) Sprite("armor_value", Obj("armor" + i, armor, 40 * k * i, 0), 30 * k, 30 * k).AddComponent<ArmorValueController>();
		// The pause button is built with no target and is aimed at the manager once the manager
		// exists, further down.
		GameObject pause = GpAt(Button("pause_button", upperRight, null, "PauseGame", 90 * k, 90 * k), -60 * k, -60 * k);
		// The rocket's y offset cancels the anchor's height of h / 2, so the button sits 160 * gpK
		// above the bottom edge.
		GameObject rocket = GpAt(Button("rocket_button", middleRight, null, "Fire", 120 * k, 120 * k), -80 * k, 160 * k - h / 2);
		rocket.AddComponent<RocketButtonController>();
		Obj("rocket_recharge", rocket).AddComponent<tk2dClippedSprite>().size = new Vector2(120 * k, 120 * k);
		Sprite("fader", center, w, h).AddComponent<FaderController>();
		GameObject counter = GpAt(Obj("race_counter", center), 0, 100 * k);
		Text("count_value", counter, "3");
		counter.AddComponent<StartCounterController>();

		Obj(GameParams.ROUTE_CAMERA_NAME).AddComponent<RouteCameraController>();

		GameObject manager = Obj(GameParams.GAME_CONTROLLER_NAME);
		// Re-aims the pause button built above, so "PauseGame" reaches the manager's controllers.
		pause.GetComponent<tk2dButton>().targetObject = manager;
		GameController game = manager.AddComponent<GameController>();
		// GpSpawns fills the spawn controller's prefab fields directly. It needs gpK already set.
		GpSpawns(manager.AddComponent<SpawnController>());
		RoadComposer road = manager.AddComponent<RoadComposer>();
		road.mountainRoadPrefab = GpRoad("mountain_road");
		road.cityRoadPrefab = GpRoad("city_road");
		road.beachRoadPrefab = GpRoad("beach_road");
		manager.AddComponent<StoreItemController>();
		manager.AddComponent<GameTrophyController>();
		manager.AddComponent<TouchController>();
		Obj(GameParams.TAPJOY_MANAGER_NAME).AddComponent<TapjoyManager>().gameLocation = "gameplay";

		GameObject flyingCoin = Prefab(Sprite("flying_coin", null, 30 * k, 30 * k));
		flyingCoin.AddComponent<FanfareCoinController>();
		game.startLevelMenuPrefab = GpStartLevelMenu();
		game.beforeStartStorePrefab = GpBeforeStartShop();
		game.levelCompletedPrefab = GpLevelCompleted(star, flyingCoin);
		game.trophyAchievedPrefab = GpTrophyAchieved(star, flyingCoin);
		// Built as a plain object so the reward text can be added before it becomes a prefab.
		GameObject likeUs = GpPopup<LikeUsController>("like_us", "Like", "Later");
		Text("likeus_reward_value", likeUs);
		game.likeUsPrefab = Prefab(likeUs);
		game.rateUsPrefab = Prefab(GpPopup<RateUsController>("rate_us", "Rate", "Later"));
		game.carOfferPrefab = Prefab(GpPopup<CarOfferController>("car_offer", "Show"));
		game.endlessUnlockedPrefab = Prefab(GpPopup<EndlessUnlockedController>("endless_unlocked"));
		game.loadingTextPrefab = LoadingTextPrefab();
		// Must come after the level-completed prefab is assigned above, because LosingPrefabs
		// copies its star and coin prefabs.
		LosingPrefabs(manager);
		GpExtras(game, star, flyingCoin);
	}

	static GameObject GpAt(GameObject o, float x, float y) {
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject GpMeter<T>(string name, string key, GameObject parent, float y, GameObject star) where T : Component, new() {
		// Meter layout: the value text at the meter's origin, a 200-wide clipped bar starting 100
		// to the left, and a fanfare effect using the shared star.
		GameObject meter = Obj(name, parent, 130 * gpK, y * gpK);
		Text(key + "_value", meter, "0");
		Obj(key + "_bar", meter, -100 * gpK).AddComponent<tk2dClippedSprite>().size = new Vector2(200 * gpK, 16 * gpK);
		meter.AddComponent<FanfareEffect>().fanfareStarPrefab = star;
		meter.AddComponent<T>();
		return meter;
	}

	/// <summary>A sprite with a trigger box of its size and a tag.</summary>
	static GameObject GpBody(string name, string tag, float width, float height) {
		GameObject o = Sprite(name, null, width * gpK, height * gpK);
		o.tag = tag;
		// The collider has the sprite's scaled size and a fixed depth of 10, which is not scaled.
		o.AddComponent<BoxCollider>().size = new Vector3(width * gpK, height * gpK, 10);
		return o;
	}

	static GameObject GpAnimated(GameObject o) {
		o.AddComponent<tk2dSpriteAnimator>();
		return o;
	}

	static GameObject GpRoad(string name) {
		// The road spans the screen width. Its height is 704 in HD and 422 in ML.
		GameObject road = Sprite(name, null, GScreen.width, HD ? 704 : 422);
		road.AddComponent<RoadPart>();
		return Prefab(road);
	}

	static void GpSpawns(SpawnController spawn) {
		float k = gpK;
		// The explosion and bump prefabs are made first, because every hero and car below links to
		// them.
		GameObject explosion = GpAnimated(Sprite("explosion", null, 60 * k, 60 * k));
		explosion.AddComponent<SingleExplosionController>();
		explosion = Prefab(explosion);
		GameObject bump = GpAnimated(Sprite("bump_anim", null, 50 * k, 20 * k));
		bump.AddComponent<BumpAnimController>();
		bump = Prefab(bump);
		GameObject[] heroes = new GameObject[5];
		for(int i = 0; i < 5; i++) {
			GameObject hero = GpBody("hero_" + (i + 1), "hero", 44, 90);
			hero.AddComponent<ExploderController>().explosionPrefab = explosion;
			hero.AddComponent<HeroController>().bumpAnimPrefab = bump;
			// Besides the full-size body box, each hero gets a narrower inner box, 18 by 44,
			// tagged "hero_col" with its own controller.
			GameObject inner = Obj("hero_collider", hero);
			inner.tag = "hero_col";
			inner.AddComponent<BoxCollider>().size = new Vector3(18 * k, 44 * k, 10);
			inner.AddComponent<HeroColliderController>();
			heroes[i] = Prefab(hero);
		}
		// The five heroes go into five separate fields, in order hero_1 to hero_5.
		spawn.hero1Prefab = heroes[0];
		spawn.hero2Prefab = heroes[1];
		spawn.hero3Prefab = heroes[2];
		spawn.hero4Prefab = heroes[3];
		spawn.hero5Prefab = heroes[4];
		spawn.normalCarPrefabs = new[] { GpCar("truck", 48, 130, explosion), GpCar("car_1", 44, 90, explosion), GpCar("car_2", 44, 80, explosion) };
		spawn.mafiaCarsPrefab = new GameObject[2];
		for(int i = 0; i < 2; i++) {
			// Mafia cars are kept as plain objects (prefab false) so the aim and lock text can be
			// added before they become prefabs.
			GameObject mafia = GpCar("mafia_car_" + (i + 1), 44, 90, explosion, false);
			Sprite("target_aim", mafia, 60 * k, 60 * k).AddComponent<TargetAimController>();
			Text("locked", mafia, "LOCKED");
			spawn.mafiaCarsPrefab[i] = Prefab(mafia);
		}
		spawn.bank1Prefab = GpCar("bank_car", 48, 100, explosion);
		// The police car also stays a plain object until its radar field, wave text and lights are
		// attached.
		GameObject police = GpCar("police_car", 44, 90, explosion, false);
		GameObject radar = Obj("radar_field", police);
		radar.tag = "radar_field";
		// The radar box is 160 by 240 at HD scale, much larger than the car's 44 by 90 body, and
		// carries its own "radar_field" tag.
		radar.AddComponent<BoxCollider>().size = new Vector3(160 * k, 240 * k, 10);
		radar.AddComponent<RadarFieldController>();
		Text("radar_wave", police, "RADAR");
		GameObject lights = Obj("police_lights", police);
		Sprite("blue", lights, 12 * k, 8 * k);
		Sprite("red", lights, 12 * k, 8 * k);
		lights.AddComponent<PoliceLightsController>();
		spawn.police1Prefab = Prefab(police);

		GameObject coin = GpAnimated(GpBody("coin", "coin", 30, 30));
		coin.AddComponent<CoinController>();
		// The coin prefab is stored and reused by the coin lane, so a lane spawns the same coin
		// prefab as the spawn controller.
		spawn.coinPrefab = coin = Prefab(coin);
		GameObject lane = Obj("coin_lane");
		lane.AddComponent<CoinLaneController>().coinPrefab = coin;
		spawn.coinLanePrefab = Prefab(lane);
		GameObject magnet = GpBody("magnet", "magnet", 40, 40);
		magnet.AddComponent<MagnetController>();
		spawn.magnetPrefab = Prefab(magnet);
		GameObject diamond = GpAnimated(GpBody("diamond", "diamond", 30, 30));
		diamond.AddComponent<DiamondController>();
		spawn.diamondPrefab = Prefab(diamond);
		// What a robbed or shot car scatters: already counted, so no trigger box.
		GameObject bankCoin = GpAnimated(Sprite("bank_coin", null, 30 * k, 30 * k));
		bankCoin.AddComponent<CoinController>();
		spawn.bankCoinPrefab = Prefab(bankCoin);
		GameObject bankDiamond = GpAnimated(Sprite("bank_diamond", null, 30 * k, 30 * k));
		bankDiamond.AddComponent<DiamondController>();
		spawn.bankDiamondPrefab = Prefab(bankDiamond);
		GameObject rocket = Sprite("rocket", null, 16 * k, 40 * k);
		rocket.AddComponent<RocketController>();
		spawn.rocketPrefab = Prefab(rocket);
		GameObject rocketDown = Sprite("rocket_down", null, 16 * k, 40 * k);
		rocketDown.AddComponent<RocketDownController>();
		spawn.rocketDownPrefab = Prefab(rocketDown);

		GameObject plane = Sprite("airplane", null, 200 * k, 160 * k);
		plane.AddComponent<ObstacleAirplaneController>();
		spawn.obstacleAirplanePrefab = Prefab(plane);
		spawn.obstacleCloudPrefabs = new GameObject[2];
		for(int i = 0; i < 2; i++) {
			// Each cloud is an empty root holding one cloud sprite, and the controller sits on the
			// root.
			GameObject cloud = Obj("cloud_" + (i + 1));
			Sprite("cloud", cloud, 300 * k, 200 * k);
			cloud.AddComponent<ObstacleCloudController>();
			spawn.obstacleCloudPrefabs[i] = Prefab(cloud);
		}
		spawn.mountainBridgePrefab = GpBridge("mountain_bridge");
		spawn.cityBridgePrefab = GpBridge("city_bridge");
		spawn.beachBridgePrefab = GpBridge("beach_bridge");

		GameObject flyAway = Obj("fly_away_text");
		Text("value_text", flyAway);
		Sprite("coin", flyAway, 30 * k, 30 * k);
		Sprite("diamond", flyAway, 30 * k, 30 * k);
		// The fly-away text holds a value text and both coin and diamond sprites under one
		// controller.
		flyAway.AddComponent<FlyAwayTextController>();
		spawn.flyAwayTextPrefab = Prefab(flyAway);
		GameObject missed = Sprite("missed", null, 120 * k, 40 * k);
		Text("missed_text", missed, "MISSED");
		missed.AddComponent<FlyAwayEffect>();
		spawn.missedPrefab = Prefab(missed);
	}

	static GameObject GpCar(string name, float width, float height, GameObject explosion, bool prefab = true) {
		GameObject car = GpBody(name, "car", width, height);
		car.AddComponent<ExploderController>().explosionPrefab = explosion;
		car.AddComponent<CarController>();
		// With prefab false the caller receives the live object and must call Prefab itself once
		// it has finished adding children.
		return prefab ? Prefab(car) : car;
	}

	static GameObject GpBridge(string name) {
		GameObject bridge = Obj(name);
		// The pivot sits at half the screen width, and the bridge sprite is 1.4 screen widths long
		// under it.
		GameObject pivot = Obj("pivot_point", bridge, GScreen.width / 2f);
		Sprite("bridge", pivot, 140 * gpK, GScreen.width * 1.4f);
		// Sets the bridge car's speed factor to 1.
		Sprite("bridge_car", pivot, 40 * gpK, 80 * gpK).AddComponent<BridgeCarController>().SpeedFactor = 1;
		bridge.AddComponent<BridgeController>();
		return Prefab(bridge);
	}

	static GameObject GpStartLevelMenu() {
		GameObject menu = Obj("start_level_menu");
		Text("level_title", menu, "LEVEL");
		Text("level_num_value", menu);
		GameObject info = Obj("level_info", menu);
		// One row per goal type: the child object's name, then three text parts. An empty part is
		// still created, as an empty text.
		string[,] goals = { { "distance", "DRIVE", "A DISTANCE OF", "" }, { "collect_coins", "COLLECT", "COINS", "" },
			{ "collect_diamonds", "COLLECT", "DIAMONDS", "" }, { "kill_mafia_car", "DESTROY", "", "MAFIA CARS" }, { "rob_bank_car", "ROB", "", "BANK CARS" } };
		for(int i = 0; i < goals.GetLength(0); i++) {
			GameObject goal = Obj(goals[i, 0], info);
			// Each goal gets children part_1, part_2 and part_3 holding that row's texts.
			for(int part = 1; part <= 3; part++) Text("part_" + part, goal, goals[i, part]);
		}
		GameObject reward = Obj("level_reward", menu, 0, -150 * gpK);
		Text("reward_title", reward, "REWARD");
		Text("reward_value", reward);
		Button("race_button", menu, menu, "Race", 200 * gpK, 80 * gpK);
		menu.AddComponent<StartLevelController>();
		return Prefab(menu);
	}

	static GameObject GpBeforeStartShop() {
		GameObject shop = Obj("before_start_shop");
		string[] boosters = { "goggle_booster", "magnet_booster", "anti_radar_booster" }, buys = { "BuyGogglesPowerup", "BuyMagnetPowerup", "BuyAntiRadarPowerup" };
		string[] names = { "GOGGLES", "MAGNET", "ANTI-RADAR" };
		for(int i = 0; i < 3; i++) {
			// The three boosters sit at x = -200, 0 and 200 (times gpK), and each button calls its
			// own buy message on the shop.
			GameObject booster = GpAt(Button(boosters[i], shop, shop, buys[i], 180 * gpK, 180 * gpK), (i - 1) * 200 * gpK, -70 * gpK);
			Text("item_name", booster, names[i]);
			Text("item_price_value", Obj("item_price", booster));
			Text("item_free", booster, "FREE");
			Text("item_need_coins", booster, "NEED MORE COINS");
			Text("tick", booster, "ACTIVE");
		}
		Text("trash_currency_value", Sprite("gp_currency_meter", shop, 200 * gpK, 60 * gpK));
		Button("exit_button", shop, shop, "Exit");
		shop.AddComponent<BeforeStartShopController>();
		return Prefab(shop);
	}

	/// <summary>The coin balance shown on the race's end screens (tagged, as CoinsEarned finds it).</summary>
	static GameObject GpCurrencyMeter() {
		// Each call makes a new prefab, so every end screen that uses it holds its own copy.
		GameObject meter = Sprite("currency_meter", null, 200 * gpK, 60 * gpK);
		meter.tag = "currency_meter";
		Text("trash_currency_value", meter);
		return Prefab(meter);
	}

	static GameObject GpLevelCompleted(GameObject star, GameObject flyingCoin) {
		GameObject done = Obj("level_completed");
		Text("title", done, "LEVEL COMPLETED");
		Text("level_num_value", done);
		for(int i = 1; i <= 3; i++) Text("star_" + i + "_value", done, "*");
		GameObject coins = Obj("coins", done, -150 * gpK);
		Sprite("coins_icon", coins, 40 * gpK, 40 * gpK);
		Text("coins_value", coins);
		Text("diamonds_value", Obj("diamonds", done));
		Text("reward_value", Obj("level_completed_reward", done, 150 * gpK));
		GameObject buttons = Obj("buttons", done);
		// Both buttons target the screen root, where the level-completed controller receives
		// NextLevel and GetCoins.
		Button("next_button", buttons, done, "NextLevel");
		Button("get_coins_button", buttons, done, "GetCoins");
		LevelCompletedController controller = done.AddComponent<LevelCompletedController>();
		controller.fanfareStarPrefab = star;
		controller.coinPrefab = flyingCoin;
		controller.currencyMeterPrefab = GpCurrencyMeter();
		return Prefab(done);
	}

	static GameObject GpTrophyAchieved(GameObject star, GameObject flyingCoin) {
		GameObject trophy = Obj("trophy_achieved");
		foreach(string cup in new[] { "bronze", "silver", "gold" }) Sprite(cup, trophy, 80 * gpK, 80 * gpK);
		Text("title", trophy);
		Text("desc", trophy);
		Text("trophy_reward", trophy);
		trophy.AddComponent<FanfareEffect>().fanfareStarPrefab = star;
		trophy.AddComponent<TrophyAchievedController>().coinPrefab = flyingCoin;
		return Prefab(trophy);
	}

	/// <summary>A popup whose buttons call the same-named handlers of its controller.</summary>
	static GameObject GpPopup<T>(string name, params string[] handlers) where T : Component, new() {
		GameObject popup = Obj(name);
		// Button names are the lower-cased handler plus "_button": "Like" gives like_button.
		foreach(string handler in handlers) Button(handler.ToLower() + "_button", popup, popup, handler);
		popup.AddComponent<T>();
		// Returned unconverted, so callers can add children before calling Prefab.
		return popup;
	}
}
