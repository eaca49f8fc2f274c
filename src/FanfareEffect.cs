/*
 * Spawns bursts of star sprites from a point. Fanfare starts one delayed coroutine per row, and
 * FanfareOnce starts a single coroutine with no delay. Each coroutine parents particlesNum stars
 * to the anchor and tweens each one to a random offset.
 */
using UnityEngine;

using System.Collections;

public class FanfareEffect : MonoBehaviour 
{
	public GameObject fanfareStarPrefab;
	public float xRange = 200;
	public float yRange = 200;
	public int particlesNum = 40;
	public int rowsNum = 3;
	public float rowsDelay = .3f;
	
	public void Fanfare( float x, float y, Transform anchor ) 
	{
		Vector3 pos = new Vector3( x, y, SpawnParams.Z_INGAME_MENU - 2  );
		
		for( int i = 0; i < rowsNum; ++i ) {
			// Row i waits i * rowsDelay seconds, so with the defaults the three bursts start at 0,
			// 0.3 and 0.6 seconds.
			StartCoroutine( FanfareTimer( i * rowsDelay, pos, anchor ) );
		}
	}
	
	IEnumerator FanfareTimer( float delay, Vector3 pos, Transform anchor ) 
	{
		yield return new WaitForSeconds( delay );
		
		int i = 0;
		
		while( i < particlesNum ) {
			GameObject fanfareStar = Instantiate( fanfareStarPrefab ) as GameObject;
			fanfareStar.transform.parent = anchor;
			fanfareStar.transform.localPosition = pos;
			
			// A new offset is drawn for each star, within plus or minus xRange and yRange of the
			// start point, so stars scatter in a rectangle.
			float starX = pos.x + Random.Range( -xRange, xRange );
			float starY = pos.y + Random.Range( -yRange, yRange );
			
			iTween.MoveTo( fanfareStar, iTween.Hash(
				"x", starX,
				"y", starY,
				"islocal", true,
				"time", 1f,
				"ignoretimescale", true,
				"space", Space.World
			));
			
			++i;
		}
	}
	
	public void FanfareOnce(float x, float y, Transform anchor )
	{
		Vector3 pos = new Vector3( x, y, SpawnParams.Z_INGAME_MENU - 2  );
		StartCoroutine( FanfareTimer( 0, pos, anchor ) );
	}
}
