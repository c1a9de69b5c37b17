using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A level's minigame; skipping it finishes it as won: its object closes and on_win runs.
/// </summary>
public class minigame : MonoBehaviour {
	public UnityEvent on_win;

	public void skip_minigame () {
		gameObject.SetActive (false);
		if (on_win != null) {
			on_win.Invoke ();
		}
	}
}
