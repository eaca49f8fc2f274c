/*
 * Keeps global display settings in static fields. ResolveResolutionScheme chooses HD or not, and
 * SetRes derives the background scale, the cropped height and a resolution bucket. The other
 * helpers read these fields and GScreen to scale backgrounds and place UI. ORIENT must be set
 * before SetRes, and SetRes must run before FitBackground or the flying-coin helpers.
 */
using UnityEngine;


public class PortingHelper : MonoBehaviour
{
	public static Res RES;

	public static bool NATIVE_RESOLUTION;

	public static bool SCHEME_HD;

	public static float TARGET_RESOLUTION_X;
	public static float TARGET_RESOLUTION_Y;

	public static float BG_RESCALE_FACTOR_Y;

	public static float TARGET_CROPPED_HEIGHT;

	public static Orient ORIENT;

	public static float ML_HD_RATIO;

	public static void ResolveResolutionScheme( Vector2 targetResolution ) 
	{
		float width = targetResolution.x;
		float height = targetResolution.y;

		// HD requires both sides above 600 by 1024. Mixed cases are HD only for exactly 768 by
		// 1024, so 540 by 1280 stays non-HD.
		if( width <= 600 && height <= 1024 ) {
			SCHEME_HD = false;
		} else if( width > 600 && height > 1024 ) {
			SCHEME_HD = true;
		} else {
			if( width == 768 && height == 1024 ) {
				SCHEME_HD = true;
			} else {
				SCHEME_HD = false; //Defaulting to LD
			}
		}
	}

	public static void SetRes( Vector2 targetResolution, Vector2 nativeResolution ) 
	{
		ML_HD_RATIO = 600f / 960;
		
		// Mathf.Round rounds halves to even, so 0.625 becomes 0.62.
		ML_HD_RATIO = Mathf.Round( ML_HD_RATIO * 100f) / 100f;
		
		Debug.Log( "ML_HD_RATIO -> " + ML_HD_RATIO );

		TARGET_RESOLUTION_X = targetResolution.x;
		TARGET_RESOLUTION_Y = targetResolution.y;

		// This is the height that the native aspect gives at the target width. For example, native
		// 640 by 960 at target 768 by 1280 gives 1152, and a factor of 1280/1152 ≈ 1.11.
		float targetBgHeight = ( TARGET_RESOLUTION_X * nativeResolution.y ) / nativeResolution.x;
		Debug.Log( "targetBgHeight -> " + targetBgHeight );

		BG_RESCALE_FACTOR_Y = targetResolution.y / targetBgHeight;
		Debug.Log( "[PRE] BG_RESCALE_FACTOR_Y -> " + BG_RESCALE_FACTOR_Y );

		// The target height in native-width units; the same example gives 1280 * 640 / 768 ≈
		// 1066.7.
		TARGET_CROPPED_HEIGHT = targetResolution.y * nativeResolution.x / targetResolution.x;
		Debug.Log( "TARGET_CROPPED_HEIGHT -> " + TARGET_CROPPED_HEIGHT );

		// The factor is clamped so backgrounds are never shrunk.
		if( BG_RESCALE_FACTOR_Y < 1f ) {
			BG_RESCALE_FACTOR_Y = 1f;
		}

		Debug.Log( "BG_RESCALE_FACTOR_Y -> " + BG_RESCALE_FACTOR_Y );

		BG_RESCALE_FACTOR_Y = Mathf.Round( BG_RESCALE_FACTOR_Y * 100f) / 100f;

		Debug.Log( "BG_RESCALE_FACTOR_Y [ROUNDED] -> " + BG_RESCALE_FACTOR_Y );

		float W, H;

		// Landscape swaps the axes, so the table below compares sizes written width-first in
		// portrait form.
		if( ORIENT == Orient.PORTRAIT ) {
			W = targetResolution.x;
			H = targetResolution.y;

			Debug.Log( "[SetRes-PORTRAIT] W:" + W + " | H:" + H );
		} else {
			W = targetResolution.y;
			H = targetResolution.x;

			Debug.Log( "[SetRes-LANDSCAPE] W:" + H + " | H:" + W );
		}

		if( W == 600 && H == 1024 ) { 
			RES = Res.RES_AND_1024x600;
		} else if( W == 1080 && H == 1920 ) { 
			RES = Res.RES_AND_1920x1080;
		} else if( W == 1020 && H == 1920 ) { 
			RES = Res.RES_AND_1920x1080;
		}  
		else if( W == 720 && H == 1280 ) { 
			RES = Res.RES_AND_1280x720;
		} else if( W == 800 && H == 1280 ) { 
			RES = Res.RES_AND_1280x800;
		} else if( W == 540 && H == 960 ) {
			RES = Res.RES_AND_960x540;
		}
		else if( W == 480 && ( H == 800 || H == 854 ) ) {
			RES = Res.RES_AND_SD;
		}
		else if( W == 320 && H == 480 ) {
			RES = Res.RES_AND_SD_480x320;
		} else {
			// Sizes not listed fall into buckets: if both sides fit within 540 by 960 the bucket
			// is 960x540, if both are larger it is the custom HD bucket, and mixed sizes become
			// SD.
			if( W <= 540 && H <= 960) { 
				RES = Res.RES_AND_960x540;
			} else if ( W > 540 && H > 960 ) {
				RES = Res.RES_AND_HD_CUSTOM;
			} else {
				RES = Res.RES_AND_SD; 
			}
		}

		Debug.Log( "[PORTING INFO] RES -> " + RES + " | SCHEME_HD -> " + SCHEME_HD );
	}

	
	public static void FixStatusBar ( tk2dCamera cam ) 
	{
		int W = cam.nativeResolutionWidth;
		
		float W_target = cam.TargetResolution.x;
		float H_target = cam.TargetResolution.y;

		// The override switches to pixel-perfect only on an 800-wide screen whose target width
		// matches it and whose target height lies between 1100 and the screen height.
		if( GScreen.width == 800 && W_target == GScreen.width && H_target >= 1100 && H_target <= GScreen.height ) {
			tk2dCameraResolutionOverride resolution = cam.CurrentResolutionOverride;
			resolution.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.PixelPerfect;
		}
	}
	

