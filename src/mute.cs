/*
 * Mirrors the saved "mute" key onto a btn_switch at start and, on switch_change, saves the new
 * choice and applies it to the AudioSources gathered in Start.
 */
using UnityEngine;

public class mute : MonoBehaviour {
	btn_switch switch_s;
	AudioListener a_l;
	AudioSource[] a_s;
	// Use this for initialization
	void Start () {
		switch_s = GetComponent<btn_switch> ();

		a_s = Resources.FindObjectsOfTypeAll (typeof(AudioSource)) as AudioSource[];
		if (PlayerPrefs.GetInt ("mute") == 1) {
			switch_s.switch_satus = true;
		} else {
			switch_s.switch_satus = false;
		}
		switch_s.refresh ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void switch_change () {
		if (switch_s.switch_satus == false) {
			PlayerPrefs.SetInt("mute", 1);
		} else {
			PlayerPrefs.SetInt("mute", 0);
		}

		// Only sources found in Start change here; ones created later read the key when m_cont or
		// m_controller next loads.
		for (int i = 0; i < a_s.Length; i++) {
			if (switch_s.switch_satus == false) {
				a_s[i].mute = true;
			} else {
				a_s[i].mute = false;
			}
		}
	}
}
