// One test a flow for the screens and services around the play, through the
// real scenes and the typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sick;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static ScreenHelp;

// Helpers shared by ScreenTests and ServiceTests.
public static class ScreenHelp
{
	// The local player's score on the total, best and lowest boards (-1: none), read back from the leaderboards.
	public static long[] boards() {
		// Each board adds one entry from its LoadScores callback: the first score's value when
		// exactly one score comes back, otherwise -1. The array is taken right after the loop, so
		// it holds only the entries whose callbacks have already run.
		var values = new List<long>();
		// The order total, best, lowest matches the arrays asserted in
		// rankingSignsInAndReportsTotalBestAndLowestAtStartAndMenu, for example { 500, 300, 100 }.
		foreach (var board in new[] { Define.LEADERBOARD_TOTAL_SCORE, Define.LEADERBOARD_BEST_SCORE, Define.LEADERBOARD_LOWEST_SCORE })
			UnityEngine.Social.LoadScores(board, scores => values.Add(scores.Length == 1 ? scores[0].value : -1));
		return values.ToArray();
	}
}

/// <summary>
/// Each test drives a scene through typed commands given to run, then checks the screen map, the
/// collected logs and saved values.
/// </summary>
public class ScreenTests : GameTest
{
	// A returning player's main scene with music, sound and vibration on (first-boot defaults).
	protected void play() {
		// The switches are saved before startPlaying so the scene reads them as on when it loads.
		// screenHelpersIndicatorHiderDebugRowsAndHand relies on this when it expects "bgm on,
		// sound on, vibration on".
		foreach (var key in new[] { KeyDefine.BGM_ON, KeyDefine.SOUND_ON, KeyDefine.VIBRATION_ON }) SaveWrapper.setBool(key, true);
		startPlaying();
	}

	/// <summary>
	/// Gives an empty string when no ticker is on screen, so the tests can use Contains or == ""
	/// without a missing-key exception.
	/// </summary>
	protected string tickers => screen.TryGetValue("tickers", out var t) ? t : "";