	public static void FitBackground( Transform _transform )
	{
		// Scaling is skipped only when native resolution is on and the factor differs from 1.
		// Otherwise the factor is applied uniformly to all three axes.
		if( NATIVE_RESOLUTION && BG_RESCALE_FACTOR_Y != 1f ) {
			return;
		}

		_transform.localScale = new Vector3( BG_RESCALE_FACTOR_Y, BG_RESCALE_FACTOR_Y, BG_RESCALE_FACTOR_Y );
	}

	public static Vector3 GetCenterPos( float z )
	{
		Debug.Log( "[GetCenterPos] GScreen.width -> " + GScreen.width + " | GScreen.height -> " + GScreen.height );

		return new Vector3( GScreen.width / 2f, GScreen.height / 2f, z );
	}

	public static Vector3 GetPosForSplashLogo( float z )
	{
		return new Vector3( GScreen.width / 2f, GScreen.height / 2f, z );
	}

	public static Vector3 GetPosForLoadingText( float z )
	{
		return new Vector3( GScreen.width / 2f, GScreen.height / 4f, z );
	}

	public static Vector3 GetPosForCurrencyMeterUpperRight( GameObject go )
	{
		Vector3 bounds = go.GetComponent<tk2dSprite>().GetBounds().size;

		return new Vector3( -( bounds.x * 2f / 3f ), -( bounds.y * 2f / 3f ), SpawnParams.Z_INGAME_MENU - 1 );
	}

	public static Vector2 GetFlyingCoinsPointUpperRight( GameObject go )
	{
		// For example, a cropped height of 1066 and a local y of -50 give y = 483.
		float halfCroppedHeight = TARGET_CROPPED_HEIGHT / 2;
		float y = halfCroppedHeight + go.transform.localPosition.y;

		return new Vector2( GScreen.width / 2 + go.transform.localPosition.x, y );
	}

	public static Vector2 GetFlyingCoinsPointUpperLeft( GameObject go )
	{
		float halfCroppedHeight = TARGET_CROPPED_HEIGHT / 2;
		float y = halfCroppedHeight + go.transform.localPosition.y;
		
		return new Vector2( -GScreen.width / 2 + go.transform.localPosition.x, y );
	}
}
