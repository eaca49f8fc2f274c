/*
 * Loads scenes by name. LoadLevel appends "_HD" or "_ML" based on PortingHelper.SCHEME_HD, so that
 * scheme must be resolved first.
 */
using UnityEngine;

public class LevelLoader {

	public static void LoadLevel( string levelName )
	{
		levelName += PortingHelper.SCHEME_HD ? "_HD" : "_ML";
		Application.LoadLevel( levelName );
	}

	public static void LoadLevelByRawName( string levelName )
	{
		Application.LoadLevel( levelName );
	}
}
