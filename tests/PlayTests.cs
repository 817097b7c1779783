// One test a play flow, through the real main scene and typed commands.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Sick;

// Helpers shared by PlayTests and RuleTests.
public abstract class PlayTest : GameTest
{
	static readonly string[] DIRS = { "right", "up", "left", "down" };

	// A block there that a swipe can reach: touchable and with its collider (added 0.3 s after it appears).
	protected bool ready(int col, int row) {
		var b = cell(col, row);
		return b != null && b.info.is_touchable && b.GetComponent<BoxCollider2D>() != null;
	}

	// The board as `board` prints it, top row first.
	protected string[] board() {
		var s = screen;
		return Enumerable.Range(0, 5).Select(r => s["row " + (4 - r)]).ToArray();
	}

	protected int count(char type) {
		return string.Join(" ", board()).Split(' ').Count(c => c[0] == type);
	}

	// A swipe on that cell's block as the `swipe` command raises it, without the settle time.
	protected void swipeNow(int col, int row, string dir) {
		Vector2 point = Camera.main.WorldToScreenPoint(cell(col, row).transform.position);
		IT_Gesture.raiseSwipe(new SwipeInfo(point, Array.IndexOf(DIRS, dir) * 90f));
	}

	// The whole board of one cell, e.g. "R1".
	protected void fill(string c) {
		setBoard(Enumerable.Repeat(string.Join(" ", Enumerable.Repeat(c, 5)), 5).ToArray());
	}

	// A board of R1 (and a B1 in a corner, so a move is left) with `top` on (2,3) and `mover` on
	// (2,2), ready for `swipe 2 2 up`.
	protected void pair(string top, string mover) {
		setBoard("R1 R1 R1 R1 R1", "R1 R1 " + top + " R1 R1", "R1 R1 " + mover + " R1 R1", "R1 R1 R1 R1 R1", "B1 R1 R1 R1 R1");
	}
}

