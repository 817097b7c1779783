// The typed commands of the start: each acts on the running scene as a touch, click or key would,
// lets the game run on, and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sick;

/// <summary>
/// Drives the running scene from typed words: run takes a snapshot of the screen, acts through
/// Engine, Input, a gesture or UIManager, lets game time pass, then prints only the lines that are
/// new, changed or gone. The helpers below find objects by the same hierarchy paths and names that
/// Scenes builds.
/// </summary>
public static class Commands
{
	// Game time run after every command but wait, so that its effects show.
	public const float SETTLE = 1f;

	/// <summary>
	/// The index times 90 is the swipe angle in degrees, so the order must stay counterclockwise
	/// from right: right 0, up 90, left 180, down 270.
	/// </summary>
	static readonly string[] DIRS = { "right", "up", "left", "down" };

	// Loads the scene, lets it run SETTLE seconds and prints the screen.
	public static void start(string scene, TextWriter output) {
		Engine.loadScene(scene);
		// Running SETTLE before the first print lets start-up scripts and opening animations
		// finish, so the first screen shown is not half built.
		Engine.run(SETTLE);
		_print(output, snapshot());
	}

	// Runs one command line and prints what it changed; false once the game has quit.
	public static bool run(string line, TextWriter output) {
		// Empty entries are dropped, so runs of spaces collapse and rest is rejoined with single
		// spaces: "press   Play  again" gives rest "Play again".
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = string.Join(" ", words.Skip(1));
		var before = snapshot();
		bool settle = true;

		switch (words[0]) {
			case "wait":
				float seconds;
				// Invariant culture, so "0.5" parses whatever the machine locale; a missing or bad
				// number prints usage and leaves the game untouched.
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					output.WriteLine("usage: wait SECONDS");
					return true;
				}
				Engine.run(seconds);
				settle = false;
				break;
			case "board":
				// board and show only print the current state, split by the "row " key prefix;
				// they return before any time passes or any diff is made.
				_print(output, snapshot().Where(l => l.Key.StartsWith("row ")));
				return true;
			case "show":
				_print(output, snapshot().Where(l => !l.Key.StartsWith("row ")));
				return true;
			case "swipe":
				// A helper returns false after printing its own usage or not-found message, which
				// skips the settle run and the diff.
				if (!_swipe(words, output)) return true;
				break;
			case "click":
				// rest goes to onButtonClick unchanged, as the same action string a built button
				// sends, e.g. "menu_open".
				_ui().onButtonClick(rest);
				break;
			case "toggle":
				if (!_toggle(rest, output)) return true;
				break;
			case "press":
				if (!_press(rest, output)) return true;
				break;
			case "back":
				// Escape is held for exactly one frame and then released, so code polling the key
				// sees a single press.
				Input.setKey(KeyCode.Escape, true);
				Engine.frame();
				Input.setKey(KeyCode.Escape, false);
				break;
			case "pause":
				Engine.pause(true);
				break;
			case "resume":
				Engine.pause(false);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				return true;
		}
		if (settle && !Engine.quitRequested) Engine.run(SETTLE);