	/// <summary>
	/// The query is lazy, so each use sees every log line so far. Skipping the 9 characters of
	/// "OpenURL: " leaves only the URL.
	/// </summary>
	protected IEnumerable<string> opened => logs.Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9));

	// Plays on to the game-over dialog through the menu's retry.
	protected void gameOverByRetry() {
		run("click menu_open");
		run("click retry");
		run("press OK");
		// The title only starts with "Rank" once the game-over dialog is up, so the wait covers
		// the delay after confirming the retry.
		Assert.True(waitUntil(() => screen.TryGetValue("dialog title", out var t) && t.StartsWith("Rank")));
	}

	[Fact]
	public void consentAsksUntilAcceptedThenLoadsMain() {
		// The agreement scene starts on the consent dialog, whose printed text lists its three
		// buttons.
		string printed = start("agreement");
		Assert.Contains("dialog buttons: [Privacy Policy] [Terms of Service] [Accept]", printed);
		run("press Privacy Policy");
		run("press Terms of Service");
		// Both links open, but the dialog stays with the same buttons and consent is not saved;
		// only Accept stores it.
		Assert.Equal(new[] { Define.PRIVACY_URL, Define.TOS_URL }, opened);
		Assert.Equal("[Privacy Policy] [Terms of Service] [Accept]", screen["dialog buttons"]);
		Assert.False(SaveWrapper.getBool(KeyDefine.IS_AGREED_POLICY));
		run("press Accept");
		Assert.True(SaveWrapper.getBool(KeyDefine.IS_AGREED_POLICY));
		// The "state" entry only appears once the main scene is running, so its presence shows
		// that Accept moved on to play.
		Assert.True(screen.ContainsKey("state"));
	}

	[Fact]
	public void menuHalvesMusicAppliesSwitchesAndRetryEndsTheGame() {
		play();
		// The source is captured before the menu opens, so the same one can be checked for volume
		// and playback later.
		var bgm = AudioManager.Instance.CurrentAudioSource;
		run("click menu_open");
		Assert.Equal("open", screen["menu"]);
		run("click menu_close");
		Assert.Equal("closed", screen["menu"]);
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
		Assert.Equal(1f, bgm.volume);
		run("click menu_open");
		// Opening the menu halves the music from 1 to 0.5, and closing it puts the music back to
		// 1.
		Assert.Equal(0.5f, bgm.volume);
		run("toggle bgm");
		run("toggle sound");
		run("toggle vibration");
		Assert.Equal("bgm off, sound off, vibration off", screen["switches"]);
		Assert.False(bgm.isPlaying);
		Assert.False(SaveWrapper.getBool(KeyDefine.BGM_ON) || SaveWrapper.getBool(KeyDefine.SOUND_ON) || SaveWrapper.getBool(KeyDefine.VIBRATION_ON));
		// Clearing the logs means the next check only sees output from reopening the menu with all
		// three switches off, which must play no haptic and no native sound.
		logs.Clear();
		run("click menu_close");
		run("click menu_open");
		Assert.DoesNotContain(logs, l => l.StartsWith("Haptic") || l.StartsWith("Native audio: play"));
		run("toggle bgm");
		Assert.True(bgm.isPlaying && SaveWrapper.getBool(KeyDefine.BGM_ON));
		// Retry closes the menu before its confirm dialog appears, so the volume returns to 1 even
		// while the dialog is up.
		run("click retry");
		Assert.Equal(S("DIALOG_PLAY_STOP_TITLE"), screen["dialog title"]);
		Assert.Equal("closed", screen["menu"]);
		Assert.Equal(1f, bgm.volume);
		run("press OK");
		Assert.Equal(GameService.STATE.GAMEOVER, GameService.state);
		assertNoErrors();
	}

	[Fact]
	public void menuRowsOpenLinksMailReviewTutorialAndQuit() {
		startPlaying();
		// The row labels are read by hierarchy path, and the expected texts are in the same order
		// as the row names.
		Assert.Equal(new[] { "Tutorial", "Restore purchases", "Other app 1", "Other app 2" }, new[] { "tutorial", "restore", "jalrara", "garnevia" }
			.Select(r => GameObject.Find("MenuListCanvas/View/ScrollView/List/" + r + "/Label").GetComponent<Text>().text));
		foreach (var row in new[] { "privacy", "tos", "jalrara", "garnevia" }) run("click " + row);
		Assert.Equal(new[] { Define.PRIVACY_URL, Define.TOS_URL, Define.JALRARA_URL, Define.GARNEVIA_URL }, opened);
		run("click mail");
		// The expected mail body fixes version 1.0.0, English and Android, and both the subject
		// and the body are URL-escaped.
		Assert.Equal("mailto:" + Define.MAIL_ADDRESS + "?subject=" + Uri.EscapeDataString(S("WORD_CLAIM")) + "&body="
			+ Uri.EscapeDataString("\n\nversion: 1.0.0\nlang: English\nplatform: Android\napp: " + Define.AN_APP_ID + "\n"), opened.Last());
		run("click review");
		Assert.Equal("[" + S("WORD_REVIEW") + "] [" + S("WORD_CLAIM") + "] [Cancel]", screen["dialog buttons"]);
		run("press " + S("WORD_REVIEW"));
		Assert.Equal(Define.REVIEW_URL, opened.Last());
		// Pressing the review button saves REVIEW_DONE as well as opening the store URL.
		Assert.True(SaveWrapper.getBool(KeyDefine.REVIEW_DONE));
		run("click tutorial");
		run("press OK");
		Assert.Equal(GameService.STATE.TUTORIAL, GameService.state);
		// The interruption row asks for confirmation, and OK then requests that the app quit.
		run("click interruption");
		Assert.Equal(S("DIALOG_PLAY_INTERRUPTION_TITLE"), screen["dialog title"]);
		run("press OK");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void stoneShopRowsBuyTheirOwnPackAndAddStonesOnlyWhenPaid() {
		startPlaying();
		run("click purchase_from_main_screen");
		Assert.Equal("open", screen["item list"]);
		Assert.Equal(new[] { "300 stones", "600 stones", "1050 stones", "2250 stones" },
			screen.Keys.Where(k => k.StartsWith("item ") && k != "item list").Select(k => k.Substring(5)));
		Assert.Equal(S("ITEM_STONE_DESCRIPTION"), screen["item 2250 stones"]);
		run("press 2250 stones");
		// The purchase is logged with its product id but marked unpaid, so it ends with the
		// failure ticker and no stones.
		Assert.Contains("IAP: purchase app.flow.levels.stone04 unpaid", logs);
		Assert.True(waitUntil(() => tickers.Contains(S("TICKER_PURCHASE_EXEC_FAIL")), 20));
		Assert.Equal(0, common.stone.have_count);
		// This marks only the next purchase as paid, so it is called again before the iap row.
		UnityPurchasing.payNextPurchase();
		run("press 600 stones");
		Assert.Equal(600, common.stone.have_count);
		// The count is kept per product id, and "Stone02" is the 600 pack.
		Assert.Equal(1, SaveWrapper.getInt(KeyDefine.PURCHASE_COUNT_ID_ + "Stone02"));
		Assert.Equal(S("TICKER_PURCHASE_STONE_SUCCEED", S("WORD_STONE"), "600"), screen["dialog title"]);
		UnityPurchasing.payNextPurchase();
		run("click iap");
		// The saved count goes from 600 to 900, so the paid purchase from the iap row adds 300
		// stones.
		Assert.Equal(900, SaveWrapper.getInt(KeyDefine.CURRENT_STONE_COUNT));
	}

	[Fact]
	public void restoreOffIosTellsSoAndClosingTheStoreInPurchaseModeReturnsToTheThunderDialog() {
		startPlaying();
		run("click restore");
		// On Android, the platform in the mail body, restore shows a "Not supported" ticker.
		Assert.Contains("Not supported", tickers);
		run("click purchase");
		Assert.Equal("open", screen["item list"]);
		// The store was opened from the purchase row, so closing it also closes the menu and
		// brings back the cannot-move dialog with purchase mode cleared.
		run("click item_close");
		Assert.Equal("closed", screen["menu"]);
		Assert.Equal(S("WORD_CANT_MOVE"), screen["dialog title"]);
		Assert.False(GameService.is_purchase_mode);
	}

	[Fact]
	public void tickersQueueShowAtMostTwoSlideInMoveUpAndLeave() {
		startPlaying();
		// Waiting for startup tickers to clear means only the three messages added below are seen.
		Assert.True(waitUntil(() => tickers == ""));
		foreach (var m in new[] { "one", "two", "three" }) common.ticker.add(m);
		var seen = new List<string>();
		var came = new Dictionary<string, float>();
		var left = new Dictionary<string, float>();
		var ys = new Dictionary<string, List<float>>();
		int most = 0;
		// The loop steps 600 frames one at a time, 60 × 10, long enough for all three tickers to
		// come and leave.
		for (int n = 0; n < 60 * 10; n++) {
			Engine.frame();
			var shown = GameObject.FindGameObjectsWithTag("Ticker").Select(t => t.GetComponent<Ticker>()).ToList();
			// Tickers that are leaving are not counted, so most is the largest number shown at
			// once.
			most = Math.Max(most, shown.Count(t => t.state != Ticker.STATE.FINISING));
			foreach (var t in shown) {
				string text = t.transform.Find("Panel/Text").GetComponent<Text>().text;
				var pos = t.GetComponent<RectTransform>().anchoredPosition;
				if (!seen.Contains(text)) { seen.Add(text); ys[text] = new List<float>(); }
				// Only the first frame in each state is recorded, so left minus came is how long a
				// ticker stayed visible.
				if (t.state == Ticker.STATE.SHOWING && !came.ContainsKey(text)) came[text] = Time.time;
				if (t.state == Ticker.STATE.FINISING && !left.ContainsKey(text)) left[text] = Time.time;
				if (t.state == Ticker.STATE.SHOWING) Assert.Equal(132.5f, pos.x);
				// Each distinct y value is stored once, in the order it first occurs, which
				// records a ticker's moves.
				if (!ys[text].Contains(pos.y)) ys[text].Add(pos.y);
			}
		}
		Assert.Equal(new[] { "one", "two", "three" }, seen);
		Assert.Equal(2, most);
		// "one" stays at 480. "two" enters at 358 and moves up to 480 when "one" leaves. "three"
		// waits for a free slot and stays at 358.
		Assert.Equal(new[] { 480f }, ys["one"]);
		Assert.Equal(358f, ys["two"].First());
		Assert.Equal(480f, ys["two"].Last());
		Assert.Equal(new[] { 358f }, ys["three"]);
		// Each ticker is visible between 2.4 and 3.1 by Time.time.
		foreach (var t in seen) Assert.InRange(left[t] - came[t], 2.4f, 3.1f);
		Assert.Equal("", tickers);
	}

	[Fact]
	public void dialogsShowOneAtATimeAndPassThePressedLabel() {
		startPlaying();
		var pressed = new List<string>();
		foreach (var names in new[] { new[] { "Yes", "No" }, new[] { "Go" } }) {
			var p = DialogManager.createParam();
			p.title = names[0];
			p.buttonNames = names;
			// The last button is the cancel one, so "No" and "Go" are the cancel buttons of their
			// dialogs.
			p.cancel_index = names.Length - 1;
			p.callback = pressed.Add;
			common.dialog.add(p);
		}
		// Only one dialog is built, and it is "Go", the one added last. "Yes/No" comes only after
		// "Go" is pressed.
		Engine.run(1);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DialogUI>());
		Assert.Equal("[Go]", screen["dialog buttons"]);
		run("press Go");
		Assert.Equal("[Yes] [No]", screen["dialog buttons"]);
		run("press No");
		// The callback gets the pressed button's label, in the order pressed.
		Assert.Equal(new[] { "Go", "No" }, pressed);
		Assert.False(screen.ContainsKey("dialog buttons"));
	}

	[Fact]
	public void pauseAndQuitScheduleTwoRemindersInWakingHoursWithTheBestScore() {
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, 1234);
		startPlaying();
		foreach (var command in new[] { "pause", "quit" }) {
			if (command == "quit") {
				// Resuming before quitting removes the reminders set by the pause, so the quit is
				// checked against an empty list.
				run("resume");
				Assert.Empty(Area730.Notifications.AndroidNotifications.scheduled);
			}
			run(command);
			var reminders = Area730.Notifications.AndroidNotifications.scheduled;
			// Each of pause and quit schedules exactly two reminders, with ids 0 and 1.
			Assert.Equal(new[] { 0, 1 }, reminders.Select(r => r.id));
			for (int day = 1; day <= 2; day++) {
				var r = reminders[day - 1];
				Assert.Equal("Best score 1234. Can you beat it?", r.body);
				// Day 1 must fire between about 24 and 40 hours away, and day 2 between about 48
				// and 64, so that a reminder can be moved into waking hours.
				Assert.InRange(r.delay.TotalHours, 24 * day - 0.01, 24 * day + 16);
				// The delay is rounded to whole seconds, so 07:00 can come out a moment early.
				Assert.InRange((DateTime.Now + r.delay).TimeOfDay.TotalHours, 7 - 1 / 60.0, 23);
			}
		}
	}

	[Fact]
	public void shareTakesAScreenshotWithScoreRankUrlAndHashtagAndReturnsToTheGameOverDialog() {
		startPlaying();
		run("click share");
		// The last share line carries the message and, after "image: ", the screenshot path
		// checked below.
		string share = logs.Last(l => l.StartsWith("Share: "));
		Assert.Contains("My score: 0 (Rank: E)", share);
		Assert.Contains("DL:" + Define.SHARE_URL_TEXT, share);
		Assert.Contains("#levels", share);
		Assert.True(File.Exists(share.Substring(share.IndexOf("image: ") + 7)));
		// Sharing from play keeps the game available.
		Assert.True(GameService.is_avalable);
		gameOverByRetry();
		string title = screen["dialog title"];
		// Sharing from the game-over dialog logs a second share and brings the same dialog back.
		run("press Share");
		Assert.Equal(2, logs.Count(l => l.StartsWith("Share: ")));
		Assert.Equal(title, screen["dialog title"]);
	}

	[Fact]
	public void rankingSignsInAndReportsTotalBestAndLowestAtStartAndMenu() {
		SaveWrapper.setInt(KeyDefine.TOTAL_ALL_SCORE, 500);
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, 300);
		SaveWrapper.setInt(KeyDefine.LOWEST_SCORE, 100);
		startPlaying();
		// The saved totals are reported when play starts.
		Assert.Equal(new long[] { 500, 300, 100 }, boards());
		// Only the best score changes, and opening the menu reports it again.
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, 400);
		run("click menu_open");
		Assert.Equal(new long[] { 500, 400, 100 }, boards());
	}

	[Fact]
	public void backKeyAsksToQuitWhilePlayingAndClosesListThenMenu() {
		startPlaying();
		// While playing, back asks to quit, and Cancel keeps the game in PLAYING.
		run("back");
		Assert.Equal(S("DIALOG_PLAY_INTERRUPTION_TITLE"), screen["dialog title"]);
		run("press Cancel");
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
		run("click purchase_from_main_screen");
		// Back closes the innermost open layer first: the item list, then the menu, then it asks
		// to quit.
		run("back");
		Assert.Equal("closed", screen["item list"]);
		Assert.Equal("open", screen["menu"]);
		run("back");
		Assert.Equal("closed", screen["menu"]);
		run("back");
		run("press OK");
		Assert.True(Engine.quitRequested);
	}

	// Offline at start, the interstitial is set up once the network is back.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void interstitialLoadsAtGameOverAndShowsBeforeTheNextGame(bool offlineAtStart) {
		// When offline at start, the network comes back before the game over, so the interstitial
		// can still load there.
		if (offlineAtStart) Application.internetReachability = NetworkReachability.NotReachable;
		startPlaying();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		gameOverByRetry();
		Assert.Contains("Load Interstitial", logs);
		int shown = logs.Count(l => l.Contains("interstitial") && l.Contains("shown"));
		// At game over the interstitial is only loaded, not shown.
		Assert.Equal(0, shown);
		run("press " + S("WORD_RETRY"));
		Assert.True(waitUntil(() => GameService.state == GameService.STATE.PLAYING, 15));
		int at = logs.FindIndex(l => l.Contains("interstitial") && l.Contains("shown and closed"));
		// The index must be at least 0, which means the ad was shown, and at or before the last
		// log line that starts with the marker text. The ad therefore closes before the next game
		// builds its board.
		Assert.InRange(at, 0, logs.FindLastIndex(l => l.StartsWith("新規ブロックリスト作成開始")));
		Assert.DoesNotContain("..", screen["row 0"]);
	}

	[Fact]
	public void rewardedVideoPaysTheThunderAndFiveStones() {
		startPlaying();
		// A 5 by 5 board of the same R1 block leaves no move, which brings up the cannot-move
		// dialog.
		setBoard("R1 R1 R1 R1 R1", "R1 R1 R1 R1 R1", "R1 R1 R1 R1 R1", "R1 R1 R1 R1 R1", "R1 R1 R1 R1 R1");
		Assert.True(waitUntil(() => screen.TryGetValue("dialog title", out var t) && t == S("WORD_CANT_MOVE")));
		run("press " + S("USE_THUNDER_VIDEO_BUTTON"));
		// The thunder video's effect counts as done when exactly seven cells read Y1 across all
		// rows.
		Assert.True(waitUntil(() => screen.Where(l => l.Key.StartsWith("row ")).Sum(l => l.Value.Split(' ').Count(c => c == "Y1")) == 7, 20));
		Assert.Equal(1, logs.Count(l => l.StartsWith("AdMob: reward video shown")));
		Assert.Equal(0, common.stone.have_count);
		// A score of 2500 at game over offers the five-stone reward button.
		common.score.current_score = 2500;
		common.game.gameOver();
		string reward = S("REWARD_STONE_BUTTON", S("WORD_STONE"), "5");
		Assert.True(waitUntil(() => screen.TryGetValue("dialog buttons", out var b) && b.Contains(reward)));
		run("press " + reward);
		Assert.Equal(2, logs.Count(l => l.StartsWith("AdMob: reward video shown")));
		// There are eight stones in all: the video's five on top of three others.
		Assert.Equal(3 + 5, common.stone.have_count);
		// After the reward is paid, its button is not offered again.
		Assert.DoesNotContain(reward, screen["dialog buttons"]);
		// A manager made after this one is gone (a scene reload) hears the ad itself.
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<AdMobRewardManager>());
		// Destroy takes effect at the end of a frame, so a frame is run before the new manager is
		// made.
		Engine.frame();
		var again = new GameObject("again").AddComponent<AdMobRewardManager>();
		again.init();
		bool? rewarded = null;
		again.Show(r => rewarded = r);
		Assert.True(rewarded);
	}

	[Fact]
	public void analyticsConnectsWithTheBootScreenAndPushIsInitialised() {
		startPlaying();
		Assert.Contains("Analytics: connect " + Define.GOOGLE_ANALYTICS_ID + " for Levels 1.0.0", logs);
		Assert.Contains("Analytics: app view /boot/", logs);
		Assert.Contains("OneSignal: init android-onesignal-id (project gms-app-id)", logs);
	}

	[Fact]
	public void japaneseLabelsAndFontsFollowTheLanguage() {
		// LANG is set before the scene starts, so labels, fonts and the dialog's cancel label all
		// load in Japanese.
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		startPlaying();
		var label = GameObject.Find("MenuListCanvas/View/ScrollView/List/privacy/Label").GetComponent<Text>();
		Assert.Equal("プライバシーポリシー", label.text);
		Assert.Equal("ja", label.font.name);
		run("click purchase_from_main_screen");
		Assert.Equal("ja", GameObject.Find("ItemListCanvas/View/List/BasicRow(Clone)/Name").GetComponent<Text>().font.name);
		Assert.Equal("キャンセル", DialogManager.CANCEL);
	}

	[Fact]
	public void screenHelpersIndicatorHiderDebugRowsAndHand() {
		play();
		var panel = GameObject.Find("UntouchablePanel");
		// No touch-blocking panel exists until the indicator starts.
		Assert.Null(panel);
		common.indicator.start();
		// Half a second after start, the loading image is fully opaque and the panel blocks
		// touches.
		Engine.run(0.5f);
		Assert.Equal(1f, GameObject.Find("Loading").GetComponent<Image>().color.a);
		Assert.NotNull(GameObject.Find("UntouchablePanel"));
		common.indicator.stop();
		// About a second after stop, the image has faded to transparent and the panel is removed.
		Engine.run(1.1f);
		Assert.Equal(0f, GameObject.Find("Loading").GetComponent<Image>().color.a);
		Assert.Null(GameObject.Find("UntouchablePanel"));
		Assert.Equal("bgm on, sound on, vibration on", screen["switches"]);
		// None of the three debug rows exist in this build.
		foreach (var row in new[] { "adtype", "adshow", "thunder" }) Assert.Null(GameObject.Find("ScrollView/List/" + row));
		// A mouse at (420, 768) on screen must put the hand at (1, 2, 0) in world space after one
		// frame.
		Input.setMousePosition(new Vector3(420, 768, 0));
		Engine.frame();
		Assert.Equal(new Vector3(1, 2, 0), GameObject.Find("Hand").transform.position);
	}

	[Fact]
	public void iconCheckShowsEveryPanelIconInTurn() {
		Engine.loadScene("icon_check");
		var icon = GameObject.Find("TestBlock/Icon").GetComponent<SpriteRenderer>();
		var panels = new PanelMasterTable();
		panels.Load();
		var shown = new List<string>();
		// The quarter-second offset makes each half-second sample fall inside one icon's turn, so
		// icons are expected in table order.
		Engine.run(0.25f);
		foreach (var p in panels.All) {
			Engine.run(0.5f);
			shown.Add(icon.sprite.name);
		}
		Assert.Equal(panels.All.Select(p => p.img), shown);
	}

	[Fact]
	public void utilitiesMoneyTimeFilesAndMasters() {
		GameMoney.Set(10);
		GameMoney.Add(5);
		// Using 16 out of 15 fails and leaves the balance unchanged, so using 15 then succeeds and
		// leaves 0.
		Assert.False(GameMoney.Use(16));
		Assert.True(GameMoney.Use(15));
		Assert.Equal(0m, GameMoney.Get());
		// The save time is stored as a DateTime.ToBinary string 90 seconds in the past, and about
		// 90 seconds must be read back.
		PlayerPrefs.SetString("last", DateTime.Now.AddSeconds(-90).ToBinary().ToString());
		Assert.InRange(TimeManager.getPassedSecFromLastSaveDate("last"), 89.9, 91);
		FileController.Save("board", new List<int> { 3, 1, 2 });
		// The list round-trips through a file with its order kept.
		Assert.Equal(new List<int> { 3, 1, 2 }, FileController.Load<List<int>>("board"));
		// One day is 24 × 60 × 60 = 86400 seconds.
		Assert.Equal(86400, TimeClass.getSecondsByDays(1));
		var strings = new StringMasterTable();
		strings.Load();
		Assert.Equal("OK", strings.get("WORD_OK").en);
	}
}
