/*
 * Scales an object back and forth between its current scale and pulseScale without end, starting
 * in Start when onStart is set. StopPulse halts every iTween on the object and resets its scale to
 * one.
 */
using UnityEngine;


public class Pulser : MonoBehaviour
{
	public float pulseScale = 1.05f;
	
	public bool  onStart = true;
	
	public float pulseLoopTime = .7f;
	
	void Start ()
	{
		if( onStart ) {
			Pulse();
		}
	}
	
	public void Pulse() {
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", pulseScale,
			"y", pulseScale,
			"z", pulseScale,
			"time", pulseLoopTime,
			"islocal", true,
			"looptype", iTween.LoopType.pingPong,
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", true,
			"space", Space.World
		));
	}
	
	public void StopPulse()
	{
		iTween.Stop(gameObject);
		gameObject.transform.localScale = new Vector3(1,1,1);
	}
}
