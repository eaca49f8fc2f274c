/*
 * Empty component whose Awake, Start and Update do nothing.
 */
using UnityEngine;

public class RoadPart : MonoBehaviour {
	private void Awake() {
		
	}
	
	private void Start () {
		
	}
	
	private void Update () {
	
	}
}
