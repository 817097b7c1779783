/*
 * Runs the game's lifecycle. On the first Update it does one-time boot work and starts one of
 * three coroutines: tutorial, resume from saved blocks, or new game. After that it acts on the
 * current STATE each frame. The start, load, retry and tutorial coroutines all run _init, which
 * reads the saved turn and resets the subsystems, and _save writes every subsystem plus the local
 * resume flags. State changes go through changeState, which also sets is_avalable, the flag that
 * gates per-frame play logic.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class GameService : Tack.SingletonMonoBehaviour<GameService> {

	public enum BOOT { INIT, LOAD }

	public enum STATE { NONE, MENU, SERVING, PLAYING, TUTORIAL, GAMEOVER }

	public static int current_turn = 0;
	public static int thingking_time = 0;

	private CommonClasses common;
	private BlockClasses bc;
	public static bool is_avalable = false;
	public static bool is_escape_clickable = false;
	public static bool is_advice_mode = false;
	public static bool is_purchase_mode = false;

	private float update_interval_count = 0;

	private readonly float UPDATE_INTERVAL_SEC = 1.0f;
	private bool is_started = false;

	private bool is_tutorial_done = false;

	public static STATE state { get; private set; }
	public BOOT boot { get; private set; }

	public int boot_count = 0;
	/// <summary>
	/// The getter reads from save data each time. The setter writes both the save and the public
	/// boot_count field, so boot_count is only current after a set.
	/// </summary>
	public int boot_counter {
		get {
			return SaveWrapper.getInt(KeyDefine.BOOT_COUNT, 0);
		}
		set {
			boot_count = value;
			SaveWrapper.setInt(KeyDefine.BOOT_COUNT, value); 
		}
	}

	/// <summary>
	/// Makes the 25-second idle save happen once per idle stretch; it is cleared when
	/// thingking_time returns to 0.
	/// </summary>
	private bool is_thinking_saved = false;

	void Awake ()
	{
		Debug.Log("Awake Start ---");
        QualitySettings.vSyncCount = 0;
        GameUtil.Instance.changeFrameRateNormal();

        is_avalable = false;

        Tack.GoogleAnalyticsService.Instance.init();
		is_tutorial_done = SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO);

		if (is_tutorial_done) {
			RankingUtility.Auth();
		}
        
        AudioManager audioMng = AudioManager.Instance;

		Sick.Notification.ResetAllLocalNotifications();

        if (GameUtil.isUncorrespondingPlatform())
        {
            UnityEngine.Debug.LogError("非対応のプラットフォームです。適切なものにスイッチしてください。");
        }

		Debug.Log("Awake End ---");
	}

	private void _debug()
	{
		if (Define.DEBUG_MODE == false) return;
	}

	void Start ()
	{
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
		bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();

		_debug();

		StartCoroutine(common.ui.changeCameraColor(Pallete.LIGHTGRAY, 1f));
		common.indicator.start();

		if (SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS)) {
			common.ui.underUISwitch(Sick.UIManager.UNDER_UI.RECORD);
			NotificationCenter.DefaultCenter.PostNotification(this, "onBoot");
		} else {
			common.ui.underUISwitch(Sick.UIManager.UNDER_UI.TUTORIAL);
		}
	}

	private void _afterSplashStart()
	{
		is_started = true;
		_firstBootSetting();
		_versionCheck();
		common.ui.setSoundConfig();

		// This runs after _firstBootSetting, which relies on the count still being 0 on the very
		// first launch.
		boot_counter = boot_counter + 1;

        ObroLin.ADService.Instance.init();

		// The tutorial takes priority. Otherwise IS_LAST_BLOCK_SAVED, which only a LOAD save
		// writes as true, decides between resuming and starting fresh.
		if (is_tutorial_done == false)
		{
			StartCoroutine(tutorial()); // チュートリアル
		}
		else if (SaveWrapper.getBool (KeyDefine.IS_LAST_BLOCK_SAVED))
		{
			StartCoroutine(gameLoad()); // 再開
		}
		else
		{
			StartCoroutine(gameStart()); // ゲームスタート
		}

		if (is_tutorial_done)
		{
			common.score.updateRanking();
		}
	}

	void _firstBootSetting()
	{
		if (boot_counter == 0)
		{
			Debug.Log ("初回起動");
			SaveWrapper.setString(KeyDefine.FIRST_VERSION, Define.BUNDLE_VERSION);
			SaveWrapper.setString(KeyDefine.CURRENT_VERSION, Define.BUNDLE_VERSION);

			SaveWrapper.setBool(KeyDefine.BGM_ON, true);
			SaveWrapper.setBool(KeyDefine.SOUND_ON, true);
			SaveWrapper.setBool(KeyDefine.VIBRATION_ON, true); // バイブ〜ション
		}
	}

	void _versionCheck()
	{
		// This runs only when the stored version differs from the bundle. The vibration default is
		// forced on at most once because of its own flag, and the saved high score is seeded from
		// HIGH_SCORE while it is still 0.
		if (Define.BUNDLE_VERSION != SaveWrapper.getString(KeyDefine.CURRENT_VERSION))
		{
			if (SaveWrapper.getBool("is_vibration_default_seted") == false)
			{
				SaveWrapper.setBool(KeyDefine.VIBRATION_ON, true); // バイブ〜ション
				SaveWrapper.setBool("is_vibration_default_seted", true);
			}

			if (SaveWrapper.getInt(KeyDefine.HIGH_SCORE_FOR_SAVE, 0) == 0) {
				SaveWrapper.setInt(KeyDefine.HIGH_SCORE_FOR_SAVE, SaveWrapper.getInt(KeyDefine.HIGH_SCORE));
			}
		}
	}

	void Update()
	{
		// Runs once, on the first Update after Start, because is_started becomes true inside
		// _afterSplashStart.
		if (is_started == false) _afterSplashStart();

		switch (state) {
			case STATE.PLAYING:
				_updatePlaying();
				break;

			case STATE.MENU:
				_updateMenu();
				break;
		}
	}

	void _updatePlaying()
	{
		if (is_avalable == false) return;

		// Counts whole seconds of play. Once more than 1 s has built up, thingking_time goes up by
		// one and the leftover fraction is dropped, so each tick takes slightly over a second.
		update_interval_count += Time.deltaTime;
		if (update_interval_count > UPDATE_INTERVAL_SEC)
		{
			thingking_time++;
			update_interval_count = 0;
		}

		// These checks run on every frame the value matches. The frame rate goes normal at 0 and
		// slow at 2, and at 25 the board is saved as resumable once.
		if (thingking_time == 0) GameUtil.Instance.changeFrameRateNormal();
		if (thingking_time == 2) GameUtil.Instance.changeFrameRateSlow();
		if (thingking_time == 25 && is_thinking_saved == false)
		{
			is_thinking_saved = true;
			_save(BOOT.LOAD);
			Debug.Log("wait save OK");
		}
		if (thingking_time == 0 && is_thinking_saved)
		{
			is_thinking_saved = false;
		}

		if (is_escape_clickable == false) return;

		// GetKey is true on every frame the key is held, so both flags are cleared before quitting
		// to make it fire only once.
		if (GameUtil.isAndroid() && is_avalable && Input.GetKey(KeyCode.Escape))
		{
			is_avalable = false;
			is_escape_clickable = false;
			common.ui.appQuit();
		}
	}

	void _updateMenu()
	{
		if (is_escape_clickable == false) return;

		if (GameUtil.isAndroid() && Input.GetKey(KeyCode.Escape))
		{
			is_escape_clickable = false;
			common.ui.windowCloser();
		}
	}

	public void quit()
	{
		Application.Quit();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			Debug.Log ("一時停止");
			_saveOnQuit();
		} else {
			Debug.Log ("再開");
			Sick.Notification.ResetAllLocalNotifications();
		}
	}

	void OnApplicationQuit()
	{
		Debug.Log ("終了");
		_saveOnQuit();
	}

	void _saveOnQuit()
	{
		// Mid-game states save a resumable snapshot, and finished or not-yet-started states save a
		// fresh INIT state. SERVING matches neither branch, so nothing is saved for it.
		if (state == STATE.PLAYING || state == STATE.MENU) {
			_save (BOOT.LOAD);
		} else if (state == STATE.NONE || state == STATE.GAMEOVER || state == STATE.TUTORIAL) {
			_save (BOOT.INIT);
		}

		Tack.SingletonMonoBehaviour<Sick.LocalNotification>.Instance.commonExec();
	}

	public void changeState(STATE to_state)
	{
		state = to_state;
		// Only PLAYING and SERVING change is_avalable; every other state keeps its current value,
		// and gameOver and cantMove clear it separately.
		switch (to_state)
		{
			case STATE.PLAYING:
				is_avalable = true;
				break;
				
			case STATE.SERVING:
				is_avalable = false;
				break;
		}
	}

	public IEnumerator gameStart()
	{
		// This coroutine is not yielded, but StartCoroutine runs it up to its first yield
		// immediately, so the indicator stops before the state changes.
		StartCoroutine(_commonBeforeServeStart());

		changeState(STATE.SERVING);

		// Saving INIT first writes LAST_CURRENT_TURN as 1, so the _init that follows starts the
		// new game at turn 1.
		_save(BOOT.INIT);
		yield return StartCoroutine(_init(BOOT.INIT));

		yield return StartCoroutine(bc.generator.generateBlock());

		yield return StartCoroutine(_commonPlayStart());
        
        changeState(STATE.PLAYING);
        SaveWrapper.incrementInt(KeyDefine.PLAY_COUNT); //プレイ回数
	}

	public IEnumerator gameLoad()
	{
		StartCoroutine(_commonBeforeServeStart());

		changeState(STATE.SERVING);

		// There is no save beforehand, so _init reads the turn written by the last LOAD save; for
		// example, 14 if the player quit on turn 14.
		yield return StartCoroutine(_init(BOOT.LOAD));

		yield return StartCoroutine(bc.generator.loadBlock());

        changeState(STATE.PLAYING); // これを待たないとインジケーターが起動してしまう

		yield return StartCoroutine(_commonPlayStart());
	}

	IEnumerator _commonBeforeServeStart()
	{
		common.indicator.stop();
		yield return null;
	}

	IEnumerator _commonPlayStart()
	{
		common.tuto.updateAdviceMode();
		if (is_advice_mode) common.tuto.ojtStart();

		is_escape_clickable = true;
		yield return StartCoroutine(bc.mover.movableCheck());

		common.mission.versionUpCheck(); // 新しいFunction or no
	}

	public IEnumerator gameRetry()
	{
		StartCoroutine(common.ui.changeCameraColor (Pallete.LIGHTGRAY, 1f));

		if (common.score.updateBestScore()) {
		}

		bc.generator.resetWaitBlockList(); // 何かよくない気がしたのでリセット

		yield return StartCoroutine(gameStart()); // 初期化後に再開

	}

	public IEnumerator tutorial()
	{
		changeState(STATE.TUTORIAL);
		StartCoroutine(common.ui.changeCameraColor (Pallete.LIGHTGRAY, 1f));

		bc.generator.resetWaitBlockList();

		_save (BOOT.INIT);
		yield return StartCoroutine(_init(BOOT.INIT));

		StartCoroutine(common.tuto.execFirstTutorial());
	}

	public void cantMove()
	{
		is_avalable = false;
		// After a 2 s pause, any positive count from bc.thunder.check offers the thunder dialog
		// instead of ending the game.
		GameUtil.Instance.wait (2.0f, () => {
			int count = bc.thunder.check();
			if (count > 0) {
				common.ui.thunderDialog();
			} else {
				gameOver();
			}
		});
	}

	public void gameOver()
	{
		SaveWrapper.incrementInt(KeyDefine.GAMEOVER_COUNT);
		changeState(STATE.GAMEOVER);
		is_avalable = false;

		common.music.gameOver();
		thingking_time = 0;
		is_advice_mode = false;

		// Score bookkeeping, the ad load and the fresh INIT save wait 0.5 s after the state change
		// and music.
		GameUtil.Instance.wait(0.5f, () => {
			if (common.score.updateBestScore()) {
			}

			if (SaveWrapper.getBool(KeyDefine.IS_RETRY_GAMEOVER) == false) { // GameOver の場合は登録をスキップする
				if (common.score.updateLowestScore()) {
				}
			}
			SaveWrapper.setBool (KeyDefine.IS_RETRY_GAMEOVER, false); // フラグを元に戻しておく

            ObroLin.ADService.Instance.loadInterstitial();
			common.ui.gameOver();

			_save(BOOT.INIT);
		});
	}

	public void gameMenu()
	{
		changeState(STATE.MENU);
	}

	public void gameMenuEnd()
	{
		changeState(STATE.PLAYING);
	}

	void _save(BOOT boot)
	{
		bc.manager.save(boot);
		bc.leveler.save(boot);
		bc.generator.save(boot);
		common.score.save(boot);
		common.music.save(boot);
		__save(boot); // Local
	}

	void __save(BOOT boot)
	{
		// INIT clears the resume flag so the next boot starts a new game at turn 1. LOAD stores
		// the live turn and sets the flag so the next boot resumes.
		if (boot == BOOT.INIT)
		{
			SaveWrapper.setInt(KeyDefine.LAST_CURRENT_TURN, 1);
			SaveWrapper.setBool(KeyDefine.IS_LAST_BLOCK_SAVED, false);
		}
		else
		{
			SaveWrapper.setInt(KeyDefine.LAST_CURRENT_TURN, current_turn);
			SaveWrapper.setBool(KeyDefine.IS_LAST_BLOCK_SAVED, true);
		}
	}
	
	IEnumerator _init(BOOT boot)
	{
		current_turn = SaveWrapper.getInt(KeyDefine.LAST_CURRENT_TURN); // これより上にいれてはいけない
		_turnNotification();

		bc.leveler.init();
		bc.generator.init (boot);
		bc.thunder.init (boot);

		common.score.init();
		common.stone.init();
		common.music.init();
		
        yield return StartCoroutine(bc.manager.init(boot));
	}

	public void incrementCurrentTurn()
	{
		// The record receives the turn just completed, before the increment; for example,
		// finishing turn 9 records 9 and then moves to 10.
		common.record.updateMaxLevelRecord (KeyDefine.HIGH_TURN, current_turn);
		current_turn++;
		_turnNotification();
	}

	void _turnNotification()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "onTurnChange");
	}
}
