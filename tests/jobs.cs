/*
 * Drives the example game through whole player flows and checks what each flow leaves behind:
 * saved PlayerPrefs values, Animator states, which objects Find can see, and lines written through
 * Debug.Log. game_test resets the engine's static state and the ad flags, then rebuilds the menu
 * through example.start, so every test begins on scene 0. jobs then issues the same commands the
 * console host accepts. Because Find skips inactive objects, a null result is how the tests check
 * that something is hidden or gone.
 */
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts on the example's menu, loaded afresh, with nothing saved and the ad networks at
/// their defaults, and drives it as the typed commands do.
/// </summary>
public class game_test {
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test.
	/// example.start registers the ten levels again, overwriting the earlier assets under the same
	/// paths, and LoadScene(0) destroys every root object left over from the previous test.
	/// </summary>
	public game_test () {
		PlayerPrefs.DeleteAll ();
		AdRequest.fill = true;
		RewardBasedVideoAd.watched = true;
		Advertisement.fill = true;
		Advertisement.result = ShowResult.Finished;
		Application.quit_asked = false;
		// Set explicitly because Application.systemLanguage otherwise follows the machine's UI
		// culture.
		Application.systemLanguage = SystemLanguage.English;
		Debug.lines.Clear ();
		example.start ();
	}

	/// <summary>
	/// Each command is followed by a second (60 frames) of Start and Update, since example.run ends
	/// with Time.run_for(1).
	/// </summary>
	protected static void run (params string[] commands) {
		foreach (var c in commands) {
			example.run (c);
		}
	}

	/// <summary>
	/// Returns null for an inactive object or one under an inactive parent, unlike example's find,
	/// which throws.
	/// </summary>
	protected static GameObject find (string name) => GameObject.Find (name);
	protected static string state (string name) => find (name).GetComponent<Animator> ().state;
	protected static string head () => find ("head_text").GetComponent<TextMesh> ().text;
	protected static string hint_text () => find ("tx").GetComponent<TextMeshPro> ().text;
	/// <summary>
	/// Counts exact matches only, so the message must equal the whole logged line.
	/// </summary>
	protected static int count (string line) => Debug.lines.Count (l => l == line);

	/// <summary>
	/// The AudioSource of the named object, active or not.
	/// </summary>
	protected static AudioSource source (string name) => GameObject.in_scene.Single (o => o.name == name).GetComponent<AudioSource> ();
}

public class jobs : game_test {
	[Fact]
	public void menu_start_mutes_every_source_by_the_saved_state_and_runs_start_script () {
		// Saved before a second start so the freshly built menu reads it; this start replaces the
		// menu built in the constructor.
		PlayerPrefs.SetInt ("mute", 1);
		example.start ();
		Assert.True (source ("music").mute);
		Assert.True (source ("tap_sound").mute);
		Assert.Equal ("start", state ("menu"));
		// A pressed key is down only until the end of the next frame, which run supplies.
		run ("key escape");
		Assert.True (Application.quit_asked);
	}

	[Fact]
	public void menu_buttons_reset_progress_exit_and_play () {
		run ("tap mute");
		PlayerPrefs.SetInt ("s_p", 3);
		// Set to idle so that the start state asserted after reset can only come from the reset
		// click.
		find ("menu").GetComponent<Animator> ().Play ("idle");
		run ("click reset");
		Assert.Equal (0, PlayerPrefs.GetInt ("s_p"));
		Assert.Equal (0, PlayerPrefs.GetInt ("mute"));
		Assert.False (source ("music").mute);
		Assert.Equal ("start", state ("menu"));
		// Quit only raises quit_asked and logs, so the scene stays and play can still be clicked.
		run ("click exit");
		Assert.True (Application.quit_asked);
		run ("click play");
		Assert.NotNull (find ("controller"));
	}

	[Fact]
	public void share_starts_a_plain_text_send_intent () {
		run ("click share");
		// The expected line is the intent's ToString: class name and constructor arguments, then
		// each recorded call in order, because Call<ReturnType> returns the same object.
		Assert.Contains ("startActivity android.content.Intent(ACTION_SEND).setType(text/plain).putExtra(EXTRA_TEXT, Go to Google Play and play this game with me: https://play.google.com/store/apps/details?id=com.example.true_hacker)", Debug.lines);
	}

	[Fact]
	public void rate_opens_the_store_page () {
		run ("click rate");
		Assert.Contains ("open URL market://details?id=com.example.true_hacker", Debug.lines);
	}

