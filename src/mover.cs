/*
 * Lets the user drag this object with the pointer over its collider, keeping the grab offset so
 * the object moves by the same world distance as the pointer, with z unchanged. When limits is
 * set, the position is clamped to a rectangle and on_drag_once lets other objects react the first
 * time a press moves the pointer.
 */
using UnityEngine;
using UnityEngine.Events;

public class mover : MonoBehaviour {

	[System.Serializable]
	public class StringEvent : UnityEvent<string>{}
	bool drag_mode;
	float x_start, y_start;
	float x_self, y_self, z_self;
	public bool limits;
	/// <summary>
	/// Read as x = minimum x, y = maximum x, z = minimum y, w = maximum y, in world units; used
	/// only when limits is true.
	/// </summary>
	public Vector4 x_y_limits;
	bool stop_funct;
	public UnityEvent on_drag_once;
	// Use this for initialization
	void Start () {
	
	}

	void OnMouseDown() {
		drag_mode = true;
		x_start = Camera.main.ScreenToWorldPoint (Input.mousePosition).x;
		y_start = Camera.main.ScreenToWorldPoint (Input.mousePosition).y;
		x_self = transform.position.x;
		y_self = transform.position.y;
		z_self = transform.position.z;
		// Cleared on each press so on_drag_once can fire again for the new drag.
		stop_funct = false;
	}

	void OnMouseDrag() {
		float x, y;
		// Example: object at x=2 pressed at world x=5, pointer now at x=6, gives 2 - (5 - 6) = 3;
		// with limits x=0 and y=2.5 it is clamped to 2.5.
		x = x_self - (x_start - Camera.main.ScreenToWorldPoint (Input.mousePosition).x);
		y = y_self - (y_start - Camera.main.ScreenToWorldPoint (Input.mousePosition).y);
		if (limits) {
			if(x < x_y_limits.x) {
				x = x_y_limits.x;
			}
			if(x > x_y_limits.y) {
				x = x_y_limits.y;
			}
			if(y < x_y_limits.z) {
				y = x_y_limits.z;
			}
			if(y > x_y_limits.w) {
				y = x_y_limits.w;
			}
			// Fires on_drag_once at most once per press, once the pointer has moved, and only when limits is on.
			if (Camera.main.ScreenToWorldPoint (Input.mousePosition).x != x_start || Camera.main.ScreenToWorldPoint (Input.mousePosition).y != y_start) {
				if(stop_funct == false) {
					stop_funct = true;
					if(on_drag_once != null) {
						on_drag_once.Invoke ();
					}
				}
			}
		}
		transform.position = new Vector3 (x, y, z_self);
	}

	void OnMouseUp() {
		drag_mode = false;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
