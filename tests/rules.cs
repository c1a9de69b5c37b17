/*
 * Checks the game's boundary rules: clamping of the level-1 chip, interstitial timing and its
 * Unity Ads fallback, hint order by language and solved rows, button visibility by ad availability
 * and level, and which Unity Ads result counts as a skip. Each test starts from game_test's fresh
 * menu and flips the static ad flags between commands to choose which network answers.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class rules : game_test {
	[Fact]
	public void drag_is_clamped_at_each_limit_fires_once_a_press_and_only_with_limits () {
		run ("click play");
		var chip = find ("chip");
		// The bounds are example's x_y_limits (-2, 2, -1, 1). Each drag overshoots one side, so
		// the chip stops on that edge while the other axis keeps its last value.
		run ("drag chip 0 0 -9 0");
		Assert.Equal (new Vector3 (-2, 0, 1), chip.transform.position);
		run ("drag chip 0 0 9 0");
		Assert.Equal (new Vector3 (2, 0, 1), chip.transform.position);
		run ("drag chip 0 0 0 -9");
		Assert.Equal (new Vector3 (2, -1, 1), chip.transform.position);
		run ("drag chip 0 0 0 9");
		Assert.Equal (new Vector3 (2, 1, 1), chip.transform.position);
		// Four pressed drags give one on_drag_once line each.
		Assert.Equal (4, count ("chip: on_drag_once"));
		chip.GetComponent<mover> ().limits = false;
		// With limits off, the full offset is added: (2, 1) plus (5, 5) gives (7, 6), and no
		// on_drag_once line is logged.
		run ("drag chip 0 0 5 5");
		Assert.Equal (new Vector3 (7, 6, 1), chip.transform.position);
		Assert.Equal (4, count ("chip: on_drag_once"));
	}

	[Fact]
	public void interstitial_waits_300_seconds_and_falls_back_to_unity_ads () {
		// Nextlevel at 100 seconds shows no interstitial, but after 300 more seconds the next
		// nextlevel and menu pair shows one.
		run ("click play", "wait 100", "send controller nextlevel");
		Assert.Equal (0, count ("AdMob interstitial shown"));
		run ("wait 300", "send controller nextlevel", "click to_menu");
		Assert.Equal (1, count ("AdMob interstitial shown"));
		// With AdMob unfilled, the same 300-second wait followed by a return to the menu shows a
		// Unity Ads video instead.
		AdRequest.fill = false;
		run ("click play", "wait 300", "click to_menu");
		Assert.Equal (1, count ("Unity Ads video shown"));
	}

	[Fact]
	public void hints_follow_the_language_the_sub_hints_and_the_solved_rows () {
		Application.systemLanguage = SystemLanguage.Ukrainian;
		// Two clicks on a row with one sub-hint leave the head at 1/1.
		run ("click play", "click hint", "click hint");
		Assert.Equal ("Подсказка 1/1", head ());
		// Row 0 is unsolved, so solving row 1 skips nothing; row 9 is past the table.
		run ("send controller destroy_hint 1", "send controller destroy_hint 9", "click hint");
		Assert.Equal ("Компьютер не включен, думаю проблема в этом", hint_text ());
		run ("send controller destroy_hint 0", "send controller destroy_hint 2");
		// Select is deferred, so the four clicks run only when Assert.Equal enumerates heads.
		var heads = Enumerable.Range (0, 4).Select (i => {
			run ("click hint");
			return head ();
		});
		Assert.Equal (new[] { "Подсказка 1/3", "Подсказка 2/3", "Подсказка 3/3", "Подсказка 3/3" }, heads);
		Assert.Equal ("Если поменять местами кнопки, то можно будет вклюить устройство брута", hint_text ());
		run ("send controller destroy_hint 3", "click hint");
		Assert.Equal ("Подсказка 1/2", head ());
		// Row 5 is the one that the level-3 minigame's on_win solves in example.
		run ("send controller destroy_hint 4", "send controller destroy_hint 5", "click hint");
		Assert.Equal ("Осталось ввести полученый код", hint_text ());
		// The next level's first hint starts at its first sub-hint.
		run ("send controller game_over", "send controller nextlevel", "send controller destroy_hint 0", "send controller destroy_hint 1", "send controller destroy_hint 2", "click hint");
		run ("send controller game_over", "send controller nextlevel", "click hint");
		Assert.Equal ("Подсказка 1/3", head ());
	}

	[Fact]
	public void hint_and_skip_buttons_show_on_either_network_below_level_6 () {
		// With AdMob unfilled, Unity Ads alone keeps both buttons visible. Once it empties too,
		// the next second of updates hides them.
		AdRequest.fill = false;
		PlayerPrefs.SetInt ("s_p", 2);
		run ("click play");
		Assert.NotNull (find ("hint"));
		Assert.NotNull (find ("skip_btn_level_three"));
		Advertisement.fill = false;
		run ("wait 1");
		Assert.Null (find ("hint"));
		Assert.Null (find ("skip_btn_level_three"));
		AdRequest.fill = true;
		// From this save, the hint button shows on the first level played but is hidden one level
		// later, even with both networks filled.
		PlayerPrefs.SetInt ("s_p", 5);
		run ("click to_menu", "click play");
		Assert.NotNull (find ("hint"));
		run ("send controller game_over", "send controller nextlevel");
		Assert.Null (find ("hint"));
	}

	[Fact]
	public void unity_ads_skips_the_minigame_only_when_the_video_finished () {
		AdRequest.fill = false;
		PlayerPrefs.SetInt ("s_p", 2);
		run ("click play");
		foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed }) {
			Advertisement.result = result;
			run ("click skip_btn_level_three");
			// The next hint is a hint, not a skip.
			Advertisement.result = ShowResult.Finished;
			run ("click hint");
			Assert.NotNull (find ("mini_game_go"));
		}
		// A skip asked for while no video is ready, followed by a hint once one is, leaves the
		// minigame in place.
		Advertisement.fill = false;
		run ("send controller skip_minigame_lvl3");
		Advertisement.fill = true;
		run ("send controller show_hint");
		Assert.NotNull (find ("mini_game_go"));
		// Only a Finished result removes it.
		run ("click skip_btn_level_three");
		Assert.Null (find ("mini_game_go"));
	}

	[Fact]
	public void skip_without_a_minigame_keeps_hints_and_a_new_session_alone_gets_the_ad_events () {
		// Lvl_1 has no minigame, so the skip request leaves the hint at its first sub-hint.
		run ("click play", "send controller skip_minigame_lvl3", "click hint");
		Assert.Equal ("提示 1/1", head ());
		run ("click to_menu", "click play");
		// With the log cleared after the second play, a single request line shows that the skip
		// made one rewarded-video load in this session.
		Debug.lines.Clear ();
		run ("send controller skip_minigame_lvl3");
		Assert.Equal (1, count ("AdMob rewarded video requested"));
	}
}
