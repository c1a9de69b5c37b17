/*
 * Runs the main menu: on start it applies the saved "mute" preference to every AudioSource and
 * then fires start_script. Its public methods are button handlers for sharing, rating, starting
 * play, wiping progress and quitting. The "mute" key in PlayerPrefs is shared with m_controller
 * and mute.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class m_cont : MonoBehaviour {
	AudioSource[] a_s;

	[System.Serializable]
	public class StringEvent : UnityEvent<string>{}
	public UnityEvent start_script;
	// Use this for initialization
	void Start () {
		// Resources.FindObjectsOfTypeAll also returns inactive sources, so ones enabled later
		// already carry the setting; a missing "mute" key reads as 0, which unmutes.
		a_s = Resources.FindObjectsOfTypeAll (typeof(AudioSource)) as AudioSource[];
		for (int i = 0; i < a_s.Length; i++) {
			if (PlayerPrefs.GetInt ("mute") == 0) {
				a_s[i].mute = false;
			} else {
				a_s[i].mute = true;
			}
		}
		if (start_script != null) {
			start_script.Invoke();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	public void share () {
		ShareText("Go to Google Play and play this game with me: https://play.google.com/store/apps/details?id=com.example.true_hacker");
	}
	
	/// <summary>
	/// Android only: builds an ACTION_SEND intent with type text/plain and the text in EXTRA_TEXT,
	/// then starts it from Unity's current activity so the system offers apps to send it.
	/// </summary>
	static void ShareText( string text )
	{
		using(var intentClass = new AndroidJavaClass( "android.content.Intent" ))
		using(var sendIntent = new AndroidJavaObject( "android.content.Intent", intentClass.GetStatic<string>("ACTION_SEND") ))
		{
			sendIntent.Call<AndroidJavaObject>( "setType", "text/plain" );
			sendIntent.Call<AndroidJavaObject>( "putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text );
			
			using(var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(var activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("startActivity", sendIntent);
			}
		}
	}

    public void rate()
    {
        Application.OpenURL("market://details?id=com.example.true_hacker");
    }

    public void play_game () {
		SceneManager.LoadScene (1);
	}

    public void reset_all_progress ()
    {
        PlayerPrefs.DeleteAll();
        // Start is rerun after the wipe, so with "mute" gone every source is unmuted and
        // start_script fires again.
        Start();
    }

	public void exit_game () {
		Application.Quit();
	}
}