	[Fact]
	public void sound_switch_shows_saves_and_applies_the_state_into_the_game () {
		PlayerPrefs.SetInt ("mute", 1);
		example.start ();
		// sound_off is the switch's on_object, so it is the one shown while the saved mute is 1.
		Assert.NotNull (find ("sound_off"));
		Assert.Null (find ("sound_on"));
		run ("tap mute");
		Assert.Equal (0, PlayerPrefs.GetInt ("mute"));
		Assert.False (source ("music").mute);
		Assert.NotNull (find ("sound_on"));
		Assert.Null (find ("sound_off"));
		run ("tap mute");
		Assert.Equal (1, PlayerPrefs.GetInt ("mute"));
		Assert.True (source ("music").mute);
		// After scene 1 loads, both the game's music and the level prefab's own AudioSource follow
		// the saved mute.
		run ("click play");
		Assert.True (source ("music").mute);
		Assert.True (source ("lvl_1").mute);
	}

	[Fact]
	public void drag_moves_the_chip_by_the_pointer_offset () {
		// Held without moving, it stays and drags nothing.
		run ("click play", "drag chip 1 0 1 0");
		Assert.Equal (0, count ("chip: on_drag_once"));
		// Screen points map to world points unchanged, so the offset (1, 0.5) is added to the
		// chip's start (0.5, 0, 1), giving (1.5, 0.5, 1) with z kept.
		run ("drag chip 0 0 1 0.5");
		Assert.Equal (new Vector3 (1.5f, 0.5f, 1), find ("chip").transform.position);
		Assert.Equal (1, count ("chip: on_drag_once"));
	}

	[Fact]
	public void level_session_loads_saves_and_replaces_levels () {
		// With s_p at 2, play opens lvl_3; game_over raises it to 3 before nextlevel swaps in
		// lvl_4.
		PlayerPrefs.SetInt ("s_p", 2);
		run ("click play");
		Assert.NotNull (find ("lvl_3"));
		Assert.Equal ("start", state ("gate_1"));
		run ("send controller game_over");
		Assert.Equal (3, PlayerPrefs.GetInt ("s_p"));
		Assert.Equal ("stop", state ("gate_2"));
		run ("send controller nextlevel");
		Assert.Null (find ("lvl_3"));
		Assert.NotNull (find ("lvl_4"));
		Assert.Equal ("start", state ("gate_1"));
		run ("click to_menu");
		Assert.NotNull (find ("menu"));
	}

	[Fact]
	public void hint_shows_the_current_sub_hint_in_both_texts () {
		run ("click play", "click hint");
		Assert.Equal ("提示 1/1", head ());
		Assert.Equal ("电脑没开机，我想问题就是这", hint_text ());
		run ("send controller destroy_hint 0", "click hint");
		Assert.Equal ("我不知道如果我打开DVD - ROM会发生什么？", find ("tx2").GetComponent<TextMeshPro> ().text);
	}

	[Fact]
	public void hint_button_shows_when_a_video_is_ready () {
		AdRequest.fill = false;
		Advertisement.fill = false;
		run ("click play");
		Assert.Null (find ("hint"));
		Advertisement.fill = true;
		run ("wait 1");
		Assert.NotNull (find ("hint"));
	}

	[Fact]
	public void admob_reward_skips_the_minigame_in_the_next_polling_update () {
		PlayerPrefs.SetInt ("s_p", 2);
		run ("click play");
		// A video closed early skips nothing, now or at the next hint.
		RewardBasedVideoAd.watched = false;
		run ("click skip_btn_level_three");
		RewardBasedVideoAd.watched = true;
		run ("click hint");
		Assert.NotNull (find ("mini_game_go"));
		// Invoking onClick directly runs no frames, so the minigame stays until an Update in the
		// next second.
		find ("skip_btn_level_three").GetComponent<Button> ().onClick.Invoke ();
		Assert.NotNull (find ("mini_game_go"));
		Time.run_for (1);
		Assert.Null (find ("mini_game_go"));
		// Show clears loaded, so true here means a new LoadAd followed the show.
		Assert.True (RewardBasedVideoAd.Instance.IsLoaded ());
	}

	[Fact]
	public void escape_in_the_game_opens_the_pause_window () {
		run ("click play", "key escape");
		Assert.Equal ("start", state ("pause"));
	}
}