public class PlayTests : PlayTest
{
	// First boot saves its defaults; the tutorial is played with the five swipes its hands ask for.
	[Fact]
	public void tutorialPlayedToItsEndStartsAGame() {
		start("main");
		Assert.True(SaveWrapper.getBool(KeyDefine.BGM_ON) && SaveWrapper.getBool(KeyDefine.SOUND_ON) && SaveWrapper.getBool(KeyDefine.VIBRATION_ON));
		Assert.Equal(Define.BUNDLE_VERSION, SaveWrapper.getString(KeyDefine.FIRST_VERSION));
		Assert.Equal(GameService.STATE.TUTORIAL, GameService.state);
		var tuto = common.tuto;

		Assert.True(waitUntil(() => tuto.tutorialProgress == 2, 30));
		run("swipe 0 1 right");
		Assert.Equal(".. Y2 .. .. ..", screen["row 1"]);
		Assert.True(waitUntil(() => tuto.tutorialProgress == 10 && ready(0, 1)));
		run("swipe 0 1 right");
		Assert.Equal("B1 Y2 .. .. ..", screen["row 1"]);
		Assert.True(waitUntil(() => ready(0, 0)));
		run("swipe 0 0 up");
		Assert.Equal("B2 Y2 .. .. ..", screen["row 1"]);
		Assert.True(waitUntil(() => tuto.tutorialProgress == 15 && ready(0, 1)));
		run("swipe 0 1 right");
		Assert.Equal("10", screen["score"]);
		Assert.True(waitUntil(() => ready(1, 0)));
		run("swipe 1 0 up");
		Assert.Equal("R3 B3 .. .. ..", screen["row 1"]);
		Assert.True(waitUntil(() => tuto.tutorialProgress == 22 && ready(1, 1)));
		run("swipe 1 1 left");
		Assert.Equal("B3 .. .. .. ..", screen["row 1"]);
		Assert.Equal(S("TUTORIAL_ATTACK02"), screen["tutorial"]);

		Assert.True(waitUntil(() => GameService.state == GameService.STATE.PLAYING, 20));
		Engine.run(2);
		Assert.Equal(25, string.Join(" ", board()).Split(' ').Count(c => c != ".."));
		Assert.True(SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO));
		assertNoErrors();
	}

	// A new game deals the whole wait list and resets score and records.
	[Fact]
	public void newGameDeals25BlocksAndResetsScoreAndRecords() {
		SaveWrapper.setInt(KeyDefine.LAST_CURRENT_SCORE, 500);
		SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_BLUE, 7);
		SaveWrapper.setInt(KeyDefine.LAST_CURRENT_TURN, 40);
		SaveWrapper.setInt(KeyDefine.LAST_RED_BLOCK_APPEAR_COUNT, 300);
		startPlaying();
		Assert.Equal(new[] { 6, 9, 10 }, new[] { count('R'), count('B'), count('Y') });
		var expected = Enumerable.Range(1, 6).Select(n => common.master.level.getLevel(n).level).OrderBy(l => l);
		var reds = string.Join(" ", board()).Split(' ').Where(c => c[0] == 'R').Select(c => int.Parse(c.Substring(1))).OrderBy(l => l);
		Assert.Equal(expected, reds);
		Assert.Equal("0", screen["score"]);
		Assert.Equal("1", screen["blue"]);
		Assert.Equal("1", screen["turn"]);
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
		assertNoErrors();
	}

	// A typed swipe merges; the blocks behind follow, a new block enters from the far side.
	[Fact]
	public void swipeMergesAndTheLineFollows() {
		startPlaying();
		setBoard(
			"R1 R1 R5 R1 R1",
			"R1 R1 B1 R1 R1",
			"R1 R1 B1 R1 R1",
			"R1 R1 Y3 R1 R1",
			"R1 R1 R2 R1 R1");
		int mover = cell(2, 2).info.id;
		run("swipe 2 2 up");
		Assert.Equal("R1 R1 B2 R1 R1", screen["row 3"]);
		Assert.Equal("R1 R1 Y3 R1 R1", screen["row 2"]);
		Assert.Equal("R1 R1 R2 R1 R1", screen["row 1"]);
		Assert.NotEqual("..", screen["row 0"].Split(' ')[2]);
		Assert.Null(GameObject.Find("BlockList").transform.Cast<Transform>().FirstOrDefault(t => t.GetComponent<Block>().info.id == mover));
		Assert.Equal(25, GameObject.Find("BlockList").transform.childCount);
		Assert.Equal("2", screen["turn"]);
		// A wait list shorter than the board's shortage is made anew on the way.
		bc.generator.waitBlockInfoList.RemoveRange(1, bc.generator.waitBlockInfoList.Count - 1);
		bc.manager.current_block_count -= 2;
		bc.generator.StartCoroutine(bc.generator.generateBlock());
		Engine.run(1);
		Assert.Equal(25, bc.manager.current_block_count);
		Assert.Equal(24, bc.generator.waitBlockInfoList.Count);
		assertNoErrors();
	}

	// An OPEN adds calcGainScore(level); the texts count up; the rank title shows at game over.
	[Fact]
	public void openScoresAndGameOverShowsTheRank() {
		startPlaying();
		pair("Y3", "B3");
		swipeNow(2, 2, "up");
		Engine.run(0.5f);
		int shown = int.Parse(screen["score"]);
		Assert.InRange(shown, 1, 32);
		Engine.run(1);
		Assert.Equal(new[] { "33", "33", "33" }, new[] { screen["score"], screen["total"], screen["best"] });
		Assert.Equal(33, common.score.calcGainScore(3));
		// A level 1 open plays coin01 twice: the open, then the score's coin.
		SaveWrapper.setBool(KeyDefine.SOUND_ON, true);
		pair("Y1", "B1");
		swipeNow(2, 2, "up");
		Engine.run(1);
		Assert.Equal(2, logs.Count(l => l.EndsWith("coin01.ogg")));
		// The setters keep the scores they save.
		common.score.setTotalCurrentScore(100);
		common.score.setTotalAllScore(200);
		Assert.Equal(new[] { 100, 200 }, new[] { common.score.total_current_score, common.score.total_all_score });
		common.game.gameOver();
		Engine.run(1);
		Assert.Equal(S("WORD_RANK") + ": E", screen["dialog title"]);
		assertNoErrors();
	}

	// Records after merges, the boss alert for a red Lv5, a new music track on a new blue max.
	[Fact]
	public void recordsTickersBossAlertAndNextTrack() {
		SaveWrapper.setBool(KeyDefine.BGM_ON, true);
		SaveWrapper.setBool(KeyDefine.SOUND_ON, true);
		startPlaying();
		pair("B6", "B6");
		// The wait list is empty once the board is dealt; the next block taken is this one.
		bc.generator.waitBlockInfoList.Add(new Block.BlockInfo { id = 900, type = Block.Type.RED, level = 5 });
		logs.Clear();
		run("swipe 2 2 up");
		Assert.Equal("7", screen["blue"]);
		Assert.Equal("5", screen["red"]);
		Assert.Contains(logs, l => l.Contains("bgm_01"));
		Assert.Contains(logs, l => l.Contains("boss01"));
		Assert.True(waitUntil(() => screen.ContainsKey("tickers") && screen["tickers"].Contains(S("TICKER_MAX_BLUE_UPDATE", "7")), 10));
		Assert.True(waitUntil(() => screen.ContainsKey("tickers") && screen["tickers"].Contains(S("TICKER_BOSS_ALERT", "5")), 10));
		Assert.Equal(7, SaveWrapper.getInt(KeyDefine.HIGH_BLUE_CREATE_LEVEL));
		assertNoErrors();
	}

	// No move left -> the thunder dialog; stones pay for it and red blocks become yellow Lv1.
	[Fact]
	public void thunderTurnsRedsYellowForStones() {
		startPlaying();
		common.stone.gain(10);
		fill("R2");
		Assert.True(waitUntil(() => screen.ContainsKey("dialog buttons"), 5));
		Assert.Equal(S("WORD_CANT_MOVE"), screen["dialog title"]);
		Assert.Equal("[" + S("USE_THUNDER_EXEC_BUTTON") + "] [" + S("USE_THUNDER_VIDEO_BUTTON") + "] [" + S("WORD_GIVEUP") + "]", screen["dialog buttons"]);
		run("press " + S("USE_THUNDER_EXEC_BUTTON"));
		Assert.Equal(7, common.stone.have_count);
		Assert.True(waitUntil(() => GameService.state == GameService.STATE.PLAYING && count('Y') == 7, 30));
		Assert.Equal(18, count('R'));
		Assert.All(string.Join(" ", board()).Split(' ').Where(c => c[0] == 'Y'), c => Assert.Equal("Y1", c));
		Assert.Equal(2, SaveWrapper.getInt(KeyDefine.LAST_THUNDER_COUNT));
		assertNoErrors();
	}

	// The game-over dialog: rank, stone bonus, reward video once, Retry -> a new game; scores saved.
	[Fact]
	public void gameOverDialogRewardAndRetry() {
		startPlaying();
		common.score.attachCurrentScore(1200);
		common.game.gameOver();
		Engine.run(1);
		Assert.Equal(S("WORD_RANK") + ": B", screen["dialog title"]);
		Assert.Equal(2, common.stone.have_count);
		string reward = S("REWARD_STONE_BUTTON", S("WORD_STONE"), "5");
		Assert.Equal("[" + S("WORD_SHARE") + "] [" + reward + "] [" + S("WORD_RETRY") + "]", screen["dialog buttons"]);
		run("press " + reward);
		Assert.Equal(7, common.stone.have_count);
		Assert.Equal("[" + S("WORD_SHARE") + "] [" + S("WORD_RETRY") + "]", screen["dialog buttons"]);
		Assert.Equal(1200, SaveWrapper.getInt(KeyDefine.HIGH_SCORE));
		Assert.Equal(1200, SaveWrapper.getInt(KeyDefine.LOWEST_SCORE));
		logs.Clear();
		run("press " + S("WORD_RETRY"));
		Assert.True(waitUntil(() => GameService.state == GameService.STATE.PLAYING, 15));
		Engine.run(3);
		Assert.Contains(logs, l => l.Contains("interstitial") && l.Contains("shown"));
		Assert.Equal("0", screen["score"]);
		Assert.Equal(25, string.Join(" ", board()).Split(' ').Count(c => c != ".."));
		Assert.Equal(7, common.stone.have_count);
		assertNoErrors();
	}

	// Quit saves the game; the next start in the same save folder resumes it cell for cell.
	[Fact]
	public void quitAndRestartResumesTheBoard() {
		startPlaying();
		pair("Y3", "B3");
		run("swipe 2 2 up");
		var before = board();
		var wait = bc.generator.waitBlockInfoList.Select(i => i.type + "" + i.level).ToList();
		run("quit");
		restart();
		Assert.Equal(before, board());
		Assert.Equal(wait, bc.generator.waitBlockInfoList.Select(i => i.type + "" + i.level));
		Assert.Equal(new[] { "33", "2" }, new[] { screen["score"], screen["turn"] });
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
		assertNoErrors();
	}

	// After the tutorial the advice mode shows its start dialog and goals; a merge completes one.
	[Fact]
	public void adviceModeShowsGoalsAndAMergeCompletesOne() {
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS, false);
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, true);
		SaveWrapper.setInt(KeyDefine.BOOT_COUNT, 1);
		start("main");
		Engine.run(3);
		Assert.Equal(S("DIALOG_OJT_START_TITLE01"), screen["dialog title"]);
		run("press OK");
		Assert.True(waitUntil(() => screen.ContainsKey("goal") && screen["goal"] == S("ADVICE_BIG_ACHIVEMENT1"), 2));
		pair("Y1", "Y1");
		run("swipe 2 2 up");
		Assert.True(SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + "1"));
		Assert.True(waitUntil(() => screen.ContainsKey("goal") && screen["goal"] == S("ADVICE_BIG_ACHIVEMENT2"), 6));
		assertNoErrors();
	}

	// Default missions unlocked at the start; a blue Lv3 completes the first one.
	[Fact]
	public void missionsUnlockByDefaultAndCompleteOnAMerge() {
		startPlaying();
		var unlocked = Enumerable.Range(1, 24).Where(i => SaveWrapper.getBool(KeyDefine.MISSION_UNLOCKED_ID_ + i));
		Assert.Equal(new[] { 1, 5, 9, 13, 17, 21 }, unlocked);
		pair("B2", "B2");
		run("swipe 2 2 up");
		Assert.True(SaveWrapper.getBool(KeyDefine.MISSION_DONE_ID_ + 1));
		Assert.True(SaveWrapper.getBool(KeyDefine.MISSION_UNLOCKED_ID_ + 2));
		Assert.False(SaveWrapper.getBool(KeyDefine.MISSION_DONE_ID_ + 2));
		assertNoErrors();
	}

	// Opening a yellow Lv6 unlocks rare level 3 with a dialog.
	[Fact]
	public void yellowLevel6UnlocksRarePanels() {
		startPlaying();
		pair("Y6", "B6");
		run("swipe 2 2 up");
		Assert.Equal(3, SaveWrapper.getInt(KeyDefine.RARE_UNLOCK_LEVEL));
		Assert.True(waitUntil(() => screen.ContainsKey("dialog message"), 3));
		Assert.Equal(S("DIALOG_UNLOCK_TITLE01", S("WORD_SECRET_PANEL")), screen["dialog title"]);
		Assert.Equal(S("DIALOG_UNLOCK_RARE_MESSAGE01"), screen["dialog message"]);
		assertNoErrors();
	}
}
