// The scenes and prefabs of the start: every object, path, name, tag, component and inspector
// value the scripts look up, built in code as a scene file would hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Sick;
using ObroLin;

/// <summary>
/// Builds each scene and prefab in code through obj and ui, which add components in the order
/// given; the hierarchy names and paths here are what Commands and the game's scripts look up, so
/// renaming an object breaks those lookups.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These keys are registered as prefabs and the same strings are handed to Resources.Load in
	/// main, so register has to run before main is built, as Program does.
	/// </summary>
	public const string BLOCK = "Prefab/Block";
	public const string TICKER = "Prefab/UIs/Ticker";
	public const string AD_SETTING = "Prefab/AdSetting";

	// Registers the scenes agreement, main and icon_check and every prefab with the engine.
	public static void register() {
		// Scenes are stored as builder methods; nothing is built until Engine loads one by name.
		Engine.registerScene("agreement", agreement);
		Engine.registerScene("main", main);
		Engine.registerScene("icon_check", iconCheck);

		Engine.registerPrefab(BLOCK, block);
		Engine.registerPrefab(TICKER, ticker);
		Engine.registerPrefab(AD_SETTING, adSetting);
		Engine.registerPrefab("Prefab/UIs/DialogView", dialogView);
		Engine.registerPrefab("Prefab/UIs/BasicRow", basicRow);
		// Effect prefabs have no builder method of their own; each lambda builds a fresh object
		// when called.
		Engine.registerPrefab("Prefab/effect/RedSquare", () => obj(null, "RedSquare", typeof(ParticleSystem)));
		Engine.registerPrefab("Prefab/effect/YellowSquare", () => obj(null, "YellowSquare", typeof(SpriteRenderer), typeof(YellowParticle)));
		Engine.registerPrefab("Prefab/effect/ThunderParticle", () => obj(null, "ThunderParticle", typeof(SpriteRenderer), typeof(ThunderParticle)));
		Engine.registerPrefab("Prefab/Tutorial/Hand", () => obj(null, "Hand", typeof(SpriteRenderer), typeof(TutorialHand)));
		Engine.registerPrefab("Prefab/Tutorial/Arrow", () => obj(null, "Arrow", typeof(SpriteRenderer), typeof(TutorialArrow)));
	}

	//---------- scenes ----------

	public static void agreement() {
		// Every scene starts with the camera, which Commands needs through Camera.main to turn
		// block positions into swipe points.
		camera();
		var canvases = obj(null, "Canvases");
		ui(canvases, "DialogCanvas", typeof(Canvas));
		// The agreement scene holds only a dialog canvas and the Agreement object with its
		// DialogManager.
		obj(null, "Agreement", typeof(DialogManager), typeof(Agreement));
	}

	public static void iconCheck() {
		camera();
		// A bare object with no GameService component, so snapshot prints no state line in this
		// scene.
		obj(null, "GameService");
		obj(null, "CommonClasses", typeof(CommonClasses), typeof(MasterManager));
		var testBlock = obj(null, "TestBlock", typeof(SpriteRenderer));
		// snapshot finds this as TestBlock/Icon and prints its sprite's name.
		obj(testBlock, "Icon", typeof(SpriteRenderer));
		obj(null, "DebugTest", typeof(DebugTest));
	}

	public static void main() {
		camera();

		// Awake runs once the whole scene is built, in the order the components are added here.
		var canvases = obj(null, "Canvases");
		uiCanvas(canvases);
		menuListCanvas(canvases);
		itemListCanvas(canvases);
		var dialogCanvas = ui(canvases, "DialogCanvas", typeof(Canvas));
		text(dialogCanvas, "ShareCredit");

		image(null, "Loading");
		ui(null, "UntouchablePanel", typeof(Image));
		obj(null, "Confetti", typeof(ParticleSystem));
		var ends = obj(null, "EndPositions");
		// Fixed world points at y 4.2: the score point at x 0, the stone point at x 2.2.
		obj(ends, "ScorePosition").transform.position = new Vector3(0f, 4.2f, 0f);
		obj(ends, "StonePosition").transform.position = new Vector3(2.2f, 4.2f, 0f);
		obj(null, "TutorialObjects");
		// This object is handed to BlockMover and BlockDragger below; Commands reads blocks from
		// its direct children.
		var blockList = obj(null, "BlockList");
		obj(null, "Hand", typeof(SpriteRenderer), typeof(DisplayHand));

		obj(null, "GameService", typeof(GameService));

		var ad = obj(null, "ADService", typeof(ADService)).GetComponent<ADService>();
		// Fields are filled right after AddComponent; since Awake runs only once the whole scene
		// is built, each component's Awake already sees these values.
		ad.ad_setting_prefab_list = new GameObject[] { Resources.Load<GameObject>(AD_SETTING) };

		var bc = obj(null, "BlockClasses", typeof(BlockClasses), typeof(ThunderManager));
		obj(bc, "BlockManager", typeof(BlockManager));
		obj(bc, "BlockDesigner", typeof(BlockDesigner));
		obj(bc, "BlockGenerator", typeof(BlockGenerator)).GetComponent<BlockGenerator>().BlockPrefab = Resources.Load<GameObject>(BLOCK);
		obj(bc, "BlockAnimator", typeof(BlockAnimator));
		obj(bc, "BlockLeveler", typeof(BlockLeveler));
		// BlockMover takes blockList as a public field; BlockDragger's, on the next line, goes
		// through set, which reaches non-public fields.
		obj(bc, "BlockMover", typeof(BlockMover)).GetComponent<BlockMover>().blockList = blockList;
		set(obj(bc, "BlockDragger", typeof(BlockDragger)).GetComponent<BlockDragger>(), "blockList", blockList);

		// All shared managers sit on one CommonClasses object, added in this order; button
		// listeners and Commands look UIManager up here.
		var common = obj(null, "CommonClasses", typeof(CommonClasses),
			typeof(ScoreModel), typeof(RecordModel), typeof(UIManager), typeof(GestureManager),
			typeof(SoundManager), typeof(MusicManager), typeof(TickerManager), typeof(PurchaseManager),
			typeof(TutorialManager), typeof(DialogManager), typeof(BasicRowManager), typeof(Indicator),
			typeof(StoneModel), typeof(MailService), typeof(UnlockManager), typeof(MasterManager),
			typeof(FileController), typeof(NetworkManager), typeof(MissionManager), typeof(AdMobManager),
			typeof(ParticleManager), typeof(ReviewManager), typeof(MainMenuManager), typeof(FontReplacer),
			typeof(CrossPlatformPushNotificationController), typeof(PushNotificationManager),
			typeof(AdMobRewardManager));
		// Both prefabs come from keys registered in register.
		common.GetComponent<TickerManager>().tickerPrefab = Resources.Load<GameObject>(TICKER);
		common.GetComponent<TutorialManager>().BlockPrefab = Resources.Load<GameObject>(BLOCK);
		var fonts = common.GetComponent<FontReplacer>();
		// Fonts load from Resources under Font/ by name.
		fonts.defaultFont = font("default");
		fonts.notoFont = font("noto");
		fonts.jaFont = font("ja");
		fonts.enFont = font("en");
		var push = common.GetComponent<CrossPlatformPushNotificationController>();
		push._IOSOneSignalId = "ios-onesignal-id";
		push._androidOneSignalId = "android-onesignal-id";
		push._gmsAppId = "gms-app-id";
	}

	static void uiCanvas(GameObject canvases) {
		// These paths match snapshot's lookups, e.g. UICanvas/Scores/CurrentScore is printed as
		// "score".
		var canvas = ui(canvases, "UICanvas", typeof(Canvas));

		var records = ui(canvas, "Records");
		records.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1455);
		// count adds ShowCountCycle to the Text, so the shown number can roll to a new value.
		count(text(ui(records, "HighScore"), "Text", "0"));
		foreach (var name in new[] { "Red", "Blue", "Yellow" }) {
			var record = ui(records, name);
			image(record, "Icon");
			// The three colour records start at "1", the other records at "0".
			text(record, "Text", "1");
		}
		foreach (var name in new[] { "Defeat", "Get", "Turn" }) {
			text(ui(records, name), "Text", "0");
		}

		var scores = ui(canvas, "Scores");
		count(text(scores, "CurrentScore", "0"));
		count(text(scores, "TotalScore", "0"));
		// The Stone button sends purchase_from_main_screen; its Text child is what snapshot prints
		// as "stone".
		count(text(button(scores, "Stone", "purchase_from_main_screen"), "Text", "0"));

		var buttons = ui(canvas, "Buttons");
		image(button(buttons, "MenuButton", "menu_open"), "Icon");
		image(button(buttons, "ShareButton", "share"), "Icon");
		image(buttons, "ThunderIcon").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 500);

		var tutorial = ui(canvas, "Tutorial");
		text(tutorial, "TutorialText");
		text(tutorial, "UnderTutorialTextBig");
		text(tutorial, "UnderTutorialTextSmall");
	}

	static void menuListCanvas(GameObject canvases) {
		var canvas = ui(canvases, "MenuListCanvas", typeof(Canvas));
		var view = ui(canvas, "View");
		// Built at y -1500, below snapshot's -750 threshold, so the menu first reads closed.
		view.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1500);
		image(view, "Background").GetComponent<RectTransform>().sizeDelta = new Vector2(640, 1136);
		button(view, "CloseButton", "menu_close");

		// Each row is a button named after its action, sending that action, with a label filled
		// from the strings key.
		var list = ui(ui(view, "ScrollView"), "List");
		row(list, "review", "WORD_REVIEW");
		row(list, "mail", "WORD_CLAIM");
		row(list, "tutorial", "MENU_TUTORIAL");
		row(list, "privacy", "WORD_PRIVACY");
		row(list, "tos", "WORD_TOS");
		row(list, "restore", "MENU_RESTORE");
		row(list, "jalrara", "MENU_OTHER_APP01");
		row(list, "garnevia", "MENU_OTHER_APP02");
		row(list, "interruption", "DIALOG_PLAY_INTERRUPTION_TITLE");
		// The debug rows; MainMenuManager removes them outside debug mode.
		foreach (var name in new[] { "adtype", "adshow", "thunder" }) {
			// A null action adds no onButtonClick listener; the listener added next sends the
			// row's name to onButtonClickForDebug instead, each lambda keeping its own loop value.
			var debugRow = button(list, name, null);
			debugRow.GetComponent<Button>().onClick.AddListener(() => uiManager().onButtonClickForDebug(name));
			text(debugRow, "Text", name);
		}

		var config = ui(view, "ConfigView");
		var retry = button(config, "RetryButton", "retry");
		image(retry, "Icon");
		label(retry, "WORD_RETRY");
		var switches = ui(config, "SwitchContainer");
		// These Toggle paths are what Commands._toggleOf builds, e.g.
		// SwitchContainer/BgmSwitch/Toggle.
		ui(ui(switches, "BgmSwitch"), "Toggle", typeof(Toggle));
		ui(ui(switches, "SoundSwitch"), "Toggle", typeof(Toggle));
		var vibration = ui(switches, "VibrationSwitch", typeof(UIHider));
		vibration.GetComponent<UIHider>().hideNotVibration = true;
		ui(vibration, "Toggle", typeof(Toggle));
	}

	static void itemListCanvas(GameObject canvases) {
		var canvas = ui(canvases, "ItemListCanvas", typeof(Canvas));
		var view = ui(canvas, "View");
		// Built at x 2000, right of the 1000 threshold in Commands, so the item list first reads
		// closed.
		view.GetComponent<RectTransform>().anchoredPosition = new Vector2(2000, 0);
		image(view, "Background").GetComponent<RectTransform>().sizeDelta = new Vector2(640, 1136);
		// Rows are added under List while the game runs; Commands treats each child as a row.
		ui(view, "List");
		button(view, "CloseButton", "item_close");
		button(view, "RestoreButton", "restore");
	}

	static void camera() {
		var cam = obj(null, "Main Camera", typeof(Camera));
		// The MainCamera tag is what Camera.main finds.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
	}

	//---------- prefabs ----------

	public static GameObject block() {
		var block = obj(null, "Block", typeof(RectTransform), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Block));
		// Zero gravity keeps the block's Rigidbody2D from falling.
		block.GetComponent<Rigidbody2D>().gravityScale = 0f;
		block.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
		obj(block, "Icon", typeof(SpriteRenderer));
		// The child canvas text starts at "1".
		text(ui(block, "Canvas", typeof(Canvas)), "Text", "1");
		return block;
	}

	public static GameObject ticker() {
		var ticker = ui(null, "Ticker", typeof(Image), typeof(Ticker));
		// The Ticker tag and the Panel/Text path are what snapshot uses to find and read tickers.
		ticker.tag = "Ticker";
		text(ui(ticker, "Panel", typeof(Image)), "Text");
		return ticker;
	}

	public static GameObject dialogView() {
		// Commands reads TitleText and MessageText when active and treats active Button children
		// of Container as the dialog's buttons; this prefab has one, named Button.
		var view = ui(null, "DialogView", typeof(DialogUI));
		var container = ui(view, "Container", typeof(Image));
		text(container, "TitleText");
		image(container, "Image");
		text(container, "MessageText");
		text(button(container, "Button", null), "Text");
		return view;
	}

	public static GameObject basicRow() {
		// Name, Description and Button are the children Commands reads and clicks on an item list
		// row.
		var row = ui(null, "BasicRow", typeof(Image));
		text(row, "Name");
		text(row, "Description");
		text(button(row, "Button", null), "Text");
		return row;
	}

	public static GameObject adSetting() {
		var go = obj(null, "AdSetting", typeof(AdmobSetting), typeof(UnityAdsSetting));
		var admob = go.GetComponent<AdmobSetting>();
		admob.appID = new AdmobSetting.AppID { IOS_ID = "ios-app-id", AN_ID = "android-app-id" };
		admob.interstitialID = new AdmobSetting.InterstitialID { IOS_ID = "ios-interstitial-id", AN_ID = "android-interstitial-id" };
		admob.movieRewardID = new AdmobSetting.MovieRewardID { IOS_ID = "ios-reward-id", AN_ID = "android-reward-id" };
		go.GetComponent<UnityAdsSetting>().movieAccount = new UnityAdsSetting.MovieAccount { IOS_ID = "ios-unityads-id", AN_ID = "android-unityads-id" };
		return go;
	}

	//---------- helpers ----------

	// A GameObject under parent (null = scene root) with these components.
	public static GameObject obj(GameObject parent, string name, params Type[] components) {
		var go = new GameObject(name);
		// worldPositionStays false keeps the new object's local position, rotation and scale as
		// they are under the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	// A UI object: RectTransform first.
	public static GameObject ui(GameObject parent, string name, params Type[] components) {
		// RectTransform goes first so it replaces the plain Transform before any UI component is
		// added, e.g. ui(p, "X", typeof(Text)) adds RectTransform, then Text.
		var all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		return obj(parent, name, all);
	}

	static GameObject image(GameObject parent, string name) {
		return ui(parent, name, typeof(Image));
	}

	static Text text(GameObject parent, string name, string value = "") {
		var t = ui(parent, name, typeof(Text)).GetComponent<Text>();
		t.font = font("Arial");
		t.text = value;
		return t;
	}

	// A button that sends action to UIManager.onButtonClick, as the scene's click events do.
	static GameObject button(GameObject parent, string name, string action) {
		var go = ui(parent, name, typeof(Image), typeof(Button));
		// UIManager is looked up at click time, not when the button is built, since uiCanvas runs
		// before CommonClasses exists in main.
		if (action != null) go.GetComponent<Button>().onClick.AddListener(() => uiManager().onButtonClick(action));
		return go;
	}

	// A menu row: a button with a label read from the strings by key.
	static void row(GameObject list, string action, string key) {
		// The row object's name is the action itself, e.g. "review".
		label(button(list, action, action), key);
	}

	static void label(GameObject parent, string key) {
		var t = text(parent, "Label");
		if (key == null) return;
		t.gameObject.AddComponent<TextStringReplacer>().string_key = key;
	}

	static void count(Text t) {
		t.gameObject.AddComponent<ShowCountCycle>();
	}

	static Font font(string name) {
		return Resources.Load<Font>("Font/" + name);
	}

	static UIManager uiManager() {
		return GameObject.Find("CommonClasses").GetComponent<UIManager>();
	}

	// Sets a [SerializeField] private field, as the inspector does.
	static void set(object component, string field, object value) {
		// Public and non-public instance fields both match, so this works either way.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
	}
}
