// The rules the screens and services rest on: their branches, edges and
// error paths, related cases grouped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Sick;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static ScreenHelp;

/// <summary>
/// The tests share the helpers and state inherited from GameTest, such as common, logs, screen,
/// start, startPlaying and run. Groups sit under the dashed headings.
/// </summary>
public class ServiceTests : GameTest
{
	//---------- consent ----------

	[Theory]
	[InlineData(true, "en_US.UTF-8", "")]
	[InlineData(false, "ja_JP.UTF-8", "")]
	[InlineData(false, "en_US.UTF-8", "kr")]
	public void consentIsSkippedWhenSavedOrForAsianLanguages(bool agreed, string lang, string selected) {
		// Each case gives one reason to skip. The first has a saved agreement with an English
		// locale, the second only a Japanese LANG, and the third only a saved "kr" selection over
		// an English locale.
		Environment.SetEnvironmentVariable("LANG", lang);
		SaveWrapper.setBool(KeyDefine.IS_AGREED_POLICY, agreed);
		SaveWrapper.setString(KeyDefine.SELECTED_LANG, selected);
		var printed = start("agreement");
		// Even when the dialog is skipped, the agreement screen must still go on and create the
		// GameService object.
		Assert.DoesNotContain("dialog", printed);
		Assert.NotNull(GameObject.Find("GameService"));
	}

	//---------- stones and money ----------

	[Theory]
	[InlineData(99990, 20, 99999)]
	[InlineData(5, -10, 0)]
	[InlineData(5, 3, 8)]
	public void stonesStayWithinZeroAndTheMaximum(int have, int gain, int expected) {
		startPlaying();
		common.stone.have_count = have;
		// A negative gain goes to use as a positive amount. So in the case (5, -10), 10 is removed
		// from 5 and the expected result is the floor 0, not -5. The case (99990, 20) shows the
		// cap, 99999 instead of 100010.
		if (gain >= 0) common.stone.gain(gain); else common.stone.use(-gain);
		Assert.Equal(expected, common.stone.have_count);
		// The saved count must already match right after gain or use, with no separate save step.
		Assert.Equal(expected, SaveWrapper.getInt(KeyDefine.CURRENT_STONE_COUNT));
		// The on-screen count is only compared after the engine has run for a second.
		Engine.run(1);
		Assert.Equal(expected.ToString(), screen["stone"]);
	}

	[Fact]
	public void gameMoneyAddsUpToItsMaximumAndRefusesToGoBelowZero() {
		// Money starts at zero in a fresh test.
		Assert.Equal(0m, GameMoney.Get());
		GameMoney.Set(99989999999999999999m);
		GameMoney.Add(5);
		// Adding 5 would give 99990000000000000004, so the expected value shows that the sum is
		// clamped to the maximum.
		Assert.Equal(99990000000000000000m, GameMoney.Get());
		GameMoney.Set(3);
		// Unlike stones, an overdraft is refused: Use returns false and the balance stays at 3
		// instead of dropping to zero.
		Assert.False(GameMoney.Use(4));
		Assert.Equal(3m, GameMoney.Get());
	}

	[Theory]
	[InlineData(0, "Stone01", 300)]
	[InlineData(1, "Stone02", 600)]
	[InlineData(2, "Stone03", 1050)]
	[InlineData(3, "Stone04", 2250)]
	public void eachPaidPackAddsItsStonesAndCountsThePurchase(int index, string id, int stones) {
		startPlaying();
		UnityPurchasing.payNextPurchase();
		// The pack is picked by its position in getList, so each case's index and product id must
		// follow that list's order.
		common.purchase.purchase(common.purchase.getList()[index]);
		Assert.Equal(stones, common.stone.have_count);
		// The purchase counter key is the prefix plus the product id, and one purchase makes it 1.
		Assert.Equal(1, SaveWrapper.getInt(KeyDefine.PURCHASE_COUNT_ID_ + id));
		Assert.True(GameService.is_avalable);
	}

	//---------- strings ----------

