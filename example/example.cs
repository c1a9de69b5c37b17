// Stands in for the engine's scenes and prefabs: builds the menu (scene 0), the game (scene 1) and
// the blank level placeholders lvl_1 to lvl_10 with the stand-in engine, then plays the game from
// typed commands, one a line, printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class example {
	static void Main () {
		start ();
		print_screen ();
		string line;
		while (!Application.quit_asked && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			try {
				run (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
			print_screen ();
		}
	}

	public static void start () {
		for (int i = 1; i <= 10; i++) {
			Resources.register ("lvl_" + i, level (i));
		}
		SceneManager.builders = new Action[] { menu, game };
		SceneManager.LoadScene (0);
		Time.frame ();
	}

	/// <summary>
	/// Runs one typed command, then a second of frames.
	/// </summary>
	public static void run (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault ()) {
		case "click":
			(find (w[1]).GetComponent<Button> () ?? throw new Exception (w[1] + " is not a button")).onClick.Invoke ();
			break;
		case "tap":
			var tapped = find (w[1]);
			tapped.SendMessage ("OnMouseDown");
			tapped.SendMessage ("OnMouseUp");
			break;
		case "drag":
			// The pointer moves halfway, then to the end, as a drag spans frames.
			var dragged = find (w[1]);
			Input.mousePosition = new Vector3 (number (w[2]), number (w[3]), 0);
			dragged.SendMessage ("OnMouseDown");
			Input.mousePosition = new Vector3 ((number (w[2]) + number (w[4])) / 2, (number (w[3]) + number (w[5])) / 2, 0);
			dragged.SendMessage ("OnMouseDrag");
			Input.mousePosition = new Vector3 (number (w[4]), number (w[5]), 0);
			dragged.SendMessage ("OnMouseDrag");
			dragged.SendMessage ("OnMouseUp");
			break;
		case "key" when w[1] == "escape":
			Input.press (KeyCode.Escape);
			break;
		case "wait":
			Time.run_for (number (w[1]));
			break;
		case "send":
			find (w[1]).SendMessage (w[2], w.Length > 3 ? int.Parse (w[3]) : null);
			break;
		default:
			throw new Exception ("unknown command: " + line);
		}
		Time.run_for (1);
	}

	/// <summary>
	/// Every active object, one a line, with its text, its Animator's state, its position when it
	/// has left the origin, and "muted" where its AudioSource is.
	/// </summary>
	public static void print_screen () {
		Console.WriteLine ("-- screen --");
		foreach (var o in GameObject.in_scene.Where (o => o.activeInHierarchy)) {
			var text = o.GetComponent<TextMesh> ()?.text ?? o.GetComponent<TextMeshPro> ()?.text;
			var state = o.GetComponent<Animator> ()?.state;
			Console.WriteLine ("  " + o.name + (text == null ? "" : ": " + text) + (state == null ? "" : " [" + state + "]")
				+ (o.transform.position.Equals (default (Vector3)) ? "" : " at " + o.transform.position)
				+ (o.GetComponent<AudioSource> ()?.mute == true ? " muted" : ""));
		}
	}

	static GameObject find (string name) => GameObject.Find (name) ?? throw new Exception ("no object " + name);

	static float number (string word) => float.Parse (word, CultureInfo.InvariantCulture);

	static GameObject make (string name, Transform parent = null) {
		var o = new GameObject (name);
		o.transform.parent = parent;
		return o;
	}

	static GameObject make<T> (string name, Transform parent = null) where T : Component, new () {
		var o = make (name, parent);
		o.AddComponent<T> ();
		return o;
	}

	static GameObject button (string name, UnityAction click, Transform parent = null) {
		var o = make<Button> (name, parent);
		o.GetComponent<Button> ().onClick.AddListener (click);
		return o;
	}

	static UnityEvent wire (UnityAction call) {
		var e = new UnityEvent ();
		e.AddListener (call);
		return e;
	}

	/// <summary>
	/// A prefab cannot hold a scene object, so level objects reach the controller when they run.
	/// </summary>
	static UnityAction to_controller (string method, object value = null) {
		return () => GameObject.Find ("controller").SendMessage (method, value);
	}

	static void menu () {
		var m = make<Animator> ("menu").AddComponent<m_cont> ();
		m.start_script = wire (() => m.GetComponent<Animator> ().Play ("start"));
		button ("play", m.play_game);
		button ("share", m.share);
		button ("rate", m.rate);
		button ("reset", m.reset_all_progress);
		button ("exit", m.exit_game);
		var s = make<btn_switch> ("mute");
		var sw = s.GetComponent<btn_switch> ();
		sw.on_change = wire (s.AddComponent<mute> ().switch_change);
		sw.on_object = make ("sound_off", s.transform);
		sw.off_object = make ("sound_on", s.transform);
		make<AudioSource> ("music");
		make<AudioSource> ("tap_sound").SetActive (false);
	}

	static void game () {
		var c = make ("controller").AddComponent<m_controller> ();
		c.gate_1 = make<Animator> ("gate_1");
		c.gate_2 = make<Animator> ("gate_2");
		c.window_anim = make<Animator> ("pause").GetComponent<Animator> ();
		c.btn = button ("hint", c.show_hint);
		button ("to_menu", c.exit_menu);
		c.win_hint = make ("win_hint");
		c.head_text = make<TextMesh> ("head_text", c.win_hint.transform).GetComponent<TextMesh> ();
		c.tx = make<TextMeshPro> ("tx", c.win_hint.transform).GetComponent<TextMeshPro> ();
		c.tx2 = make<TextMeshPro> ("tx2", c.win_hint.transform).GetComponent<TextMeshPro> ();
		c.win_hint.SetActive (false);
		make<AudioSource> ("music");
	}

	static GameObject level (int n) {
		var l = make<AudioSource> ("lvl_" + n);
		if (n == 1) {
			var chip = make<mover> ("chip", l.transform);
			chip.transform.position = new Vector3 (0.5f, 0, 1);
			var d = chip.GetComponent<mover> ();
			d.limits = true;
			d.x_y_limits = new Vector4 (-2, 2, -1, 1);
			d.on_drag_once = wire (() => Debug.Log ("chip: on_drag_once"));
		}
		if (n == 3) {
			button ("skip_btn_level_three", to_controller ("skip_minigame_lvl3"), l.transform);
			// Row 5 of the level-3 hint table is the minigame.
			make<minigame> ("mini_game_go", l.transform).GetComponent<minigame> ().on_win = wire (to_controller ("destroy_hint", 5));
		}
		return l;
	}
}