		var after = snapshot();
		// Contains on a dictionary pair compares key and value both, so this keeps new keys and
		// keys whose text changed, e.g. "score: 0" becoming "score: 120".
		var changed = after.Where(l => !before.Contains(l)).ToList();
		// Keys present before but not after, such as a dialog title once the dialog closes, are
		// listed as "(gone)".
		foreach (var gone in before.Keys.Where(k => !after.ContainsKey(k))) changed.Add(new KeyValuePair<string, string>(gone, "(gone)"));
		if (changed.Count == 0) output.WriteLine("(no change)");
		_print(output, changed);
		if (Engine.quitRequested) output.WriteLine("quit");
		return !Engine.quitRequested;
	}

	//---------- commands ----------

	// swipe COL ROW DIR: a swipe that starts on the screen point of that cell's block.
	static bool _swipe(string[] words, TextWriter output) {
		// dir stays -1 unless there are exactly four words and the fourth is a known direction;
		// the || chain then prints usage before col or row is parsed.
		int col, row, dir = words.Length == 4 ? Array.IndexOf(DIRS, words[3]) : -1;
		if (dir < 0 || !int.TryParse(words[1], out col) || !int.TryParse(words[2], out row)) {
			output.WriteLine("usage: swipe COL ROW up|down|left|right");
			return false;
		}
		// If two active blocks claim one cell, the later child in BlockList is taken, the same
		// block whose text snapshot leaves in that cell.
		var block = _blocks().LastOrDefault(b => b.info.col_pos == col && b.info.row_pos == row);
		if (block == null) {
			output.WriteLine("no block at " + col + " " + row);
			return false;
		}
		// The block's world position becomes screen pixels through the main camera, and the mouse
		// is moved there too so code reading the pointer sees the swipe's start.
		Vector2 point = Camera.main.WorldToScreenPoint(block.transform.position);
		Input.setMousePosition(point);
		// e.g. "swipe 2 0 up" raises a 90 degree swipe from the block at column 2, row 0.
		IT_Gesture.raiseSwipe(new SwipeInfo(point, dir * 90f));
		return true;
	}

	// toggle bgm|sound|vibration: flips the menu switch and runs its handler as a touch does.
	static bool _toggle(string name, TextWriter output) {
		var ui = _ui();
		Action handler;
		// The handler is chosen first, so an unknown name prints usage before any search for a
		// switch.
		switch (name) {
			case "bgm": handler = () => ui.onBgmToggleClick(true); break;
			case "sound": handler = () => ui.onSoundToggleClick(true); break;
			case "vibration": handler = () => ui.onVibrationToggleClick(true); break;
			default:
				output.WriteLine("usage: toggle bgm|sound|vibration");
				return false;
		}
		var toggle = _toggleOf(name);
		if (toggle == null) {
			output.WriteLine("no " + name + " switch on screen");
			return false;
		}
		// isOn is flipped before the handler runs, so the handler sees the new state.
		toggle.isOn = !toggle.isOn;
		handler();
		return true;
	}

	// press LABEL: clicks the open dialog's button that reads LABEL; with no dialog, the button of
	// the open item list's row named LABEL.
	static bool _press(string label, TextWriter output) {
		var buttons = _dialogButtons();
		var rows = _itemRows();
		// An open dialog takes the press even over an open item list; rows are used only when no
		// active dialog button exists.
		if (buttons.Count == 0 && rows.Count > 0) {
			// Rows match on their Name text ignoring case; the first match wins.
			var row = rows.FirstOrDefault(r => string.Equals(_rowText(r, "Name"), label, StringComparison.OrdinalIgnoreCase));
			if (row == null) {
				output.WriteLine("no row " + label + "; rows: " + string.Join(" ", rows.Select(r => "[" + _rowText(r, "Name") + "]")));
				return false;
			}
			row.Find("Button").GetComponent<Button>().onClick.Invoke();
			return true;
		}
		// An exact label match is preferred and case is ignored only when none exists, so buttons
		// reading "OK" and "Ok" stay distinct.
		var button = buttons.FirstOrDefault(b => _label(b) == label)
			?? buttons.FirstOrDefault(b => string.Equals(_label(b), label, StringComparison.OrdinalIgnoreCase));
		if (button == null) {
			output.WriteLine(buttons.Count == 0 ? "no dialog open" : "no button " + label + "; buttons: " + _labels(buttons));
			return false;
		}
		// A Button component that is disabled is not invoked, yet the command still counts as run,
		// so settle and diff follow.
		if (button.enabled) button.onClick.Invoke();
		return true;
	}

	//---------- screen ----------

	// What is on screen, one line per item: board rows (top first), then texts.
	public static Dictionary<string, string> snapshot() {
		var s = new Dictionary<string, string>();
		var game = GameObject.Find("GameService");
		// The state line appears only when GameService carries its component; iconCheck builds a
		// bare GameService object, so that scene prints none.
		if (game != null && game.GetComponent<GameService>() != null) s["state"] = GameService.state.ToString();

		if (GameObject.Find("BlockList") != null) {
			// Cells are indexed [column, row] and blocks outside 0..4 are left out. A cell is the
			// letter picked from "RBYI" by the block's type, then its level, e.g. type 1 level 3
			// gives "B3".
			var cells = new string[5, 5];
			foreach (var b in _blocks()) {
				if (b.info.col_pos >= 0 && b.info.col_pos < 5 && b.info.row_pos >= 0 && b.info.row_pos < 5)
					cells[b.info.col_pos, b.info.row_pos] = "RBYI"[(int)b.info.type] + b.info.level.ToString();
			}
			// Rows go from 4 down to 0 and empty cells read "..", e.g. "row 4: R1 .. .. B2 ..".
			for (int row = 4; row >= 0; row--) {
				var line = new List<string>();
				for (int col = 0; col < 5; col++) line.Add(cells[col, row] ?? "..");
				s["row " + row] = string.Join(" ", line);
			}
		}

		var icon = GameObject.Find("TestBlock/Icon");
		if (icon != null && icon.GetComponent<SpriteRenderer>().sprite != null) s["icon"] = icon.GetComponent<SpriteRenderer>().sprite.name;

		_text(s, "score", "UICanvas/Scores/CurrentScore");
		_text(s, "total", "UICanvas/Scores/TotalScore");
		_text(s, "stone", "UICanvas/Scores/Stone/Text");
		_text(s, "best", "UICanvas/Records/HighScore/Text");
		// Record keys are the object names lowercased, e.g. "Defeat" gives "defeat".
		foreach (var name in new[] { "Red", "Blue", "Yellow", "Defeat", "Get", "Turn" })
			_text(s, name.ToLower(), "UICanvas/Records/" + name + "/Text");
		_text(s, "tutorial", "UICanvas/Tutorial/TutorialText");
		_text(s, "goal", "UICanvas/Tutorial/UnderTutorialTextBig");
		_text(s, "goal note", "UICanvas/Tutorial/UnderTutorialTextSmall");

		// Every object tagged Ticker adds its Panel/Text, bracketed so separate tickers stay apart
		// on one line.
		var tickers = GameObject.FindGameObjectsWithTag("Ticker").Select(t => t.transform.Find("Panel/Text").GetComponent<Text>().text);
		if (tickers.Any()) s["tickers"] = string.Join(" ", tickers.Select(t => "[" + _flat(t) + "]"));

		var dialog = UnityEngine.Object.FindObjectOfType<DialogUI>();
		if (dialog != null) {
			var container = dialog.transform.Find("Container");
			foreach (var part in new[] { "TitleText", "MessageText" }) {
				var t = container.Find(part);
				// Only active parts are shown; the key drops "Text" and lowercases, so "TitleText"
				// gives "dialog title".
				if (t.gameObject.activeSelf) s["dialog " + part.Replace("Text", "").ToLower()] = _flat(t.GetComponent<Text>().text);
			}
			s["dialog buttons"] = _labels(_dialogButtons());
		}

		var menu = GameObject.Find("Canvases/MenuListCanvas/View");
		if (menu != null) {
			// The menu slides vertically: Scenes builds its view at y -1500, below -750, so it
			// reads closed until moved up.
			s["menu"] = menu.GetComponent<RectTransform>().anchoredPosition.y > -750 ? "open" : "closed";
			// The item list slides sideways and is built at x 2000, so only a view moved left of
			// 1000 counts as open.
			s["item list"] = _openItemList() != null ? "open" : "closed";
			foreach (var row in _itemRows()) s["item " + _rowText(row, "Name")] = _flat(_rowText(row, "Description"));
			// A switch reads hidden when GameObject.Find misses it, which includes an inactive
			// switch, e.g. "bgm on, sound off, vibration hidden".
			s["switches"] = string.Join(", ", new[] { "bgm", "sound", "vibration" }
				.Select(n => n + " " + (_toggleOf(n) == null ? "hidden" : _toggleOf(n).isOn ? "on" : "off")));
		}
		return s;
	}

	static void _text(Dictionary<string, string> s, string key, string path) {
		var go = GameObject.Find(path);
		if (go == null) return;
		string text = go.GetComponent<Text>().text;
		// Empty text adds no line, so a label cleared to empty shows as "(gone)" in run's diff.
		if (text != string.Empty) s[key] = _flat(text);
	}

	static IEnumerable<Block> _blocks() {
		var list = GameObject.Find("BlockList");
		if (list == null) return new Block[0];
		return list.transform.Cast<Transform>().Select(t => t.GetComponent<Block>()).Where(b => b != null && b.gameObject.activeSelf).ToList();
	}

	// The item list's view while it is on screen, else null.
	static Transform _openItemList() {
		var items = GameObject.Find("Canvases/ItemListCanvas/View");
		return items != null && items.GetComponent<RectTransform>().anchoredPosition.x < 1000 ? items.transform : null;
	}

	// The rows of the item list while it is open.
	static List<Transform> _itemRows() {
		var items = _openItemList();
		// Every direct child of List counts as a row, each expected to hold Name, Description and
		// Button children as basicRow builds them.
		return items == null ? new List<Transform>() : items.Find("List").Cast<Transform>().ToList();
	}

	static string _rowText(Transform row, string part) {
		return row.Find(part).GetComponent<Text>().text;
	}

	static Toggle _toggleOf(string name) {
		// The name is capitalised into the path: "bgm" looks up ".../BgmSwitch/Toggle".
		var go = GameObject.Find("MenuListCanvas/View/ConfigView/SwitchContainer/" + char.ToUpper(name[0]) + name.Substring(1) + "Switch/Toggle");
		return go == null ? null : go.GetComponent<Toggle>();
	}

	static List<Button> _dialogButtons() {
		var dialog = UnityEngine.Object.FindObjectOfType<DialogUI>();
		if (dialog == null) return new List<Button>();
		// Only active direct children of Container that have a Button count, in hierarchy order.
		return dialog.transform.Find("Container").Cast<Transform>()
			.Where(t => t.gameObject.activeSelf && t.GetComponent<Button>() != null)
			.Select(t => t.GetComponent<Button>()).ToList();
	}

	static string _label(Button b) {
		return b.GetComponentInChildren<Text>().text;
	}

	static string _labels(List<Button> buttons) {
		return string.Join(" ", buttons.Select(b => "[" + _label(b) + "]"));
	}

	static string _flat(string text) {
		return text.Replace("\n", " / ");
	}

	static UIManager _ui() {
		var common = GameObject.Find("CommonClasses");
		var ui = common == null ? null : common.GetComponent<UIManager>();
		// Thrown in a scene without UIManager, such as agreement; Main logs it and keeps reading
		// commands.
		if (ui == null) throw new InvalidOperationException("this scene has no UIManager");
		return ui;
	}

	static void _print(TextWriter output, IEnumerable<KeyValuePair<string, string>> lines) {
		foreach (var line in lines) output.WriteLine(line.Key + ": " + line.Value);
	}
}
