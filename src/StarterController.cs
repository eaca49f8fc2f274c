/*
 * Picks a resolution scheme from the main camera's target resolution and loads the matching splash
 * scene, splash_HD or splash_ML, by its raw name.
 */
using UnityEngine;

public class StarterController: MonoBehaviour {

	private void Start() {
		tk2dCamera camera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		Vector2 dimensions = camera.TargetResolution;
		PortingHelper.ResolveResolutionScheme(dimensions);
		if(PortingHelper.SCHEME_HD) {
			Debug.Log("RESOLUTION_SCHEME -> HD");
			LevelLoader.LoadLevelByRawName("splash_HD");
		}
		else {
			Debug.Log("RESOLUTION_SCHEME -> MIDLOW");
			LevelLoader.LoadLevelByRawName("splash_ML");
		}
	}
}
