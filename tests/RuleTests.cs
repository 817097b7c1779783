// The rules play rests on: merge results, follow moves, score and rank, thunder, game over,
// save and resume, advice goals, missions and rare panels.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Sick;

public class RuleTests : PlayTest
{
	// Every ticker text on screen at some frame within the given seconds.
	string tickersSeen(float seconds = 8f) {
		var seen = new HashSet<string>();
		waitUntil(() => { if (screen.TryGetValue("tickers", out var t)) seen.Add(t); return false; }, seconds);
		return string.Join(" ", seen);
	}

	string buttons(params string[] labels) {
		return string.Join(" ", labels.Select(l => "[" + l + "]"));
	}

	//---------- merges ----------

	// BlockMover.execMerge for each type pair and level relation, the mover below its target.
	[Theory]
	[InlineData("B1", "B1", BlockMover.MergeResult.LEVEL_UP)]
	[InlineData("B2", "B1", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("B1", "B2", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("B2", "R2", BlockMover.MergeResult.WIN)]
	[InlineData("B3", "R2", BlockMover.MergeResult.WIN)]
	[InlineData("B1", "R2", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("B2", "Y2", BlockMover.MergeResult.OPEN)]
	[InlineData("B3", "Y1", BlockMover.MergeResult.OPEN)]
	[InlineData("B1", "Y2", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("Y2", "Y2", BlockMover.MergeResult.LEVEL_UP)]
	[InlineData("Y1", "Y2", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("Y1", "B2", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("Y3", "R1", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("R1", "R1", BlockMover.MergeResult.CANT_MERGE)]
	[InlineData("R1", "B2", BlockMover.MergeResult.CANT_MERGE)]
	public void mergeResultByTypesAndLevels(string mover, string target, BlockMover.MergeResult expected) {
		startPlaying();
		pair(target, mover);
		bc.mover.FromBlock = cell(2, 2).gameObject;
		bc.mover.ToBlock = cell(2, 3).gameObject;
		Assert.Equal(expected, bc.mover.execMerge());
	}

	// Only a block on a side-by-side cell is a target: not itself, not a diagonal, not two away.
	[Fact]
	public void onlyDirectNeighboursAreMovable() {
		startPlaying();
		setBoard("B1 B1 B1 B1 B1", "B1 B1 B1 B1 B1", "B1 B1 B1 B1 B1", "B1 B1 B1 B1 B1", "B1 B1 B1 B1 B1");
		var from = cell(2, 2);
		Assert.True(bc.mover.isMovablePosition(from, cell(2, 1)));
		Assert.True(bc.mover.isMovablePosition(from, cell(1, 2)));
		Assert.False(bc.mover.isMovablePosition(from, from));
		Assert.False(bc.mover.isMovablePosition(from, cell(3, 3)));
		Assert.False(bc.mover.isMovablePosition(from, cell(2, 4)));
	}

	// A refused swipe nudges or shakes the mover, then leaves the board and the turn as they were and
	// the mover back on its cell.
	[Theory]
	[InlineData("B1", "Y2")]
	[InlineData("R1", "B2")]
	[InlineData("Y3", "R1")]
	public void refusedSwipeChangesNothing(string mover, string target) {
		startPlaying();
		pair(target, mover);
		var before = board();
		var moverBlock = cell(2, 2);
		swipeNow(2, 2, "up");
		Engine.run(0.05f);
		Assert.False(bc.generator.convertPosition(2, 2) == moverBlock.transform.position); // nudged or shaken
		Engine.run(1);
		Assert.Equal(before, board());
		Assert.Equal("1", screen["turn"]);
		Assert.True(bc.generator.convertPosition(2, 2) == moverBlock.transform.position);
		Assert.Equal(25, GameObject.Find("BlockList").transform.childCount);
		assertNoErrors();
	}

	// In advice mode a refused move tells why on a ticker.
	[Fact]
	public void refusedMoveInAdviceModeGivesAdvice() {
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, true);
		SaveWrapper.setInt(KeyDefine.BOOT_COUNT, 1);
		start("main");
		Engine.run(3);
		run("press OK");
		pair("R2", "B1");
		run("swipe 2 2 up");
		Assert.Contains(S("ADVICE_SHORTAGE_BLUE_LEVEL"), tickersSeen());
	}

	// After a merge in each direction the line behind the mover follows and a new block enters on
	// the far side of that line.
	[Theory]
	[InlineData("up", 0, 1)]
	[InlineData("down", 0, -1)]
	[InlineData("right", 1, 0)]
	[InlineData("left", -1, 0)]
	public void lineFollowsAndNewBlockEntersFromTheFarSide(string dir, int dc, int dr) {
		startPlaying();
		var grid = new Dictionary<(int, int), string>();
		grid[(2, 2)] = "B1";
		grid[(2 + dc, 2 + dr)] = "B1";
		grid[(2 - dc, 2 - dr)] = "R7";
		grid[(2 - 2 * dc, 2 - 2 * dr)] = "R8";
		setBoard(Enumerable.Range(0, 5).Select(r => string.Join(" ", Enumerable.Range(0, 5)
			.Select(c => grid.TryGetValue((c, 4 - r), out var v) ? v : "R1"))).ToArray());
		run("swipe 2 2 " + dir);
		string at(int c, int r) { var b = cell(c, r); return b == null ? ".." : "RBY"[(int)b.info.type] + b.info.level.ToString(); }
		Assert.Equal("B2", at(2 + dc, 2 + dr));
		Assert.Equal("R7", at(2, 2));
		Assert.Equal("R8", at(2 - dc, 2 - dr));
		Assert.Equal("R1", at(2 + 2 * dc, 2 + 2 * dr));
		var entered = cell(2 - 2 * dc, 2 - 2 * dr);
		Assert.NotNull(entered);
		int maxId = GameObject.Find("BlockList").transform.Cast<Transform>().Max(t => t.GetComponent<Block>().info.id);
		Assert.Equal(maxId, entered.info.id);
		Assert.Equal(25, string.Join(" ", board()).Split(' ').Count(c => c != ".."));
		assertNoErrors();
	}

	//---------- score and rank ----------

	[Theory]
	[InlineData(0, 3)]
	[InlineData(1, 3)]
	[InlineData(2, 10)]
	[InlineData(3, 33)]
	[InlineData(4, 111)]
	[InlineData(5, 369)]
	public void gainScoreGrowsByLevel(int level, int gain) {
		startPlaying();
		Assert.Equal(gain, common.score.calcGainScore(level));
	}

	[Theory]
	[InlineData(0, "E")]
	[InlineData(299, "E")]
	[InlineData(300, "D")]
	[InlineData(699, "D")]
	[InlineData(700, "C")]
	[InlineData(999, "C")]
	[InlineData(1000, "B")]
	[InlineData(1399, "B")]
	[InlineData(1400, "B+")]
	[InlineData(1700, "B++")]
	[InlineData(2000, "A")]
	[InlineData(9999, "GOD++")]
	[InlineData(10000, "SUPER C")]
	[InlineData(24800, "HYPER SS++")]
	[InlineData(99999, "MAGIC GOD++")]
	public void rankTitleByScore(int score, string title) {
		startPlaying();
		Assert.Equal(S("WORD_RANK") + ": " + title, common.score.getScoreRank(score));
	}

	// Score level boundaries and the game-over stone bonus drawn from them.
	[Theory]
	[InlineData(499, 1, 0)]
	[InlineData(500, 2, 1)]
	[InlineData(999, 2, 1)]
	[InlineData(1000, 3, 2)]
	[InlineData(1999, 3, 2)]
	[InlineData(2000, 4, 3)]
	[InlineData(3000, 5, 4)]
	[InlineData(4000, 6, 5)]
	public void scoreLevelAndGameOverStones(int score, int level, int stones) {
		startPlaying();
		Assert.Equal(level, common.score.getScoreLevel(score));
		Assert.Equal(stones, common.stone.getGameoverStone(score));
	}

	// A new best sets the flag once a game; the ticker shows only when the old best was 200 or more.
	[Fact]
	public void highScoreTickerFromAnOldBestOf200() {
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, 250);
		startPlaying();
		common.score.attachCurrentScore(100);
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_HIGH_SCORE_GAME));
		common.score.attachCurrentScore(200);
		Assert.True(SaveWrapper.getBool(KeyDefine.IS_HIGH_SCORE_GAME));
		Assert.Equal(300, SaveWrapper.getInt(KeyDefine.HIGH_SCORE));
		Assert.Contains("New high score! You beat 250.", tickersSeen());
	}

	//---------- records ----------

	// The get record's ticker shows from level 6; the boss alert from a red of level 5.
	[Theory]
	[InlineData(5, false)]
	[InlineData(6, true)]
	public void recordTickerAndBossAlertThresholds(int level, bool shown) {
		startPlaying();
		pair("Y" + level, "B" + level);
		bc.generator.waitBlockInfoList.Add(new Block.BlockInfo { id = 900, type = Block.Type.RED, level = level - 1 });
		run("swipe 2 2 up");
		Assert.Equal(level.ToString(), screen["get"]);
		Assert.Equal((level - 1).ToString(), screen["red"]);
		string seen = tickersSeen();
		Assert.Equal(shown, seen.Contains(S("TICKER_MAX_GET_UPDATE", level.ToString())));
		Assert.Equal(shown, seen.Contains(S("TICKER_BOSS_ALERT", (level - 1).ToString())));
	}

	// A new blue record shows its ticker from the merged level 6.
	[Theory]
	[InlineData(5, false)]
	[InlineData(6, true)]
	public void blueRecordTickerFromLevel6(int level, bool shown) {
		startPlaying();
		pair("B" + (level - 1), "B" + (level - 1));
		run("swipe 2 2 up");
		Assert.Equal(level.ToString(), screen["blue"]);
		Assert.Equal(shown, tickersSeen().Contains(S("TICKER_MAX_BLUE_UPDATE", level.ToString())));
	}

	// The music moves to the next track only on a new blue or yellow maximum.
	[Fact]
	public void nextTrackOnlyOnANewMaximum() {
		SaveWrapper.setBool(KeyDefine.BGM_ON, true);
		startPlaying();
		bc.leveler.currentMaxLevel[BlockLeveler.LevelType.BLUE_CREATE] = 3;
		setBoard("R1 R1 R1 R1 R1", "R1 R1 B2 Y1 R1", "R1 R1 B2 Y1 R1", "R1 R1 R1 R1 R1", "B1 R1 R1 R1 R1");
		logs.Clear();
		run("swipe 2 2 up");
		Assert.DoesNotContain(logs, l => l.Contains("bgm_01"));
		run("swipe 3 2 up");
		Assert.Contains(logs, l => l.Contains("AudioSource: play bgm_01"));
		Assert.Equal("2", screen["yellow"]);
	}

	//---------- thunder ----------

	[Theory]
	[InlineData(3, 3)]
	[InlineData(2, 10)]
	[InlineData(1, 30)]
	[InlineData(0, 50)]
	public void thunderPriceByRemainingUses(int remain, int price) {
		startPlaying();
		Assert.Equal(price, bc.thunder.getNeedStoneCount(remain));
		Assert.Equal(remain == 0, logs.Any(l => l.StartsWith("error:")));
	}

	// The dialog's first button uses stones when they suffice, else buys; the video only with 3 uses left.
	[Theory]
	[InlineData(3, 3, "USE_THUNDER_EXEC_BUTTON", true)]
	[InlineData(2, 3, "WORD_BUY", true)]
	[InlineData(10, 2, "USE_THUNDER_EXEC_BUTTON", false)]
	[InlineData(9, 2, "WORD_BUY", false)]
	[InlineData(30, 1, "USE_THUNDER_EXEC_BUTTON", false)]
	public void thunderDialogButtonsByStones(int stones, int remain, string first, bool video) {
		startPlaying();
		common.stone.gain(stones);
		SaveWrapper.setInt(KeyDefine.LAST_THUNDER_COUNT, remain);
		common.ui.thunderDialog();
		Engine.run(1);
		string use = first == "WORD_BUY" ? S("WORD_BUY", S("WORD_STONE")) : S(first);
		Assert.Equal(video ? buttons(use, S("USE_THUNDER_VIDEO_BUTTON"), S("WORD_GIVEUP")) : buttons(use, S("WORD_GIVEUP")), screen["dialog buttons"]);
	}

	// Too few stones: Buy opens the store in purchase mode; closing it brings the dialog back.
	[Fact]
	public void thunderBuyOpensTheStoreAndReturns() {
		startPlaying();
		fill("R2");
		Assert.True(waitUntil(() => screen.ContainsKey("dialog buttons"), 5));
		run("press " + S("WORD_BUY", S("WORD_STONE")));
		Assert.Equal("open", screen["item list"]);
		Assert.True(GameService.is_purchase_mode);
		run("click item_close");
		Assert.Equal("closed", screen["item list"]);
		Assert.Equal(S("WORD_CANT_MOVE"), screen["dialog title"]);
		assertNoErrors();
	}

	// The video pays for a thunder; fewer than 7 reds are all turned; no stones are taken.
	[Fact]
	public void thunderVideoTurnsEveryRed() {
		startPlaying();
		setBoard("Y1 Y2 Y1 Y2 Y1", "Y2 R1 Y2 Y1 Y2", "Y1 Y2 Y1 R1 Y1", "Y2 Y1 Y2 Y1 Y2", "R1 Y2 Y1 Y2 Y1");
		Assert.True(waitUntil(() => screen.ContainsKey("dialog buttons"), 5));
		run("press " + S("USE_THUNDER_VIDEO_BUTTON"));
		Assert.True(waitUntil(() => count('R') == 0 && GameService.state == GameService.STATE.PLAYING, 20));
		Assert.Equal(0, common.stone.have_count);
		Assert.Equal(2, SaveWrapper.getInt(KeyDefine.LAST_THUNDER_COUNT));
		assertNoErrors();
	}

	// Give up ends the game; with no use left the game ends without asking.
	[Theory]
	[InlineData(3)]
	[InlineData(0)]
	public void thunderGiveUpOrNoUseLeftEndsTheGame(int remain) {
		startPlaying();
		SaveWrapper.setInt(KeyDefine.LAST_THUNDER_COUNT, remain);
		fill("R2");
		Engine.run(3);
		if (remain > 0) run("press " + S("WORD_GIVEUP"));
		Assert.Equal(GameService.STATE.GAMEOVER, GameService.state);
		Assert.Equal(S("WORD_RANK") + ": E", screen["dialog title"]);
		assertNoErrors();
	}

	//---------- game over ----------

	// Buttons by score bonus, game-over count and review state.
	[Theory]
	[InlineData(100, 0, false, "share retry")]
	[InlineData(1200, 0, false, "share reward retry")]
	[InlineData(100, 4, false, "share ask retry")]
	[InlineData(1200, 4, false, "share reward ask retry")]
	[InlineData(1200, 4, true, "share reward retry")]
	public void gameOverButtons(int score, int overs, bool reviewed, string expected) {
		SaveWrapper.setInt(KeyDefine.GAMEOVER_COUNT, overs);
		SaveWrapper.setBool(KeyDefine.REVIEW_DONE, reviewed);
		startPlaying();
		common.score.attachCurrentScore(score);
		common.game.gameOver();
		Engine.run(1);
		var names = new Dictionary<string, string> {
			["share"] = S("WORD_SHARE"), ["reward"] = S("REWARD_STONE_BUTTON", S("WORD_STONE"), "5"),
			["ask"] = S("WORD_ASKING"), ["retry"] = S("WORD_RETRY") };
		Assert.Equal(buttons(expected.Split(' ').Select(k => names[k]).ToArray()), screen["dialog buttons"]);
	}

	// Sharing from the dialog returns to it without paying the stone bonus again.
	[Fact]
	public void gameOverBonusIsPaidOnce() {
		startPlaying();
		common.score.attachCurrentScore(2500);
		common.game.gameOver();
		Engine.run(1);
		Assert.Equal(3, common.stone.have_count);
		Assert.Contains(S("TICKER_BONUS", S("WORD_STONE"), "3"), screen["dialog message"]);
		run("press " + S("WORD_SHARE"));
		Assert.True(waitUntil(() => screen.ContainsKey("dialog buttons"), 3));
		Assert.Contains(logs, l => l.StartsWith("Share: "));
		Assert.Equal(3, common.stone.have_count);
		Assert.DoesNotContain(S("TICKER_BONUS", S("WORD_STONE"), "3"), screen["dialog message"]);
	}

	// The review ask opens the store page, saves that it was done and returns to the dialog without it.
	[Fact]
	public void reviewAskFromTheFifthGameOver() {
		SaveWrapper.setInt(KeyDefine.GAMEOVER_COUNT, 4);
		startPlaying();
		common.game.gameOver();
		Engine.run(1);
		run("press " + S("WORD_ASKING"));
		run("press " + S("WORD_REVIEW"));
		Engine.run(1);
		Assert.Contains(logs, l => l == "OpenURL: " + Define.REVIEW_URL);
		Assert.True(SaveWrapper.getBool(KeyDefine.REVIEW_DONE));
		Assert.Equal(buttons(S("WORD_SHARE"), S("WORD_RETRY")), screen["dialog buttons"]);
	}

	// A game stopped from the menu keeps the lowest score; a real game over records it.
	[Fact]
	public void stoppedGameDoesNotSetTheLowestScore() {
		startPlaying();
		common.score.attachCurrentScore(120);
		run("click menu_open");
		run("click retry");
		run("press " + S("WORD_OK"));
		Assert.Equal(GameService.STATE.GAMEOVER, GameService.state);
		Assert.False(PlayerPrefs.HasKey(KeyDefine.LOWEST_SCORE));
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_RETRY_GAMEOVER));
		Assert.Equal(120, SaveWrapper.getInt(KeyDefine.HIGH_SCORE));
		common.game.gameOver();
		Engine.run(1);
		Assert.Equal(120, SaveWrapper.getInt(KeyDefine.LOWEST_SCORE));
	}

	//---------- save and resume ----------

	// Board cells and wait list keep rarity and value; turn, score, records, music, thunder uses
	// and the red count come back after a pause and a new start.
	[Fact]
	public void pauseSavesEverythingTheNextStartResumes() {
		SaveWrapper.setBool(KeyDefine.BGM_ON, true);
		startPlaying();
		setBoard("Y1 R1 R1 R1 R1", "R1 R1 B3 R1 R1", "R1 R1 B3 R1 R1", "R1 R1 R1 R1 R1", "B1 R1 R1 R1 R1");
		cell(0, 4).info.rarity = 3;
		cell(0, 4).info.value = 3;
		bc.generator.waitBlockInfoList.Add(new Block.BlockInfo { id = 901, type = Block.Type.YELLOW, level = 4, rarity = 2, value = 2 });
		bc.generator.waitBlockInfoList.Add(new Block.BlockInfo { id = 902, type = Block.Type.RED, level = 6 });
		run("swipe 2 2 up");
		common.score.attachCurrentScore(50);
		SaveWrapper.setInt(KeyDefine.LAST_THUNDER_COUNT, 1);
		bc.generator.red_block_appear_count = 40;
		var before = board();
		run("pause");
		logs.Clear();
		restart();
		Assert.Equal(before, board());
		Assert.Equal(new[] { 3, 3 }, new[] { cell(0, 4).info.rarity, cell(0, 4).info.value });
		var w = bc.generator.waitBlockInfoList.Single();
		Assert.Equal(new[] { 902, 6, (int)Block.Type.RED }, new[] { w.id, w.level, (int)w.type });
		Assert.Equal(new[] { "50", "2", "4" }, new[] { screen["score"], screen["turn"], screen["blue"] });
		Assert.Contains(logs, l => l.Contains("AudioSource: play bgm_01"));
		Assert.Equal(1, SaveWrapper.getInt(KeyDefine.LAST_THUNDER_COUNT));
		Assert.Equal(40, bc.generator.red_block_appear_count);
		assertNoErrors();
	}

	// 25 s without a move saves a resumable game.
	[Fact]
	public void autosaveAfter25SecondsWithoutAMove() {
		startPlaying();
		GameService.thingking_time = 0; // a static: 0 at a program's start, left over between tests
		Engine.run(20);
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_LAST_BLOCK_SAVED));
		Engine.run(8);
		Assert.True(SaveWrapper.getBool(KeyDefine.IS_LAST_BLOCK_SAVED));
		Assert.Contains("wait save OK", logs);
	}

	// Game over saves a fresh start: the next start deals a new game from score 0 and turn 1.
	[Fact]
	public void gameOverSavesAFreshStart() {
		startPlaying();
		pair("Y3", "B3");
		run("swipe 2 2 up");
		run("pause");
		Assert.True(SaveWrapper.getBool(KeyDefine.IS_LAST_BLOCK_SAVED));
		common.game.gameOver();
		Engine.run(1);
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_LAST_BLOCK_SAVED));
		run("quit");
		restart();
		Assert.Equal(new[] { "0", "1" }, new[] { screen["score"], screen["turn"] });
		Assert.Equal(new[] { 6, 9, 10 }, new[] { count('R'), count('B'), count('Y') });
	}

	// Quitting during the tutorial saves a fresh start, and the next start plays the tutorial again.
	[Fact]
	public void tutorialQuitSavesAFreshStart() {
		start("main");
		Engine.run(10);
		run("quit");
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_LAST_BLOCK_SAVED));
		restart();
		Assert.Equal(GameService.STATE.TUTORIAL, GameService.state);
	}

	//---------- advice goals ----------

	// Goals show in order, skipping the pre-done 4 and 5; one done out of turn is saved quietly;
	// the last one opens the clear dialog, which unlocks rare level 1 and shows the records.
	[Fact]
	public void adviceGoalsInOrderToTheClearDialog() {
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, true);
		SaveWrapper.setInt(KeyDefine.BOOT_COUNT, 1);
		foreach (var i in new[] { 1, 2, 3 }) SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + i, true);
		start("main");
		Engine.run(3);
		Assert.True(new[] { 4, 5, 8 }.All(i => SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + i)));
		run("press OK");
		Assert.True(waitUntil(() => screen.TryGetValue("goal", out var g) && g == S("ADVICE_BIG_ACHIVEMENT6"), 3));
		setBoard("R1 R1 R1 R1 R1", "R1 R1 Y3 R1 R1", "R1 R1 B3 R1 R1", "R1 R1 R1 R1 R1", "B3 R3 R1 R1 R1");
		run("swipe 2 2 up");
		Engine.run(4);
		Assert.True(SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + "7"));
		Assert.Equal(S("ADVICE_BIG_ACHIVEMENT6"), screen["goal"]);
		run("swipe 0 0 right");
		Assert.True(waitUntil(() => screen.TryGetValue("dialog title", out var t) && t == S("ADVICE_CLEAR_ALL_ACHIVEMENT01"), 6));
		Assert.True(SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS));
		run("press OK");
		Assert.Equal(1, SaveWrapper.getInt(KeyDefine.RARE_UNLOCK_LEVEL));
		Assert.False(GameService.is_advice_mode);
		Engine.run(1);
		Assert.Equal(-485f, GameObject.Find("UICanvas/Records").GetComponent<RectTransform>().anchoredPosition.y);
		assertNoErrors();
	}

	//---------- missions ----------

	// At the start the saved records complete every mission they reach and unlock the next.
	[Fact]
	public void missionsCompleteFromSavedRecordsAtTheStart() {
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, 1000);
		SaveWrapper.setInt(KeyDefine.TOTAL_ALL_SCORE, 999);
		SaveWrapper.setInt(KeyDefine.HIGH_TURN, 100);
		startPlaying();
		var done = Enumerable.Range(1, 24).Where(i => SaveWrapper.getBool(KeyDefine.MISSION_DONE_ID_ + i));
		Assert.Equal(new[] { 17, 18, 21, 22 }, done);
		Assert.True(SaveWrapper.getBool(KeyDefine.MISSION_UNLOCKED_ID_ + 19));
		Assert.True(SaveWrapper.getBool(KeyDefine.MISSION_UNLOCKED_ID_ + 23));
		Assert.False(SaveWrapper.getBool(KeyDefine.MISSION_UNLOCKED_ID_ + 14));
	}

	// While playing, a best and a total score that reach a mission complete it at once.
	[Fact]
	public void scoreMissionsCompleteWhilePlaying() {
		startPlaying();
		common.score.attachCurrentScore(1000);
		var done = Enumerable.Range(1, 24).Where(i => SaveWrapper.getBool(KeyDefine.MISSION_DONE_ID_ + i));
		Assert.Equal(new[] { 13, 17, 18 }, done);
	}

	//---------- rare panels ----------

	// The unlock level only rises; levels below 3 are saved without a dialog.
	[Theory]
	[InlineData(0, 5, 0, false)]
	[InlineData(3, 6, 3, false)]
	[InlineData(1, 6, 3, true)]
	public void rareUnlockOnlyRises(int saved, int level, int expected, bool dialog) {
		SaveWrapper.setInt(KeyDefine.RARE_UNLOCK_LEVEL, saved);
		startPlaying();
		pair("Y" + level, "B" + level);
		run("swipe 2 2 up");
		Engine.run(1);
		Assert.Equal(expected, SaveWrapper.getInt(KeyDefine.RARE_UNLOCK_LEVEL));
		Assert.Equal(dialog, screen.ContainsKey("dialog title"));
	}

	// Yellow icons are drawn by weight among the unlocked rarities only.
	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void yellowIconsDrawnAmongUnlockedRarities(int unlocked) {
		startPlaying();
		SaveWrapper.setInt(KeyDefine.RARE_UNLOCK_LEVEL, unlocked);
		var rarities = Enumerable.Range(0, 10000).Select(_ => bc.designer.getIconData(1, Block.Type.YELLOW).rarity).ToList();
		Assert.Equal(unlocked, rarities.Max());
		Assert.InRange(rarities.Count(r => r == 0), 9800, 10000);
	}
}
