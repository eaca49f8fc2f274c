using System;
using UnityEngine;

/// <summary>
/// Builds the scenes that the game loads by name, as the engine would load them from the project:
/// only the objects, components, fields and button messages that the scripts look up, with blank
/// placeholder art (a sprite size where the code reads bounds). HD and ML hold the same objects.
/// </summary>
public static partial class Scenes {

	public const string FIRST_SCENE = "starter";

	static bool HD;

	public static void Build(string name) {
		HD = !name.EndsWith("_ML");
		string scene = name.EndsWith("_HD") || name.EndsWith("_ML") ? name.Substring(0, name.Length - 3) : name;
		switch(scene) {
		case FIRST_SCENE: Starter(); break;
		case "splash": Splash(); break;
		case "main_menu": MainMenu(); break;
		case "episodes": Episodes(); break;
		case "gameplay": Gameplay(); break;
		default: throw new ArgumentException("unknown scene " + name);
		}
	}

	// Building blocks

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject o = new GameObject(name);
		if(parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static GameObject Sprite(string name, GameObject parent = null, float width = 100, float height = 100) {
		GameObject o = Obj(name, parent);
		o.AddComponent<tk2dSprite>().size = new Vector2(width, height);
		return o;
	}

	static GameObject Text(string name, GameObject parent = null, string text = "") {
		GameObject o = Obj(name, parent);
		tk2dTextMesh mesh = o.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		mesh.Commit();
		return o;
	}

	/// <summary>A button that calls `message` on `target` (on the button itself when null).</summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string message, float width = 100, float height = 60) {
		GameObject o = Sprite(name, parent, width, height);
		o.AddComponent<BoxCollider>().size = new Vector3(width, height, 10);
		tk2dButton button = o.AddComponent<tk2dButton>();
		button.targetObject = target == null ? o : target;
		button.messageName = message;
		return o;
	}

	static GameObject Prefab(GameObject root) {
		return EngineHost.MakePrefab(root);
	}

	/// <summary>The main camera with the native resolution of the scheme.</summary>
	static GameObject MainCamera() {
		GameObject camera = Obj(GameParams.MAIN_CAMERA_NAME);
		camera.AddComponent<Camera>();
		tk2dCamera tk2d = camera.AddComponent<tk2dCamera>();
		tk2d.nativeResolutionWidth = HD ? 800 : 480;
		tk2d.nativeResolutionHeight = HD ? 1280 : 854;
		return camera;
	}

	static GameObject LoadingTextPrefab() {
		return Prefab(Text("loading_text", null, "LOADING..."));
	}

	// The first scene and the splash

	static void Starter() {
		MainCamera().AddComponent<StarterController>();
	}

	static void Splash() {
		GameObject camera = MainCamera();
		Text("res_test", camera);
		SplashController splash = camera.AddComponent<SplashController>();
		splash.backgroundPrefab = Prefab(Sprite("splash_bg", null, 800, 1280));
		splash.gameLogoPrefab = Prefab(Sprite(GameParams.GAME_LOGO_NAME, null, 400, 200));
		splash.gameLogoPrefab.AddComponent<GameLogoController>();
		splash.loadingTextPrefab = LoadingTextPrefab();
		splash.bannerManagerPrefab = Prefab(Obj("banner_manager"));
		splash.bannerManagerPrefab.AddComponent<BannerManager>();
		splash.interstitialManagerPrefab = Prefab(Obj("interstitial_manager"));
		splash.interstitialManagerPrefab.AddComponent<InterstitialManager>();
		MusicManagerObject();
	}

	/// <summary>Kept across loads (DontDestroyOnLoad): a music and a sound source, and a clip for each name the code plays.</summary>
	static void MusicManagerObject() {
		GameObject o = Obj("music_manager");
		Obj("music", o).AddComponent<AudioSource>();
		Obj("sound", o).AddComponent<AudioSource>();
		MusicManager music = o.AddComponent<MusicManager>();
		music.menuTheme = new AudioClip { name = "menu_theme" };
		music.engineTheme = new AudioClip { name = "engine_theme" };
		music.sounds = Array.ConvertAll(("armor_repair bankcar_hit calculating_points car_crash car_selected car_side_collision coin coins_scattering countdown_high countdown_low "
			+ "diamond emptyclip lane_change level_completed level_failed magnet plane police_sirene power_up_revive purchase rocket_launched start_race trophy_unlocked whoosh_star").Split(' '),
			n => new AudioClip { name = n });
	}
}
