/*
 * Static helpers that search an object's hierarchy by name, compare times, jitter a value at
 * random, and recolor every sprite or text mesh under a root.
 */
using UnityEngine;


public class GameUtils {

	/*
	 * This function goes through every object in the hierarchy
	 * of a given root object and finds the gameObject that has 
	 * the provided name (the last one found if several match).
	 */
	public static GameObject FindChild(GameObject root, string childName, bool startWith)
	{
		GameObject gameObjResult = null;
		// The array includes root itself, so the root can also match; by default inactive children
		// are left out.
		Transform[] arrayOfTransforms = root.GetComponentsInChildren<Transform>();
		foreach (Transform transform in arrayOfTransforms)
		{
			if(startWith){
				if(transform.gameObject.name.StartsWith(childName))
					gameObjResult = transform.gameObject;
			}else{
				if(transform.gameObject.name.Equals(childName))
					gameObjResult = transform.gameObject;
			}
		}
		return gameObjResult;
	}
	public static GameObject FindChild(GameObject root, string childName){
		return FindChild(root, childName, false);
	}

	public static bool TimeHasCome(float deltaTime, float thresholdTime){
		return deltaTime > thresholdTime;
	}

	/// <summary>
	/// The result is uniform within defaultValue ± defaultValue/randDenominator; for 10 and 5 it
	/// falls between 8 and 12.
	/// </summary>
	public static float GetRandValueFair(float defaultValue, float randDenominator){
		return defaultValue + Random.Range(-1.0f*defaultValue/randDenominator, defaultValue/randDenominator);
	}

	public static void SetColorFromRoot(GameObject root,Color color){

		Transform[] arrayOfTransforms = root.GetComponentsInChildren<Transform>();
		foreach (Transform transform in arrayOfTransforms)
		{
			tk2dBaseSprite baseSprite = transform.gameObject.GetComponent<tk2dBaseSprite>();
			tk2dTextMesh textMesh = transform.gameObject.GetComponent<tk2dTextMesh>();
			
			// Sprites take the full color, while text meshes keep their own RGB and take only the
			// alpha. An object that has both is handled as a sprite.
			if(baseSprite != null){
				baseSprite.color = color;
			}else if(textMesh != null){
				textMesh.color = new Color(textMesh.color.r,textMesh.color.g,textMesh.color.b,color.a);
			}
		}
		
	}
	
}
