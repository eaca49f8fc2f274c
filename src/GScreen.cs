/*
 * Screen size in pixels, read once when the static fields initialize.
 */
using UnityEngine;

public class GScreen {

	public static float width = Screen.width;
	public static float height = Screen.height;

	public static float widthReal;
	public static float heightReal;

}