	[Fact]
	public void stringsFillPlaceholdersAndExpandMarkers() {
		Assert.Equal("+5 Stones", S("TICKER_RARE_DEFEAT02", "Stones", "5"));
		// With the second argument missing, its placeholder [p2] stays in the text as written.
		Assert.Equal("+[p2] Stones", S("TICKER_RARE_DEFEAT02", "Stones"));
		// A "<br>" inside an argument is kept as plain text and is not expanded.
		Assert.Equal("Buy a<br>b", S("WORD_BUY", "a<br>b"));
		Assert.Equal("Enjoying the game?\nPlease write a review or send us your feedback.", S("MESSAGE_REVIEW_ASK"));
		Assert.Equal("The higher the level, the more it is worth.", S("TUTORIAL_LEVELUP_AFTER01"));
		// An unknown key yields an empty string rather than the key or an exception.
		Assert.Equal("", S("NO_SUCH_KEY"));
	}

	[Theory]
	[InlineData("ja", "[p1]を買う")]
	[InlineData("en", "Buy [p1]")]
	[InlineData("xx", "Buy [p1]")]
	public void stringsFollowTheLanguage(string lang, string expected) {
		SaveWrapper.setString(KeyDefine.SELECTED_LANG, lang);
		// The saved language only takes effect after refreshLang. The case "xx" shows that an
		// unknown code falls back to the English text.
		StringManager.refreshLang();
		Assert.Equal(expected, S("WORD_BUY"));
	}

	[Fact]
	public void labelsFillTheirArgumentsAndFollowALanguageChange() {
		startPlaying();
		var go = new GameObject("Label");
		go.AddComponent<Text>();
		var label = go.AddComponent<TextStringReplacer>();
		label.string_key = "WORD_BUY";
		label.replace_args = new[] { "gems" };
		// The label is filled only after a frame runs, and replace_args fills the key's
		// placeholder.
		Engine.frame();
		Assert.Equal("Buy gems", go.GetComponent<Text>().text);
		SaveWrapper.setString(KeyDefine.SELECTED_LANG, "ja");
		StringManager.refreshLang();
		// After the language change, the label rewrites itself on the onLanguageChanged
		// notification and keeps its argument "gems".
		NotificationCenter.DefaultCenter.PostNotification(common, "onLanguageChanged");
		Assert.Equal("gemsを買う", go.GetComponent<Text>().text);
	}

	[Theory]
	[InlineData("ja", "ja")]
	[InlineData("en", "en")]
	[InlineData("kr", "noto")]
	[InlineData("fr", "default")]
	public void fontsFollowTheLanguageButKeepTheCommonFont(string lang, string font) {
		SaveWrapper.setString(KeyDefine.SELECTED_LANG, lang);
		// Three texts: one already using commonFont, one with no font and one using Arial. Only
		// the first must keep its font. The other two take the language font: "kr" maps to noto,
		// and "fr" falls back to default.
		var texts = new[] { "commonFont", null, "Arial" }.Select(name => {
			var t = new GameObject("T").AddComponent<Text>();
			t.font = name == null ? null : Resources.Load<Font>("Font/" + name);
			return t;
		}).ToList();
		var go = new GameObject("Fonts");
		// The object stays inactive until every font field is set, so the replacer does its work
		// only on SetActive(true) and sees complete fields.
		go.SetActive(false);
		var replacer = go.AddComponent<FontReplacer>();
		replacer.defaultFont = Resources.Load<Font>("Font/default");
		replacer.notoFont = Resources.Load<Font>("Font/noto");
		replacer.jaFont = Resources.Load<Font>("Font/ja");
		replacer.enFont = Resources.Load<Font>("Font/en");
		go.SetActive(true);
		Assert.Equal(new[] { "commonFont", font, font }, texts.Select(t => t.font.name));
		// Every case also expects a logged font-missing error.
		Assert.Contains(logs, l => l.StartsWith("error: font missing!!!"));
	}

	//---------- master CSV ----------

	public class Row : MasterBase
	{
		/// <summary>
		/// Properties are matched to CSV header names, so the extra "unused" column has no property
		/// and is ignored.
		/// </summary>
		public int id { get; set; }
		public string name { get; set; }
		public float rate { get; set; }
	}

