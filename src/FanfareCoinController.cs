/*
 * Destroys its coin object when a coin's move tween finishes and calls FanfareCoinDone.
 */
using UnityEngine;

public class FanfareCoinController : MonoBehaviour {

	public void FanfareCoinDone() {
		Destroy(gameObject);
	}  
}
