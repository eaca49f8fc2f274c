/*
 * Turns touch input on Android, or mouse button input elsewhere, into TouchStarted and TouchEnded
 * calls on registered ITouchListener objects, and turns Escape into BackPressed calls. Positions
 * are scaled from Screen pixels into GScreen coordinates before delivery. Presses and releases in
 * the top third of the screen, or over the pause or rocket button colliders, are dropped so HUD
 * taps do not reach the listeners. Listeners are called in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour {
	/// <summary>
	/// A value type: TouchedStarted and TouchedEnded rescale their own copy, and each listener
	/// receives a copy. The touch field stays at its default for mouse input.
	/// </summary>
	public struct TouchObject {
		public Vector3 position;
		public TouchPhase phase;
		public Touch touch;
	}
	private GameController gameController;
	private LinkedList<ITouchListener> touchListeners = new LinkedList<ITouchListener>();
	private tk2dSprite pause;
	private tk2dSprite rocket;
	private BoxCollider[] buttons;
	
	/// <summary>
	/// A null listener is ignored. Adding the same listener twice makes it get every event twice.
	/// </summary>
	public void AddListener(ITouchListener listener) {
		if (null != listener) this.touchListeners.AddLast(listener);
	}
	
	void Awake() {
		this.gameController = GetComponent<GameController>();
		// Awake replaces the list, so listeners must be added after this object's Awake has run.
		this.touchListeners = new LinkedList<ITouchListener>();
		// Slot 0 holds the pause button and slot 1 the rocket button; Contains relies on index 1
		// meaning the rocket.
		buttons = new BoxCollider[2];
		GameObject pauseObj = GameObject.Find("pause_button");
		if (pauseObj != null) {
			pause = pauseObj.GetComponent<tk2dSprite>();
			buttons[0] = pauseObj.GetComponent<BoxCollider>();
		}
		GameObject rocketObj = GameObject.Find("rocket_button");
		if(rocketObj != null) {
			rocket = rocketObj.GetComponent<tk2dSprite>();
			buttons[1] = rocketObj.GetComponent<BoxCollider>();
		}
	}
	
	void Start () {
	}
	void Update () {
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				foreach(ITouchListener controller in this.touchListeners) {
					controller.BackPressed();
				}
			}
							
			this.TouchControl();
		} else {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				foreach(ITouchListener controller in this.touchListeners) {
					controller.BackPressed();
				}
			}
							
			this.MouseControl();
		}
	}
	private void TouchControl() {
		// Only the Began and Ended phases are forwarded; Moved, Stationary and Canceled touches
		// are ignored.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				
				//FOR TESTING POURPOSES - NEW RESOLUTION
				float x = (touch.position.x * GScreen.width) / Screen.width; 
      			float y = (touch.position.y * GScreen.height) / Screen.height;
				
				// A HUD hit skips only this touch; the other touches of the frame still count.
				if(IsHudSection(x , y)) {
					continue;
				}	
				
				TouchObject to;
				to = new TouchObject();
				to.touch = touch;
				// The touch is recorded with its own raw position, which is converted to the scaled
				// space again in TouchedStarted.
				to.position = new Vector3(touch.position.x, touch.position.y, 0);
				to.phase = touch.phase;
				TouchedStarted(to);
			}
			else if (touch.phase == TouchPhase.Ended) {
				
				//FOR TESTING POURPOSES - NEW RESOLUTION
				float x = (touch.position.x * GScreen.width) / Screen.width; 
      			float y = (touch.position.y * GScreen.height) / Screen.height;
				
				if(IsHudSection(x , y)) {
					continue;
				}
				
				TouchObject to;
				to = new TouchObject();
				to.touch = touch;
				to.position = new Vector3(touch.position.x, touch.position.y, 0);
				to.phase = touch.phase;
				TouchedEnded(to);
			}
		}
	}
	
	private void MouseControl () {
		// On non-Android platforms the Fire1 button stands in for a single touch.
		if (Input.GetButtonDown("Fire1")) {
			
			//FOR TESTING POURPOSES - NEW RESOLUTION
			float x = (Input.mousePosition.x * GScreen.width) / Screen.width; 
      		float y = (Input.mousePosition.y * GScreen.height) / Screen.height;
			
			if(IsHudSection(x , y)) {
				return;
			}
			
			TouchObject to;
			to = new TouchObject();
			// The raw mouse position is stored here; TouchedStarted scales it.
			to.position = Input.mousePosition;
			to.phase = TouchPhase.Began;
			TouchedStarted(to);
	    }
		
		if (Input.GetButtonUp("Fire1")) {
	        
			//FOR TESTING POURPOSES - NEW RESOLUTION
			float x = (Input.mousePosition.x * GScreen.width) / Screen.width; 
      		float y = (Input.mousePosition.y * GScreen.height) / Screen.height;
			
			if(IsHudSection(x , y)) {
				return;
			}
			
			TouchObject to;
			to = new TouchObject();
			to.position = Input.mousePosition;
			to.phase = TouchPhase.Ended;
			TouchedEnded(to);
	    }
	}
	
	private void TouchedStarted(TouchObject touch) {
		//FOR TESTING POURPOSES - NEW RESOLUTION
		float x = (touch.position.x * GScreen.width) / Screen.width; 
      	// Maps pixels to GScreen space. For example, with a screen 1080 wide and GScreen 540 wide,
      	// x 540 becomes 270.
      	float y = (touch.position.y * GScreen.height) / Screen.height;
		touch.position.x = x;
		touch.position.y = y;
		foreach(ITouchListener controller in this.touchListeners) {
			controller.TouchStarted(touch);
		}
	}
	
	private void TouchedEnded(TouchObject touch) {
		//FOR TESTING POURPOSES - NEW RESOLUTION
		float x = (touch.position.x * GScreen.width) / Screen.width; 
      	float y = (touch.position.y * GScreen.height) / Screen.height;
		touch.position.x = x;
		touch.position.y = y;
		foreach(ITouchListener controller in this.touchListeners) {
			controller.TouchEnded(touch);
		}
	}
	
	public bool IsHudSection(float x, float y) 
	{
		bool contains = false;
		
		//Its on the upper third of the screen, return true
		if(y > GScreen.height * 2/3) {
			return true;
		}
		
		int index = 0;
		// Either slot can be null when its button object was not found in Awake; Contains then
		// returns false.
		foreach(BoxCollider button in buttons) {
			contains = Contains(x, y, button, index);
			index++;
			if(contains) {
				break;
			}
		}
		
		return contains;
	}
	private bool Contains(float x, float y, BoxCollider buttonCollider, int index) {
		if(buttonCollider == null) {
			return false;
		}
		
		// In levels mode below level 4 the rocket slot is skipped, so taps over it reach the
		// listeners.
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS && index == 1 && GameState.CURRENT_LEVEL_NUM < 4) {
			return false;
		}
		
		float width = buttonCollider.size.x;
		float height = buttonCollider.size.y;
		
		// The test takes the button's world position as the box centre and the collider size as
		// its full width and height, compared directly with the scaled point. For example, centre
		// x 100 and width 40 accept x from 80 to 120.
		if(x >= (buttonCollider.gameObject.transform.position.x - (width / 2))) {
			if(x <= (buttonCollider.gameObject.transform.position.x + (width / 2))) {
				if(y >= (buttonCollider.gameObject.transform.position.y - (height / 2))) {
					if(y <= (buttonCollider.gameObject.transform.position.y + (height / 2))) {
						return true;
					}
				}
			}
		}
		
		return false;
	}
}