	[Fact]
	public void csvRowsLoadByHeaderAndBadRowsAreDropped() {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Test");
		// A unique file name keeps runs from colliding, and the finally block deletes the file.
		string name = "rows" + Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, name + ".csv"),
			"id,name,rate,unused\r\n1,alpha,1.5,x\r\n\r\n2,short,\r\n,beta,,y\r\nnocomma\r\n4,a,b,c,d\r\n");
		try {
			var table = new MasterTableBase<Row>();
			// A device whose culture writes decimals with a comma still reads the dots.
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// The culture is restored in finally so later tests are not left running under de-DE.
			try { table.Load("Test/" + name); } finally { CultureInfo.CurrentCulture = culture; }
			Assert.Equal(new[] { "1 alpha 1.5", "0 beta 0" }, table.All.Select(r => r.id + " " + r.name + " " + r.rate));
			Assert.Equal(new[] { "warning: can't load: 2,short,", "warning: can't load: 4,a,b,c,d" }, logs.Where(l => l.StartsWith("warning")));
		} finally {
			File.Delete(Path.Combine(dir, name + ".csv"));
		}
	}

	//---------- notifications and time ----------

	[Theory]
	[InlineData("2024-03-10 06:59:59", "2024-03-10 07:00:00")]
	[InlineData("2024-03-10 00:00:00", "2024-03-10 07:00:00")]
	[InlineData("2024-03-10 07:00:00", "2024-03-10 07:00:00")]
	[InlineData("2024-03-10 22:59:59", "2024-03-10 22:59:59")]
	[InlineData("2024-03-10 23:00:00", "2024-03-11 07:00:00")]
	[InlineData("2024-12-31 23:30:00", "2025-01-01 07:00:00")]
	[InlineData("2024-02-28 23:10:10", "2024-02-29 07:00:00")]
	public void notificationTimesMoveIntoSevenToTwentyThree(string at, string expected) {
		// Times before 7:00 move to 7:00 the same day, and 22:59:59 stays unchanged. From 23:00
		// on, the time moves to 7:00 the next day, across a year end and into 29 February of the
		// leap year 2024.
		Assert.Equal(DateTime.Parse(expected), TimeClass.getSafeDateTime(DateTime.Parse(at)));
	}

	[Theory]
	[InlineData(60)]
	[InlineData(86400)]
	[InlineData(3600 * 12)]
	public void safeSecondsLandInWakingHours(int seconds) {
		var now = DateTime.Now;
		int safe = TimeClass.getSafeSec(seconds);
		// getSafeSec reads the clock itself and rounds to whole seconds: compare within 2 s.
		var safeDay = TimeClass.getSafeDateTime(now.AddSeconds(seconds));
		Assert.InRange(safeDay.Hour, 7, 22);
		Assert.InRange((safeDay - now.AddSeconds(safe)).TotalSeconds, -2, 2);
	}

	[Theory]
	[InlineData(false, 500, null)]
	[InlineData(true, 0, "Your panels are waiting. Come and play!")]
	public void remindersNeedAllGoalsDoneAndSayWithoutAScore(bool done, int best, string text) {
		startPlaying();
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS, done);
		SaveWrapper.setInt(KeyDefine.HIGH_SCORE, best);
		// Pausing is what schedules the reminders. Completed goals are required, and a best score
		// of 0 selects the wording without a score, sent twice.
		run("pause");
		var reminders = Area730.Notifications.AndroidNotifications.scheduled;
		Assert.Equal(text == null ? new string[0] : new[] { text, text }, reminders.Select(r => r.body));
	}

	[Fact]
	public void timeClassRoundsSecondsKeepsSavedDatesAndRefusesBadOnes() {
		var t = new DateTime(2024, 1, 1, 12, 0, 0);
		// 90.4 gives 90 and -90.6 gives -91. That is rounding to the nearest second, since
		// truncation would give -90.
		Assert.Equal(90, TimeClass.getPassedSeconds(t.AddSeconds(90.4), t));
		Assert.Equal(-91, TimeClass.getPassedSeconds(t.AddSeconds(-90.6), t));
		Assert.True(TimeClass.convertTimeInfo(new DateTime(2024, 2, 29)).is_leap_year);
		Assert.False(TimeClass.convertTimeInfo(new DateTime(2023, 3, 1)).is_leap_year);
		var info = TimeClass.convertTimeInfo(t);
		info.month = 2;
		info.day = 30;
		// Month 2 with day 30 is not a real date, so the conversion throws instead of rolling
		// over.
		Assert.Throws<ArgumentOutOfRangeException>(() => TimeClass.convertDateTimeFromTimeInfo(info));
		var now = DateTime.Now;
		TimeClass.saveDateTime("when", now);
		// DateTime equality compares ticks only, which is why Kind is checked separately on the
		// next line.
		Assert.Equal(now, TimeClass.loadDateTime("when"));
		Assert.Equal(DateTimeKind.Local, TimeClass.loadDateTime("when").Kind);
		// The one-argument overload measures against the current clock, and the 29 to 31 range
		// absorbs the time between the calls.
		Assert.InRange(TimeClass.getPassedSeconds(now.AddSeconds(-30)), 29, 31);
		// A key that was never saved throws FormatException and logs "null string!".
		Assert.Throws<FormatException>(() => TimeClass.loadDateTime("never"));
		Assert.Contains("error: null string!", logs);
		// 2 hours give 7200 and 2 minutes give 120.
		Assert.Equal(7200 + 120, TimeClass.getSecondsByHours(2) + TimeClass.getSecondsByMinutes(2));
	}

	[Fact]
	public void timeManagerStartsAnUnsavedDateNowAndFileLoadOfNothingIsDefault() {
		// Reading an unsaved key stores the current time under it, so about zero seconds have
		// passed and the key now exists.
		Assert.InRange(TimeManager.getPassedSecFromLastSaveDate("first"), -1, 1);
		Assert.True(PlayerPrefs.HasKey("first"));
		Assert.Null(FileController.Load<List<int>>("none"));
		// Loading a missing file gives the type's default: null for a list and 0 for an int.
		Assert.Equal(0, FileController.Load<int>("none"));
	}

	//---------- dialogs ----------

	DialogUI _show(string[] names, int cancel, Action<string> callback = null) {
		var p = DialogManager.createParam();
		p.buttonNames = names;
		p.cancel_index = cancel;
		p.callback = callback;
		common.dialog.add(p);
		// Half a second of engine time lets the queued dialog appear before it is looked up.
		Engine.run(0.5f);
		return UnityEngine.Object.FindObjectOfType<DialogUI>();
	}

	List<Transform> _buttons(DialogUI ui) {
		// Only active children that carry a Button are counted, in the Container's child order.
		return ui.transform.Find("Container").Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Button>() != null).ToList();
	}

	[Theory]
	[InlineData(-1, "BLUE BLUE BLUE")]
	[InlineData(0, "RED BLUE BLUE")]
	[InlineData(2, "BLUE BLUE RED")]
	public void onlyTheCancelButtonIsRed(int cancel, string colours) {
		startPlaying();
		var ui = _show(new[] { "a", "b", "c" }, cancel);
		// A cancel index of -1 means no cancel button, so all three are blue. Every label stays
		// white either way.
		Assert.Equal(colours, string.Join(" ", _buttons(ui).Select(b => b.GetComponent<Image>().color == Pallete.RED ? "RED" : b.GetComponent<Image>().color == Pallete.BLUE ? "BLUE" : "?")));
		Assert.All(_buttons(ui), b => Assert.Equal(Pallete.WHITE, b.GetComponentInChildren<Text>().color));
	}

	[Fact]
	public void dialogsShrinkLongLabelsHideMissingPartsAndCallBackOnce() {
		startPlaying();
		Assert.Equal(new[] { "OK" }, DialogManager.createParam().buttonNames);
		var pressed = new List<string>();
		// Label lengths 13, 14, 17 and 20 give font sizes normal, 80, 70 and 60. So 13 characters
		// still fit, and each longer band gets a smaller size.
		var names = new[] { new string('a', 13), new string('b', 14), new string('c', 17), new string('d', 20) };
		var ui = _show(names, -1, pressed.Add);
		var buttons = _buttons(ui);
		int normal = buttons[0].GetComponentInChildren<Text>().fontSize;
		Assert.Equal(new[] { normal, 80, 70, 60 }, buttons.Select(b => b.GetComponentInChildren<Text>().fontSize));
		// No title or message was set, so their parts stay hidden.
		Assert.False(screen.ContainsKey("dialog title") || screen.ContainsKey("dialog message"));
		Assert.False(ui.transform.Find("Container/Image").gameObject.activeSelf);
		var button = buttons[1].GetComponent<Button>();
		// The button is pressed twice, checking enabled before each press, yet only one callback
		// may reach pressed.
		for (int n = 0; n < 2; n++) if (button.enabled) button.onClick.Invoke();
		Engine.run(1);
		Assert.Equal(new[] { names[1] }, pressed);
		// After the press and a second of run time, the dialog is gone.
		Assert.Null(UnityEngine.Object.FindObjectOfType<DialogUI>());
	}

	//---------- tickers ----------

	[Theory]
	[InlineData(-1, 480)]
	[InlineData(0, 480)]
	[InlineData(1, 358)]
	[InlineData(5, 358)]
	public void tickerSlotsAreTheTopTwo(int count, float y) {
		startPlaying();
		// A count of zero or less maps to the top slot at 480, and any higher count maps to 358.
		Assert.Equal(y, common.ticker.convertYPosition(count));
	}

	[Fact]
	public void tickersAreRefusedWhileTwoShowAndEmptyOnesDropped() {
		startPlaying();
		// The tickers shown at startup must clear first so that the counts below start from zero.
		Assert.True(waitUntil(() => GameObject.FindGameObjectsWithTag("Ticker").Length == 0));
		var ticker = common.ticker;
		// attachShowingCount clamps: 5 becomes 2, and later -7 becomes 0. At two showing, add logs
		// MAX_REQUEST and drops the text.
		ticker.attachShowingCount(5);
		Assert.Equal(2, ticker.showing_count);
		ticker.add("lost");
		Assert.Contains("error: Ticker MAX_REQUEST!", logs);
		ticker.attachShowingCount(-7);
		Assert.Equal(0, ticker.showing_count);
		// An empty text is dropped, so only "kept" shows.
		ticker.add("");
		ticker.add("kept");
		Engine.run(2);
		Assert.Equal(new[] { "kept" }, GameObject.FindGameObjectsWithTag("Ticker").Select(t => t.transform.Find("Panel/Text").GetComponent<Text>().text));
	}

	//---------- menu, back key, ranking, analytics, hider ----------

	[Fact]
	public void buttonsAreRefusedWhileTheMenuIsOpenAndRetryAsksOnce() {
		startPlaying();
		run("click menu_open");
		// With the menu open, share is ignored and nothing is logged.
		run("click share");
		Assert.DoesNotContain(logs, l => l.StartsWith("Share: "));
		var ui = common.ui;
		ui.onButtonClick("retry");
		// Retry is clicked twice, but only one confirm dialog comes up. Cancelling it closes
		// everything and leaves the game playing.
		ui.onButtonClick("retry");
		Engine.run(1);
		run("press Cancel");
		Engine.run(1);
		Assert.False(screen.ContainsKey("dialog title"));
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
	}

	[Fact]
	public void aHeldBackKeyAsksToQuitOnce() {
		startPlaying();
		// Holding Escape for 0.4 s opens a single quit dialog. Cancelling it closes the dialog
		// without requesting quit.
		Input.setKey(KeyCode.Escape, true);
		Engine.run(0.4f);
		Input.setKey(KeyCode.Escape, false);
		run("press Cancel");
		Assert.False(screen.ContainsKey("dialog title"));
		Assert.False(Engine.quitRequested);
	}

	[Theory]
	[InlineData(false, "-1 -1 -1")]
	[InlineData(true, "500 -1 -1")]
	public void rankingWaitsForTheTutorialAndSkipsUnsavedScores(bool tutorialDone, string expected) {
		SaveWrapper.setBool(KeyDefine.IS_AGREED_POLICY, true);
		SaveWrapper.setBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, tutorialDone);
		SaveWrapper.setInt(KeyDefine.TOTAL_ALL_SCORE, 500);
		start("main");
		Engine.run(3);
		run("click menu_open");
		Assert.Equal("open", screen["menu"]);
		// Until the tutorial is done, all three entries stay -1. After it, only the first takes
		// the saved 500.
		Assert.Equal(expected, string.Join(" ", boards()));
	}

	[Fact]
	public void analyticsConnectsOnce() {
		startPlaying();
		// A second init after startup must not reconnect or log the boot view again.
		Tack.GoogleAnalyticsService.Instance.init();
		Assert.Single(logs, l => l.StartsWith("Analytics: connect"));
		Assert.Single(logs, l => l == "Analytics: app view /boot/");
	}

	[Theory]
	[InlineData(false, true, false)]
	[InlineData(true, false, true)]
	public void uiHiderHidesOnTheNamedPlatform(bool ios, bool android, bool shown) {
		var go = new GameObject("Row");
		go.SetActive(false);
		var hider = go.AddComponent<UIHider>();
		hider.hideIOS = ios;
		hider.hideAndroid = android;
		go.SetActive(true);
		// The expected result follows hideAndroid alone, so these cases run as Android.
		Assert.Equal(shown, go.activeSelf);
	}
}
