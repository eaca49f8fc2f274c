/*
 * Runs the splash scene. Awake initialises game-wide systems and resolution globals, then places
 * the logo, the loading text and, on the HD scheme only, a fitted background under the main
 * camera. Start waits loadingDelay seconds and then loads the main menu; on the MIDLOW scheme it
 * first replaces the screen size that InitGame set with a fixed 480 by 854 before reapplying the
 * resolution.
 */
using UnityEngine;

public class SplashController: MonoBehaviour {

	public GameObject backgroundPrefab;
	public GameObject loadingTextPrefab;
	public GameObject gameLogoPrefab;

	private GameObject background;
	private GameObject gameLogo;
	private GameObject loadingText;
	private Transform cameraTransform;

	/// <summary>
	/// Delay in seconds before the main menu loads.
	/// </summary>
	private float loadingDelay = 1f;

	public GameObject bannerManagerPrefab;
	public GameObject interstitialManagerPrefab;

	private tk2dCamera camera;

	private void Awake() {
		// Runs first because it assigns the camera field and the resolution scheme that the rest
		// of Awake and LoadingDelay use.
		InitGame();

		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;

		if(PortingHelper.SCHEME_HD) {
			background = Instantiate(backgroundPrefab, PortingHelper.GetCenterPos(SpawnParams.Z_BACKGROUND), Quaternion.identity) as GameObject;
		}

		// The logo and loading text are placed one unit off the background depth so they do not
		// share its plane.
		gameLogo = Instantiate(gameLogoPrefab, PortingHelper.GetPosForSplashLogo(SpawnParams.Z_BACKGROUND - 1), Quaternion.identity) as GameObject;

		loadingText = Instantiate(loadingTextPrefab, PortingHelper.GetPosForLoadingText(SpawnParams.Z_BACKGROUND - 1), Quaternion.identity) as GameObject;

		if(PortingHelper.SCHEME_HD) {
			background.transform.parent = cameraTransform;
		}
		gameLogo.transform.parent = cameraTransform;
		loadingText.transform.parent = cameraTransform;

		if(PortingHelper.SCHEME_HD) {
			PortingHelper.FitBackground(background.transform);
		}
	}

	private void Start() {
		StartCoroutine(LoadingDelay());
	}

	private System.Collections.IEnumerator LoadingDelay() {
		yield return new WaitForSeconds(loadingDelay);
		if(!PortingHelper.SCHEME_HD) {
			Debug.Log("******************************************************************************");
			Vector2 dimensions = camera.TargetResolution;
			Debug.Log("[MIDLOW] TARGET_RESOLUTION_X -> " + dimensions.x);
			Debug.Log("[MIDLOW] TARGET_RESOLUTION_Y -> " + dimensions.y);
			// The resolution counts as native only when the target resolution is exactly 480 by
			// 854.
			PortingHelper.NATIVE_RESOLUTION = (dimensions.x == 480f) && (dimensions.y == 854f);
			Debug.Log("[MIDLOW] NATIVE_RESOLUTION -> " + PortingHelper.NATIVE_RESOLUTION);
			GScreen.width = 480f;
			GScreen.height = 854f;
			Debug.Log("[MIDLOW] NATIVE_RESOLUTION_X -> " + GScreen.width);
			Debug.Log("[MIDLOW] NATIVE_RESOLUTION_Y -> " + GScreen.height);
			// Reapplies the resolution with the overridden size, replacing the values InitGame
			// set.
			PortingHelper.SetRes(dimensions, new Vector2(GScreen.width, GScreen.height));
		}
		LevelLoader.LoadLevel("main_menu");
	}

	private void InitGame() {
		PlayerFlowManager.Init();

		camera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		Vector2 dimensions = camera.TargetResolution;
		Debug.Log("TARGET_RESOLUTION_X -> " + dimensions.x);
		Debug.Log("TARGET_RESOLUTION_Y -> " + dimensions.y);

		
		
		// The scheme has to be resolved before SCHEME_HD is read here and in Awake.
		PortingHelper.ResolveResolutionScheme(dimensions);
		if(PortingHelper.SCHEME_HD) {
			Debug.Log("RESOLUTION_SCHEME -> HD");
		}
		else {
			Debug.Log("RESOLUTION_SCHEME -> MIDLOW");
		}
		Vector2 nativeDimensions = camera.NativeResolution;
		// GScreen initially takes the camera's native size; on MIDLOW, LoadingDelay replaces it
		// later.
		GScreen.width = nativeDimensions.x;
		GScreen.height = nativeDimensions.y;

		Debug.Log("NATIVE_RESOLUTION_X -> " + nativeDimensions.x);
		Debug.Log("NATIVE_RESOLUTION_Y -> " + nativeDimensions.y);

		// True only when the target resolution matches the native one on both axes.
		PortingHelper.NATIVE_RESOLUTION = (dimensions.x == GScreen.width) && dimensions.y == GScreen.height;

		Debug.Log("[SCHEME_HD:" + PortingHelper.SCHEME_HD + "] GScreen.width -> " + GScreen.width);
		Debug.Log("[SCHEME_HD:" + PortingHelper.SCHEME_HD + "] GScreen.height -> " + GScreen.height);

		Debug.Log("NATIVE_RESOLUTION -> " + PortingHelper.NATIVE_RESOLUTION);

		tk2dTextMesh resolutionTest = GameObject.Find("res_test").GetComponent<tk2dTextMesh>();
		Camera mainCamera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).camera;
		// Builds a diagnostic line of target, native, screen and camera pixel sizes, which is then
		// hidden straight away.
		resolutionTest.text = "T_R_X " + dimensions.x + "!T_R_Y " + dimensions.y + "!N_R_X " + nativeDimensions.x + "!N_R_Y " + nativeDimensions.y + "!R_W " + Screen.width + "!R_H " + Screen.height + "!CPW " + mainCamera.pixelWidth + "!CPH " + mainCamera.pixelHeight;
		resolutionTest.Commit();

		resolutionTest.gameObject.SetActive(false);
		
		PortingHelper.FixStatusBar(camera);
		PortingHelper.SetRes(dimensions, nativeDimensions);

		PersistManager.GetMusic();
		PersistManager.GetSound();

		Debug.Log("Params.TOUCHABLE -> " + GameParams.TOUCHABLE);
		
		// Must run before the BANNER_ENABLED and INTERSTITIAL_ENABLED checks below, since those
		// flags are read right afterwards.
		GameParams.SetPubParams();
		if(GameParams.BANNER_ENABLED) {
			Instantiate(bannerManagerPrefab);
		}
		if(GameParams.INTERSTITIAL_ENABLED) {
			Instantiate(interstitialManagerPrefab);
		}

		BannerManager.HideAd(false);

		// Builds levels, trophies and parameters once, here on the splash screen, before any menu
		// scene loads.
		Level.CreateLevels();
		Trophy.InitTrophies();
		GameParams.InitParams();
	}

}
