// Shared set-up: each test gets a fresh save folder, a reset engine and the Player's real scenes,
// and plays them through the Player's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> logs = new List<string>();
	readonly string _dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dir);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Area730.Notifications.AndroidNotifications.scheduled.Clear();
		_newRun();
		Debug.onLog += _log;
	}

	void _newRun() {
		Engine.reset();
		Scenes.register();
	}

	public void Dispose() {
		Debug.onLog -= _log;
		Engine.reset();
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	void _log(string line) { logs.Add(line); }

	// Loads a scene as the program does and returns what it printed.
	protected string start(string scene) {
		var output = new StringWriter();
		Commands.start(scene, output);
		return output.ToString();
	}

	// The main scene for a player who has agreed and played the tutorial: a new game.
	protected string startPlaying() {
		SaveWrapper.setBool(KeyDefine.IS_AGREED_POLICY, true);
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, true);
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS, true);
		SaveWrapper.setInt(KeyDefine.BOOT_COUNT, 1);
		string printed = start("main");
		Engine.run(3);
		return printed;
	}

	// The next start in the same save folder, as a new run of the program.
	protected string restart() {
		_newRun();
		string printed = start("main");
		Engine.run(3);
		return printed;
	}

	// Runs frames until cond holds or max seconds of game time have passed.
	protected bool waitUntil(Func<bool> cond, float max = 20f) {
		for (int i = 0; i < max * 60 && !cond(); i++) Engine.frame();
		return cond();
	}

	protected static string S(string key, params string[] args) {
		return StringManager.Instance.get(key, args);
	}

	// One typed command; returns what it printed.
	protected string run(string line) {
		var output = new StringWriter();
		Commands.run(line, output);
		return output.ToString();
	}

	protected Dictionary<string, string> screen => Commands.snapshot();
	protected CommonClasses common => GameObject.Find("CommonClasses").GetComponent<CommonClasses>();
	protected BlockClasses bc => GameObject.Find("BlockClasses").GetComponent<BlockClasses>();

	// The active block on that cell, or null.
	protected Block cell(int col, int row) {
		var list = GameObject.Find("BlockList");
		return list == null ? null : list.transform.Cast<Transform>().Select(t => t.GetComponent<Block>())
			.LastOrDefault(b => b != null && b.gameObject.activeSelf && b.info.col_pos == col && b.info.row_pos == row);
	}

	// Lays out the board, top row first, one cell a word as `board` prints it: "B2 R3 Y1 .. ..".
	protected void setBoard(params string[] rows) {
		for (int r = 0; r < rows.Length; r++) {
			var cells = rows[r].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			for (int col = 0; col < cells.Length; col++) {
				if (cells[col] == "..") continue;
				var block = cell(col, rows.Length - 1 - r);
				var info = new Block.BlockInfo();
				info.type = cells[col][0] == 'R' ? Block.Type.RED : cells[col][0] == 'B' ? Block.Type.BLUE : Block.Type.YELLOW;
				info.level = int.Parse(cells[col].Substring(1));
				bc.manager.updateBlockInfo(block.gameObject, info);
			}
		}
		bc.mover.StartCoroutine(bc.mover.movableCheck());
		Engine.frame();
	}

	protected void assertNoErrors() {
		Assert.DoesNotContain(logs, l => l.StartsWith("error:") && !l.Contains("MAX_REQUEST"));
	}
}
