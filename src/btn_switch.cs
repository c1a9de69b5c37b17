using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Two-state switch on a world object: a press runs on_change, then flips switch_satus and shows
/// the new state; on_object is shown while switch_satus is true, off_object otherwise.
/// </summary>
public class btn_switch : MonoBehaviour {
	public bool switch_satus;
	public GameObject on_object, off_object;
	public UnityEvent on_change;

	void OnMouseDown () {
		if (on_change != null) {
			on_change.Invoke ();
		}
		switch_satus = !switch_satus;
		refresh ();
	}

	public void refresh () {
		on_object.SetActive (switch_satus);
		off_object.SetActive (!switch_satus);
	}
}
