/*
 * Runs a scripted first-play tutorial and then an achievement-driven advice mode.
 * execFirstTutorial runs the stage coroutines one after another. Most stages post blocks from
 * tutorial master data, switch which blocks accept touch, show localized messages and poll
 * tutorialProgress, which the merge notification handlers move forward. After the demo, a saved
 * boolean per achievement decides whether advice mode is on. The block-event handlers mark
 * achievements done, and the lower text fields show the first one still open; once none is open, a
 * dialog closes advice mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System; 
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sick;
using Tack;

/// <summary>
/// tutorial_progress is the only handshake between the polling stage coroutines and the
/// notification handlers, so the stage numbers used in both places must stay in step.
/// </summary>
public class TutorialManager : MonoBehaviour {
	// ==============================
	// enum
	// ==============================
	public enum MESSAGE_TYPE{
		/// <summary>
		/// _displayMessage writes text only for MIDDLE and UNDER_BIG; UNDER_SMALL shows nothing
		/// there, and the small field is filled only by _showAchivementMessage.
		/// </summary>
		MIDDLE		= 0x00,
		UNDER_BIG	= 0x01,
		UNDER_SMALL	= 0x02,
	}

	// ==============================
	// UI
	// ==============================
	public int tutorialProgress{
		// Plain pass-through to tutorial_progress with no side effects, so code that writes the
		// field directly behaves the same as code that uses the property.
		get{ 
			return this.tutorial_progress;
		}
		set{
			this.tutorial_progress = value;
		}
	}

	// ==============================
	// inspector
	// ==============================
	public GameObject BlockPrefab;

	// ==============================
	// field
	// ==============================
	private bool is_demo = false;

	/// <summary>
	/// Stage codes: 1–3 for the first stage, 10–16 for the second, 20–25 for the third and 999 for
	/// the closing messages.
	/// </summary>
	private int tutorial_progress = 0;
	/// <summary>
	/// Id of the achievement shown now; completeAchivement moves the display on only when this id
	/// is the one completed.
	/// </summary>
	private int display_problem_index = 1;

	// ==============================
	// const
	// ==============================
	const float 	MESSAGE_INTERVAL	= 1.5f;
	const float 	SHORT_INTERVAL		= 0.3f;
	/// <summary>
	/// Achievement ids run from 1 to this value inclusive, and each has its own saved flag.
	/// </summary>
	const int 	MAX_ACHIVE_NUM 		= 8;

	// ==============================
	// pref
	// ==============================
	private CommonClasses 	common;
	private BlockClasses	bc;
	/// <summary>
	/// Scratch value that _setNextBlockInfo fills and _postBlock reads straight away.
	/// </summary>
	private Block.BlockInfo info;

	/// <summary>
	/// Set only inside _postBlock, so _changeTouchableStatus needs at least one earlier post or
	/// blockList is still null.
	/// </summary>
	private GameObject blockList;
	private GameObject handPrefab;
	private GameObject arrowPrefab;
	private GameObject tutorialObjects;

	//お試し用初回判定.
	private int gameStartTime;
	//半分プロブレムみたいなやつが終わるタイミング
	private int adviceEndTime;

	private Text tutorialText;
	private Text underTutorialTextBig;
	private Text underTutorialTextSmall;

	// ==============================
	// awake
	// ==============================
	void Awake () {
		// GameObject.Find returns null for a missing name, so every object named here must exist
		// in the scene or the chained calls throw.
		this.common  = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses>();
		this.bc  = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
		this.handPrefab = (GameObject)Resources.Load ("Prefab/Tutorial/Hand");
		this.arrowPrefab = (GameObject)Resources.Load ("Prefab/Tutorial/Arrow");
		this.tutorialObjects = GameObject.Find ("TutorialObjects");
		var tc = GameObject.Find ("UICanvas/Tutorial").gameObject.transform;
		this.tutorialText = tc.Find ("TutorialText").gameObject.transform.GetComponent<Text> ();
		this.underTutorialTextBig = tc.Find ("UnderTutorialTextBig").gameObject.transform.GetComponent<Text> ();
		this.underTutorialTextSmall = tc.Find ("UnderTutorialTextSmall").gameObject.transform.GetComponent<Text> ();

		//通知関連
		NotificationCenter.DefaultCenter.AddObserver (this, "onMergeSuccess");
		NotificationCenter.DefaultCenter.AddObserver (this, "onMergeFailure");

		// These block-event notifications only grant achievements, and each handler first checks
		// isOJT.
		NotificationCenter.DefaultCenter.AddObserver (this, "onMakeBlue");
		NotificationCenter.DefaultCenter.AddObserver (this, "onMakeYellow");
		NotificationCenter.DefaultCenter.AddObserver (this, "onGetYellow");
		NotificationCenter.DefaultCenter.AddObserver (this, "onDefeatRed");

		// Runs on every launch, so achievements 4, 5 and 8 are saved as complete whatever the
		// earlier save held.
		this._defaultAchievedForUpdate ();
	}

	// ==============================
	// start
	// ==============================
	void Start () {
	}

	public int getTimeStamp(){
		// Whole seconds since the Unix epoch in UTC; Convert.ToInt32 rounds the fraction to the
		// nearest integer, so 1.6 s gives 2.
		return Convert.ToInt32((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
	}
		
	// ==============================
	// routine
	// ==============================
	public IEnumerator execFirstTutorial () {
		// init sets demo mode and resets the saved achievement flags before the game enters its
		// tutorial state.
		this.init ();

		this.common.game.changeState (GameService.STATE.TUTORIAL);

		this.bc.generator.resetWaitBlockList ();

		// Each stage returns only after its polling loop sees its final progress value, so a stage
		// never starts before the previous one has finished.
		yield return this._first001 ();
		yield return this._first010 ();
		yield return this._first020 ();
		yield return this._first999();
		//終了処理.
		yield return this._end();
	}

	IEnumerator _end(){
		// Clearing is_demo first lets updateAdviceMode read the saved flag; init set it to false,
		// so advice mode turns on once the demo ends.
		this.is_demo = false;
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, true);
		//デモモードの切り替え.
		this.updateAdviceMode();

		this.deleteMessages ();
		RankingUtility.Auth ();
		yield return new WaitForSeconds (0.2f);
		StartCoroutine( common.game.gameRetry() );
	}

	// -------------------------
	// 初回チュートリアル
	// -------------------------
	IEnumerator _first001(){
		tutorialProgress = 1;
		yield return new WaitForSeconds (MESSAGE_INTERVAL);
		common.sound.tutorial();
		yield return StartCoroutine(this._displayMessage("TUTORIAL_SIMPLE", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		// Block 1 is posted with the level-up effect and stays locked until the hand and arrow
		// hint is in place.
		this._postBlock (1, true);
		this._changeTouchableStatus (1, false);
		yield return StartCoroutine(this._displayMessage("TUTORIAL_YELLOW01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_YELLOW02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_YELLOW03", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_SLIDE", 0f, MESSAGE_TYPE.MIDDLE));
		this._postBlock (2, false);
		this._changeTouchableStatus (2, false);

		yield return new WaitForSeconds (TutorialManager.SHORT_INTERVAL);

		var hand = GameObject.Instantiate(handPrefab);
		// init destroys the children of tutorialObjects, so parenting here removes this hand and
		// arrow on a rerun; the later stages create theirs without a parent.
		hand.transform.parent = tutorialObjects.transform;
		hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.LEFT_TOP, TutorialHand.POSITION.RIGHT_TOP, true, false);
		var arrow = GameObject.Instantiate(arrowPrefab);
		arrow.transform.parent = tutorialObjects.transform;
		arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.TOP, TutorialArrow.DIRECTION.RIGHT);

		yield return new WaitForSeconds (TutorialManager.SHORT_INTERVAL);
		// The value 2 is set before block 1 becomes touchable, so the merge that onMergeSuccess
		// turns from 2 into 3 can only come from the hinted move.
		this.tutorialProgress = 2;
		this._changeTouchableStatus (1, true);
		// Polls every 0.3 s until a merge success moves progress to 3.
		while (true) {
			if (this.tutorialProgress == 3) {
				hand.transform.GetComponent<TutorialHand>().delete ();
				arrow.transform.GetComponent<TutorialArrow>().delete ();
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LEVELUP", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LEVELUP_AFTER01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LEVELUP_AFTER02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
				break;
			}
			yield return new WaitForSeconds (SHORT_INTERVAL);
		}
	}

	IEnumerator _first010(){
		// At 10 this stage waits for a merge failure, which onMergeFailure turns into 11.
		this.tutorialProgress = 10;
		yield return new WaitForSeconds (TutorialManager.SHORT_INTERVAL);
		this._postBlock (3, true);
		this._changeTouchableStatus (3, false);
		yield return StartCoroutine(this._displayMessage("TUTORIAL_BLUE01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_BLUE02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));

		var hand = GameObject.Instantiate(handPrefab);
		hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.LEFT_TOP, TutorialHand.POSITION.RIGHT_TOP, true, false);
		var arrow = GameObject.Instantiate(arrowPrefab);
		arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.TOP, TutorialArrow.DIRECTION.RIGHT);
		this._changeTouchableStatus (3, true);
		yield return new WaitForSeconds (TutorialManager.MESSAGE_INTERVAL);

		while (true) {
			if (this.tutorialProgress == 11) {
				hand.transform.GetComponent<TutorialHand>().delete ();
				arrow.transform.GetComponent<TutorialArrow>().delete ();
				// Block 3 is locked while block 4 is brought in and hinted.
				this._changeTouchableStatus (3, false);
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LETS_LEVELUP01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
				this._postBlock (4, false);
				this._changeTouchableStatus (4, true);
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LETS_LEVELUP02", SHORT_INTERVAL, MESSAGE_TYPE.MIDDLE));
				hand = GameObject.Instantiate(handPrefab);
				hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.LEFT_DOWN, TutorialHand.POSITION.LEFT_TOP, false, true);
				arrow = GameObject.Instantiate(arrowPrefab);
				arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.LEFT, TutorialArrow.DIRECTION.TOP);
				while (true) {
					if (this.tutorialProgress == 12) {
						// The field jumps from 12 to 15 because onMergeSuccess recognizes 15
						// (turning it into 16) but has no case for 12; it is set before the
						// messages, so the wait below does not miss the event.
						this.tutorial_progress = 15;
						hand.transform.GetComponent<TutorialHand>().delete ();
						arrow.transform.GetComponent<TutorialArrow>().delete ();
						yield return StartCoroutine(this._displayMessage("TUTORIAL_LEVELUP", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
						yield return StartCoroutine(this._displayMessage("TUTORIAL_GET_BEFORE01", SHORT_INTERVAL, MESSAGE_TYPE.MIDDLE));
						this._changeTouchableStatus (3, true);

						hand = GameObject.Instantiate(handPrefab);
						hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.LEFT_TOP, TutorialHand.POSITION.RIGHT_TOP, true, false);
						arrow = GameObject.Instantiate(arrowPrefab);
						arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.TOP, TutorialArrow.DIRECTION.RIGHT);
						while (true) {
							if (this.tutorialProgress == 16) {
								hand.transform.GetComponent<TutorialHand>().delete ();
								arrow.transform.GetComponent<TutorialArrow>().delete ();
								this.common.ui.currentScoreText.gameObject.SetActive(true);
								// Shakes for 3 s with strength 20, vibrato 15 and randomness 90.
								this.common.ui.currentScoreText.transform.DOShakePosition(3, 20, 15, 90).SetEase (Ease.InOutCubic);
								this.common.score.attachTotalCurrentScore(-10);
								this.common.score.attachTotalAllScore(-10);
								yield return StartCoroutine(this._displayMessage("TUTORIAL_GET_AFTER01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
								yield return StartCoroutine(this._displayMessage("TUTORIAL_GET_AFTER02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
								yield return StartCoroutine(this._displayMessage("TUTORIAL_GET_AFTER03", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
								// yield break leaves all three nested loops at once and ends the
								// stage.
								yield break;
							}
							yield return new WaitForSeconds (SHORT_INTERVAL);
						}
					}
					yield return new WaitForSeconds (SHORT_INTERVAL);
				}
			}
			yield return new WaitForSeconds (SHORT_INTERVAL);
		}
	}

	IEnumerator _first020(){
		// onMergeSuccess turns 20 into 21 once block 6 is merged.
		this.tutorial_progress = 20;
		yield return StartCoroutine(this._displayMessage("TUTORIAL_RED01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		this._postBlock (5, true);
		this._changeTouchableStatus (5, false);
		yield return StartCoroutine(this._displayMessage("TUTORIAL_RED02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_LETS_LEVELUP03", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		this._postBlock (6, false);
		this._changeTouchableStatus (6, false);
		yield return StartCoroutine(this._displayMessage("TUTORIAL_LETS_LEVELUP02", SHORT_INTERVAL, MESSAGE_TYPE.MIDDLE));
		this._changeTouchableStatus (6, true);

		var hand = GameObject.Instantiate(handPrefab);
		hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.RIGHT_DOWN, TutorialHand.POSITION.RIGHT_TOP, false, true);
		var arrow = GameObject.Instantiate(arrowPrefab);
		arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.RIGHT, TutorialArrow.DIRECTION.TOP);

		yield return new WaitForSeconds (TutorialManager.MESSAGE_INTERVAL);
		while (true) {
			if (this.tutorialProgress == 21) {
				// Moving straight to 22 makes the next merge success give 25; between the two
				// checks onMergeSuccess never holds 21.
				this.tutorialProgress = 22;
				hand.transform.GetComponent<TutorialHand>().delete ();
				arrow.transform.GetComponent<TutorialArrow>().delete ();
				yield return StartCoroutine(this._displayMessage("TUTORIAL_LEVELUP", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
				yield return StartCoroutine(this._displayMessage("TUTORIAL_ATTACK01", SHORT_INTERVAL, MESSAGE_TYPE.MIDDLE));
				this._changeTouchableStatus (2, true);
				hand = GameObject.Instantiate(handPrefab);
				hand.transform.GetComponent<TutorialHand>().set (TutorialHand.POSITION.RIGHT_TOP, TutorialHand.POSITION.LEFT_TOP, true, true);
				arrow = GameObject.Instantiate(arrowPrefab);
				arrow.transform.GetComponent<TutorialArrow>().set (TutorialArrow.POSITION.TOP, TutorialArrow.DIRECTION.LEFT);
				while (true) {
					//move ok.
					if (this.tutorialProgress == 25) {
						hand.transform.GetComponent<TutorialHand>().delete ();
						arrow.transform.GetComponent<TutorialArrow>().delete ();
						common.sound.play ("clapping-hands1");
						yield return StartCoroutine(this._displayMessage("TUTORIAL_ATTACK02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
						yield break;
					}
					// This stage polls every 0.5 s instead of SHORT_INTERVAL.
					yield return new WaitForSeconds (0.5f);
				}
			}
			yield return new WaitForSeconds (0.5f);
		}
	}

	IEnumerator _first999(){
		this.tutorialProgress = 999;
		yield return StartCoroutine(this._displayMessage("TUTORIAL_LAST01", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
		yield return StartCoroutine(this._displayMessage("TUTORIAL_LAST02", MESSAGE_INTERVAL, MESSAGE_TYPE.MIDDLE));
	}

	/**
	 * メッセージの表示
	 */
	IEnumerator _displayMessage(string str, float interval = 0f, MESSAGE_TYPE type = MESSAGE_TYPE.MIDDLE){
		// When the lookup returns an empty string, the key itself is shown, so a missing key
		// "TUTORIAL_X" appears literally as that text.
		var master_data = StringManager.Instance.get (str);
		string s = ((master_data != string.Empty) ? master_data : str);
		switch (type) {
			case MESSAGE_TYPE.MIDDLE:
				// Hides the text at once, swaps it instantly, then fades it in over 0.1 s; the
				// caller's wait below begins at once and does not wait for the fade.
				this.tutorialText.DOFade (0f, 0f);
				this.tutorialText.DOText (s, 0f);
				this.tutorialText.DOFade (1f, 0.1f);
				break;
			case MESSAGE_TYPE.UNDER_BIG:
				this.underTutorialTextBig.DOFade (0f, 0f);
				this.underTutorialTextBig.DOText (s, 0f);
				this.underTutorialTextBig.DOFade (1f, 0.1f);
				break;
			case MESSAGE_TYPE.UNDER_SMALL:
				break;
		}
		yield return new WaitForSeconds (interval);
	}

	/***
	 * メッセージの削除
	 **/
	public void deleteMessages(){
		this.tutorialText.text = string.Empty;
		this.underTutorialTextBig.text = string.Empty;
		this.underTutorialTextSmall.text = string.Empty;
	}

	/**
	 * ブロックの投稿
	 **/
	private void _postBlock(int id, bool is_appeal = false){
		this._setNextBlockInfo(id);
		// The world position comes from the master column and row through the generator's
		// conversion.
		Vector3 position = this.bc.generator.convertPosition(info.col_pos, info.row_pos);
		var obj = GameObject.Instantiate (BlockPrefab, position, this.transform.rotation);
		obj.transform.localPosition = position;
		obj.transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
		this.bc.manager.updateBlockInfo(obj, info);
		// BlockList is looked up again on every post, and this cached field is what
		// _changeTouchableStatus walks.
		this.blockList = GameObject.Find ("BlockList");
		obj.transform.parent = blockList.transform;
		if (is_appeal) {
			// Appeal blocks play the level-up animation with 1 as its second argument.
			this.bc.animator.levelUp (obj, 1);
		}
	}

	/**
	 * 投稿ブロックの情報
	 **/
	private void _setNextBlockInfo(int id) {
		// A fresh BlockInfo on each call, so no field carries over from the previous block.
		this.info = new Block.BlockInfo ();
		TutorialMaster data = this.common.master.tutorial.getData (id);
		this.info.id = data.id;
		this.info.col_pos = data.col;
		this.info.row_pos = data.row;
		this.info.level = data.level;
		// Posted blocks start movable and touchable, and each caller locks them right after with
		// _changeTouchableStatus.
		this.info.is_movable = true;
		this.info.is_touchable = true;
		this.info.type = BlockManager.convertBlockTypeFromString(data.type);
	}

	/**
	 * ブロックのタッチ状態の変更
	 **/
	private void _changeTouchableStatus(int id, bool is_touchable){
		// Every child with the given id is changed, so duplicate ids all switch; every child of
		// BlockList must carry a Block component, or GetComponent returns null and the read of
		// info throws.
		foreach (Transform tra in blockList.transform) {
			Block block = tra.GetComponent<Block>();
			if (id == block.info.id) {
				block.info.is_touchable = is_touchable;
			}
		}
	}

	/**
	 * 初期化
	 **/
	private void init () {
		//お試しモードにする.
		//ADVICEモードの適用.
		this.is_demo = true;
		// With is_demo set, updateAdviceMode forces advice mode off for the whole scripted demo.
		this.updateAdviceMode();

		GameService.is_avalable = true;
		this.common.ui.underUISwitch (UIManager.UNDER_UI.TUTORIAL);

		//チュートリアルで進化した実績を消しておく.
		this._resetTutorialPrefs();

		// The numbered stages overwrite this starting value of 1 as soon as they run.
		this.common.indicator.stop ();
		tutorialProgress = 1;
		this.deleteMessages ();
		// Removes hand and arrow objects left from an earlier run, but only those parented under
		// tutorialObjects.
		foreach (Transform tra in tutorialObjects.transform) {
			Destroy (tra.gameObject);
		}
		this.common.ui.currentScoreText.gameObject.SetActive (false);
		this.common.ui.menuButtonObj.SetActive (false);
		this.common.ui.shareButtonObj.SetActive (false);
	}

	// ==============================
	// demo
	// ==============================
	/***
	 * アドバイスモードか評価.
	 * 基本的に記録完了時にアドバイスモードがオフになる.
	 */
	public void	updateAdviceMode(){
		// Result by case: demo gives advice off; not demo with the flag false gives advice on;
		// flag true gives advice off.
		bool is_complete_all_achivements = SaveWrapper.getBool (KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS);
		//お試しモードならTrueがので、メソッドの仕様としてアドバイスが無しを返したいのでここで代入.
		if (this.is_demo) {
			is_complete_all_achivements = true;
		}
		GameService.is_advice_mode = !is_complete_all_achivements;
	}

	// --------------
	// OJT
	// --------------
	public void ojtStart(){
		// Brings back the score and menu that init hid; after OK, the first open achievement is
		// shown with is_first true, which skips the "cleared" fanfare.
		this.common.ui.currentScoreText.gameObject.SetActive (true);
		this.common.ui.menuButtonObj.SetActive (true);
		DialogManager.Param param = DialogManager.createParam ();
		param.title = StringManager.Instance.get ("DIALOG_OJT_START_TITLE01");
		param.message = StringManager.Instance.get ("DIALOG_OJT_START_MESSAGE01");
		param.buttonNames = new string[1]{ DialogManager.OK };
		param.callback = (s) => {
			this.deleteMessages();
			StartCoroutine( this._showNextAchivement (true) );
		};
		GameObject.FindObjectOfType<DialogManager> ().add (param);
	}

	public bool isOJT(){
		// OJT means advice mode outside the demo, and every achievement handler checks it before
		// granting anything.
		return !this.is_demo && GameService.is_advice_mode;
	}

	public void completeAllAchivement(){
		// The flag is saved before the dialog, so the updateAdviceMode call in its callback turns
		// advice mode off.
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS, true);
		this._endAdvice();
	}

	private void _endAdvice(){
		this.deleteMessages ();
		DialogManager.Param param = DialogManager.createParam ();
		param.title = StringManager.Instance.get ("ADVICE_CLEAR_ALL_ACHIVEMENT01");
		param.message = StringManager.Instance.get ("ADVICE_CLEAR_ALL_ACHIVEMENT02") + "\n\n" + StringManager.Instance.get ("ADVICE_CLEAR_ALL_ACHIVEMENT03");
		param.buttonNames = new string[1]{ StringManager.Instance.get ("WORD_OK") };
		param.callback = (s) => {
			// The callback compares the returned label with the localized OK text, and only that
			// match runs the record switch and the unlock.
			if (s == StringManager.Instance.get ("WORD_OK")) {
				this.common.sound.play ("clapping-hands1");
				this.common.ui.underUISwitch(UIManager.UNDER_UI.RECORD);
				updateAdviceMode ();
				this.common.unlock.exec (UnlockManager.TYPE.RARE_PANEL, 1);
			}
		};
		GameObject.FindObjectOfType<DialogManager> ().add (param);
	}

	/**
	 * 実績達成.
	 * はじめから4,5,8は達成済にして40%後半防止のため.
	 **/
	public void completeAchivement (int i) {
		// The key is the prefix plus the id, so id 3 reads prefix + "3"; an id already complete is
		// ignored, so repeated events do nothing.
		string pref_key = KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + i.ToString ();
		if (!SaveWrapper.getBool (pref_key)) {
			SaveWrapper.setBool (pref_key, true);
			// Finishing an id that is not on display only saves it; the scan in
			// _showNextAchivement then skips it later.
			if (this.display_problem_index == i) {
				StartCoroutine (this._showNextAchivement());
			}
		}
	}


	/**
	 * 即座にアドバイス文を出す
	 * 実績と直接関係しない、できてとか、できてないなちっくな文言向け.
	 */
	public void showInstantAdvice(string advice){
		this.common.ticker.add (advice);
	}

	/**
	 * 次の実績を表示する.
	 */
	IEnumerator _showNextAchivement (bool is_first = false){
		//ブロックの変更が来てから表示されるまで.
		if (!is_first) {
			// The total delay before the clear message is 1.0 s, with the old text removed in
			// between.
			yield return new WaitForSeconds (0.8f);
			this.deleteMessages ();
			yield return new WaitForSeconds (0.2f);
			this.common.sound.play ("Item2B");
			yield return StartCoroutine (this._displayMessage ("ADVICE_CLEAR_ACHIVEMENT01", MESSAGE_INTERVAL, MESSAGE_TYPE.UNDER_BIG));
			this.deleteMessages ();
		}
		yield return new WaitForSeconds (0.6f);
		//実績を表示する.
		bool is_complete_achivement = false;
		// Finds the first open id; with 1 done and 2 open, it shows 2 and sets
		// display_problem_index to 2; ids 4, 5 and 8 are preset done, so they are never shown.
		for (int i = 1; i <= TutorialManager.MAX_ACHIVE_NUM; i++) {
			is_complete_achivement = SaveWrapper.getBool ( KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + i.ToString () );
			if (!is_complete_achivement) {
				StartCoroutine (this._showAchivementMessage (i));
				// _showAchivementMessage has no yield before its end, so its text is already set
				// when this index changes.
				this.display_problem_index = i;
				yield break;
			}
		}
		//実績が終わった判定.
		if (is_complete_achivement) {
			completeAllAchivement ();
		}
	}

	IEnumerator _showAchivementMessage(int i){
		// Text of 35 or more characters gets smaller fonts: a 40-character title uses 90 and 65, a
		// 20-character one uses 120 and 80.
		if (StringManager.Instance.get ("ADVICE_BIG_ACHIVEMENT" + i.ToString ()).Length >= 35) {
			this.underTutorialTextBig.fontSize = 90;
			this.underTutorialTextSmall.fontSize = 65;
		} else {
			this.underTutorialTextBig.fontSize = 120;
			this.underTutorialTextSmall.fontSize = 80;
		}
		this.common.sound.play ("Item1A");
		// DOText writes both texts in over 0.5 s.
		this.underTutorialTextBig.DOText (StringManager.Instance.get ("ADVICE_BIG_ACHIVEMENT" + i.ToString ()), 0.5f);
		this.underTutorialTextSmall.DOText (StringManager.Instance.get ("ADVICE_SMALL_ACHIVEMENT" + i.ToString ()), 0.5f);
		yield break;
	}

	/**
	 * 一番最初に作る前提データ.
	 **/
	void _resetTutorialPrefs(){
		//OJTはする.
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ON_FIRST_DEMO, false);
		// All eight flags are cleared, then the call below marks 4, 5 and 8 again, so after init
		// only 1, 2, 3, 6 and 7 remain open.
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS, false);
		for (int i = 1; i <= TutorialManager.MAX_ACHIVE_NUM; i++) {
			SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + i.ToString(), false);
		}
		this._defaultAchievedForUpdate ();
	}

	/**
	 * 初回実行実績潰し.
	 * 途中から実績が増えた場合はいい感じに対応する.
	 * アップデートのたびにチェック増ええ.
	 **/
	void _defaultAchievedForUpdate(){
		// Writes true every time it runs, and it runs from Awake and from the reset, so these
		// three ids never count as open.
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + "4", true);
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + "5", true);
		SaveWrapper.setBool (KeyDefine.TUTORIAL_IS_COMPLETE_ACHIVEMENT_ID_ + "8", true);
	}


    /// <summary>
    /// The checks run in order on the updated value, yet no result feeds a later check (21 and 25
    /// are never tested), so one event moves progress one step.
    /// </summary>
    void onMergeSuccess () {
		if (this.tutorialProgress == 2) {
			this.tutorialProgress = 3;
		}
		if (this.tutorialProgress == 11) {
			this.tutorialProgress = 12;
		}
		if (this.tutorialProgress == 15) {
			this.tutorialProgress = 16;
		}
		if (this.tutorialProgress == 20) {
			this.tutorialProgress = 21;
		}
		if (this.tutorialProgress == 22) {
			this.tutorialProgress = 25;
		}
    }
    void onMergeFailure () {
		// Only a failure while progress is 10 counts; any other failure is ignored.
		if (this.tutorialProgress == 10) {
			this.tutorialProgress = 11;
		}
    }

    /// <summary>
    /// The level arrives as a string under "level" and is turned into an int; only level 3 counts,
    /// granting achievement 2.
    /// </summary>
    void onMakeBlue (NotificationCenter.Notification note) {
		if (this.isOJT()) {
	        var level = note.data["level"];
			int int_level = SingletonMonoBehaviour<GameUtil>.Instance.convertStrToInt( (string)level);
			switch (int_level) {
				case 3:
					this.completeAchivement (2);
					break;
			}
		} else {
		}
    }

    /// <summary>
    /// Level 2 grants achievement 1 and level 3 grants achievement 3; any other level grants
    /// nothing.
    /// </summary>
    void onMakeYellow (NotificationCenter.Notification note) {
		if (this.isOJT()) {
			var level = note.data["level"];
			int int_level = SingletonMonoBehaviour<GameUtil>.Instance.convertStrToInt( (string)level);
			switch (int_level) {
				case 2:
					this.completeAchivement (1);
					break;
				case 3:
					this.completeAchivement (3);
					break;
			}
		}
    }

    /// <summary>
    /// Only level 3 counts, granting achievement 7.
    /// </summary>
    void onGetYellow (NotificationCenter.Notification note) {
		if (this.isOJT ()) {
			var level = note.data["level"];
			int int_level = SingletonMonoBehaviour<GameUtil>.Instance.convertStrToInt( (string)level);
			switch (int_level) {
				case 3:
					this.completeAchivement (7);
					break;
			}
		} else {
		}
    }

    /// <summary>
    /// Only level 3 counts, granting achievement 6.
    /// </summary>
    void onDefeatRed (NotificationCenter.Notification note) {
		if (this.isOJT()) {
			var level = note.data["level"];
			int int_level = SingletonMonoBehaviour<GameUtil>.Instance.convertStrToInt( (string)level);
			switch (int_level) {
				case 3:
					this.completeAchivement (6);
					break;
			}
		} else {
		}
    }
}
