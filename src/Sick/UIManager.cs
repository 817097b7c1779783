/*
 * Runs the game screen's UI: Awake looks up canvases, texts, buttons and toggles by scene path,
 * and subscribes the score, turn, stone and language handlers to NotificationCenter by method
 * name. onButtonClick takes a button name and routes it to menu, item list, share, retry,
 * purchase, review and link actions. Several flows chain DialogManager dialogs whose callbacks
 * match the pressed button by its label text. The stuck-board thunder dialog leads to spending
 * stones, buying or a rewarded video, and the game-over dialog leads to sharing, a review prompt,
 * a reward video or the retry coroutine. GameService.is_avalable serves as a shared input lock
 * across these flows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using ObroLin;

namespace Sick
{
    /// <summary>
    /// Every private reference below is filled by path lookups in Awake, so the component only
    /// works in a scene with the Canvases/UICanvas, MenuListCanvas, ItemListCanvas and DialogCanvas
    /// hierarchy and the CommonClasses and BlockClasses objects.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        //Canvas
        private Transform uiCanvas;
        private Transform menuListCanvas;
        /// <summary>
        /// The menu panel is moved, not deactivated: an anchored y of 0 shows it (menu_open) and
        /// -1500 hides it (_menuClose).
        /// </summary>
        private RectTransform menuListCanvasView;
        private Transform itemListCanvas;
        /// <summary>
        /// The item list panel is shown at x 0 and parked at x 2000 by _itemClose, both with
        /// zero-length tweens, so it appears and vanishes instantly.
        /// </summary>
        public RectTransform itemListCanvasView;
        /// <summary>
        /// The records block slides between its visible y and three times that value in
        /// showRecordUI.
        /// </summary>
        private RectTransform recordsRectTransform;

        /// <summary>
        /// Awake assigns this field even though it is public, so any value set in the Inspector is
        /// replaced by the lookup.
        /// </summary>
        public Text currentScoreText;
        private Text totalScoreText;
        /// <summary>
        /// The stone container is kept as a transform so underUISwitch can hide and show the whole
        /// group, not just its text.
        /// </summary>
        private Transform stone;
        private Text stoneText;

        //max
        private Image maxLevelRedIcon, maxLevelBlueIcon, maxLevelYellowIcon;
        /// <summary>
        /// maxTurnText is written by onTurnChange, highScoreText is fed by onScoreChange, and the
        /// per-colour texts and icons are written by changeMaxLevelText.
        /// </summary>
        private Text highScoreText, maxLevelRedText, maxLevelBlueText, maxLevelYellowText, maxLevelDefeatText, maxLevelGetText, maxTurnText;

        /// <summary>
        /// The credit line is filled only while a share screenshot is taken and emptied straight
        /// after, so it shows in the image but not on screen.
        /// </summary>
        private Text shareCreditText;

        //switch
        private Toggle bgmToggle, soundToggle, vibrationToggle;

        //Instance
        private CommonClasses common;
        /// <summary>
        /// Looked up from the BlockClasses object in Awake; the thunder and record code below goes
        /// through its thunder, leveler and designer members.
        /// </summary>
        private BlockClasses bc;

        //Button
        public GameObject menuButtonObj;
        /// <summary>
        /// Shaken by _share and switched on and off with the record UI in underUISwitch.
        /// </summary>
        public GameObject shareButtonObj;
        private GameObject menuButtonIconObj, shareButtonIconObj;
        /// <summary>
        /// The retry icon spins once before the retry confirmation opens, and input stays locked
        /// during the spin.
        /// </summary>
        private GameObject retryButtonObj, retryButtonIconObj;

        /// <summary>
        /// True while the item list is in view. windowCloser reads it to decide whether the escape
        /// key closes the item list or the menu. item_open and both purchase cases set it, and
        /// _itemClose clears it.
        /// </summary>
        private bool is_item_open;

        /// <summary>
        /// Cleared when a rewarded video opens. The close handler and WaitRewardedEvents read it to
        /// choose between starting the thunder coroutine and showing the thunder dialog again.
        /// </summary>
        private bool shouldRewarded;// trueならrewardチェックを飛ばす

        /// <summary>
        /// The observers are registered first, by name strings that match the private handlers
        /// below. All other references are found by hierarchy path. Unity's Find returns null for a
        /// missing path, so renaming or moving any of these scene objects makes the chained
        /// .gameObject or GetComponent call throw here.
        /// </summary>
        private void Awake ()
        {
            ///////////////////////////////////////////////////////
            //Observer登録
            NotificationCenter.DefaultCenter.AddObserver(this, "onLanguageChanged");
            NotificationCenter.DefaultCenter.AddObserver(this, "onScoreChange");
            NotificationCenter.DefaultCenter.AddObserver(this, "onTurnChange");
            NotificationCenter.DefaultCenter.AddObserver(this, "onStoneChange");

            common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
            bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();

            // Every later lookup under the UI canvas starts from this transform, so this object
            // must exist before the scores, records and buttons can be found.
            uiCanvas = GameObject.Find("Canvases/UICanvas").gameObject.transform;

            recordsRectTransform = uiCanvas.Find("Records").transform.GetComponent<RectTransform>();

            currentScoreText = uiCanvas.Find("Scores/CurrentScore").gameObject.transform.GetComponent<Text>();
            totalScoreText = uiCanvas.Find("Scores/TotalScore").gameObject.transform.GetComponent<Text>();
            stone = uiCanvas.Find("Scores/Stone").gameObject.transform;
            stoneText = stone.Find("Text").gameObject.transform.GetComponent<Text>();

            // This is the same Records object as recordsRectTransform, kept as a Transform so the
            // nested Red, Blue, Yellow, HighScore, Defeat, Get and Turn paths can be resolved from
            // it.
            Transform recordBaseObject = uiCanvas.Find("Records").gameObject.transform;
            maxLevelRedIcon = recordBaseObject.Find("Red/Icon").gameObject.transform.GetComponent<Image>();
            maxLevelBlueIcon = recordBaseObject.Find("Blue/Icon").gameObject.transform.GetComponent<Image>();
            maxLevelYellowIcon = recordBaseObject.Find("Yellow/Icon").gameObject.transform.GetComponent<Image>();
            highScoreText = recordBaseObject.Find("HighScore/Text").gameObject.transform.GetComponent<Text>();
            maxLevelRedText = recordBaseObject.Find("Red/Text").gameObject.transform.GetComponent<Text>();
            maxLevelBlueText = recordBaseObject.Find("Blue/Text").gameObject.transform.GetComponent<Text>();
            maxLevelYellowText = recordBaseObject.Find("Yellow/Text").gameObject.transform.GetComponent<Text>();
            maxLevelDefeatText = recordBaseObject.Find("Defeat/Text").gameObject.transform.GetComponent<Text>();
            maxLevelGetText = recordBaseObject.Find("Get/Text").gameObject.transform.GetComponent<Text>();
            maxTurnText = recordBaseObject.Find("Turn/Text").gameObject.transform.GetComponent<Text>();

            menuButtonObj= uiCanvas.Find("Buttons/MenuButton").gameObject;
            menuButtonIconObj = uiCanvas.Find("Buttons/MenuButton/Icon").gameObject;
            shareButtonObj = uiCanvas.Find("Buttons/ShareButton").gameObject;
            shareButtonIconObj = uiCanvas.Find("Buttons/ShareButton/Icon").gameObject;

            //MenuList
            menuListCanvas = GameObject.Find("Canvases/MenuListCanvas").gameObject.transform;

            // The RectTransform found here is what menu_open and _menuClose tween. The item canvas
            // view below is resolved the same way.
            menuListCanvasView = menuListCanvas.Find("View/").transform.GetComponent<RectTransform>();
            itemListCanvas = GameObject.Find("Canvases/ItemListCanvas").gameObject.transform;
            itemListCanvasView = itemListCanvas.Find("View/").transform.GetComponent<RectTransform>();

            // The retry button sits inside the menu's ConfigView, so it is only reachable while
            // the menu is open. That is why the retry case avoids the MENU-state check in
            // _isButtonPushable.
            retryButtonObj = menuListCanvas.Find("View/ConfigView/RetryButton").gameObject;
            retryButtonIconObj = menuListCanvas.Find("View/ConfigView/RetryButton/Icon").gameObject;

            bgmToggle = menuListCanvas.Find("View/ConfigView/SwitchContainer/BgmSwitch/Toggle").transform.GetComponent<Toggle>();
            soundToggle = menuListCanvas.Find("View/ConfigView/SwitchContainer/SoundSwitch/Toggle").transform.GetComponent<Toggle>();
            vibrationToggle = menuListCanvas.Find("View/ConfigView/SwitchContainer/VibrationSwitch/Toggle").transform.GetComponent<Toggle>();
            shareCreditText = GameObject.Find("Canvases/DialogCanvas/ShareCredit").gameObject.transform.GetComponent<Text>();

            onLanguageChanged();

            //1384
            if(GameUtil.isVerticalLongDevice()) {
                RectTransform background = menuListCanvasView.Find("Background").GetComponent<RectTransform>();
                background.sizeDelta = new Vector2(background.sizeDelta.x, 1384);
                RectTransform backgroundItem = itemListCanvasView.Find("Background").GetComponent<RectTransform>();
                // The item background copies the already-resized menu background size, so both
                // panels keep the same height.
                backgroundItem.sizeDelta = background.sizeDelta;

                menuListCanvasView.Find("ScrollView").GetComponent<RectTransform>().sizeDelta = new Vector2(640, 968);
                menuListCanvasView.Find("ScrollView").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -64);
                menuListCanvasView.Find("ConfigView").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -588);

                uiCanvas.Find("Buttons").transform.localPosition = new Vector3(0, 530, 0);

                uiCanvas.Find("Scores").transform.localPosition = new Vector3(0, 50, 0);
            }
        }

        /// 動画広告が表示した際に呼ばれます
        void ISRewardedVideoAdOpenedEvent()
        {
            // Resetting at the start of each video stops a reward flag from an earlier playback
            // from counting for this one.
            shouldRewarded = false;
        }

        /// 動画広告が閉じられた際に呼ばれます
        void ISRewardedVideoAdClosedEvent()
        {
            Debug.Log("blb ISRewardedVideoAdClosedEvent");

            // If the reward flag is already set when the video closes, the thunder runs at once.
            // Otherwise the decision waits in WaitRewardedEvents, so a reward that arrives just
            // after the close still counts.
            if (this.shouldRewarded)
            {
                StartCoroutine(bc.thunder.exec());
            }
            else
            {
                StartCoroutine(WaitRewardedEvents());
            }
        }

        /// 0.5秒待っても動画広告報酬がもらえなかった場合の処理
        private IEnumerator WaitRewardedEvents()
        {
            //should rewardedを0.5秒間待つ
            yield return new WaitForSeconds(0.5f);

            if (this.shouldRewarded)
            {
                StartCoroutine(bc.thunder.exec());
            }
            else
            {
                //ローディングが失敗している場合はshould rewardedが飛んでこないのでダイアログを再表示
                thunderDialog();
            }
        }

        /////////////////////////////////////////////////////
        ///////////Callbacks/////////////////////////////////
        private void onLanguageChanged()
        {
        }

        /////////////////////////////////////////////////////
        ////////////UI//////////////////////////////////////
        /// <summary>
        /// ボタンコールバック
        /// </summary>
        public void onButtonClick(string button_name)
        {
            // The string passed by the UI selects the case. Unknown names fall to default and do
            // nothing.
            switch (button_name)
            {
                ///////////////////////////////////////////////////////
                default:
                    break;
                case "menu_open":
                    {
                        if (_isButtonPushable())
                        {
                            // The menu slides to y 0 over 0.2 s as the game enters its menu state.
                            // The icon turns 90 degrees and the music drops to half volume until
                            // _menuClose restores MAX_VOLUME.
                            menuListCanvasView.DOAnchorPos(new Vector3(0, 0, 0), 0.2f);
                            common.game.gameMenu();

                            VibrationWrapper.impact(1);
                            common.sound.button(button_name);
                            menuButtonIconObj.transform.DORotate(new Vector3(0f, 0f, 90f), 0.2f);
                            common.music.changeVolume(0.5f);

                            // The ranking is refreshed on every menu open.
                            common.score.updateRanking();

                        }
                    }
                    break;
                case "menu_close":
                    {
                        // This case skips _isButtonPushable because that check refuses while the
                        // state is MENU, which is exactly when the menu is open. gameMenuEnd runs
                        // before the slide-out.
                        common.game.gameMenuEnd();
                        _menuClose();
                    }
                    break;
                case "item_open":
                    {
                        // Uses the menu_open sound key. The zero-duration tween snaps the item
                        // list into view.
                        is_item_open = true;
                        common.sound.button("menu_open");
                        itemListCanvasView.DOAnchorPos(new Vector3(0, 0, 0), 0);
                    }
                    break;

                case "item_close":
                    {
                        // Only the purchase case sets purchase mode, and the thunder dialog's buy
                        // button triggers that case. Closing the list in this mode unlocks input,
                        // closes both the list and the menu, and returns the player to the thunder
                        // dialog instead of the board.
                        if (GameService.is_purchase_mode)
                        {
                            GameService.is_purchase_mode = false;
                            GameService.is_avalable = true;
                            _itemClose();
                            // Re-enters this switch so the game leaves its menu state and the menu
                            // slides out in the usual way.
                            onButtonClick("menu_close");

                            thunderDialog();
                        }
                        else
                        {
                            // Outside purchase mode, closing the list only plays a sound and hides
                            // the panel. The menu behind it stays open.
                            common.sound.play("clear01");
                            _itemClose();
                        }
                    }
                    break;
                ///////////////////////////////////////////////////////
                case "share":
                    {
                        if (_isButtonPushable())
                        {                         
                            common.sound.button(button_name);
                            _share();
                        }
                    }
                    break;
 
                case "restore":
                    {
                        common.purchase.restorePurchases();
                    }
                    break;
                case "retry":
                    {

                        // Retry checks the lock directly instead of calling _isButtonPushable,
                        // because it is pressed inside the open menu where the MENU state would
                        // make that helper refuse.
                        if (!GameService.is_avalable)
                        {
                            common.sound.cantMove();
                            return;
                        }
                        // The lock is taken before the 0.5 s spin, and the confirmation opens only
                        // from OnComplete, so a second tap during the spin is refused by the check
                        // above.
                        GameService.is_avalable = false;
                        common.sound.button(button_name);

                        retryButtonIconObj.transform.DORotate(new Vector3(0f, 0f, -360f), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack).
                            OnComplete(() => {
                                _retry();
                            });

                    }
                    break; 
                ///////////////////////////////////////////////////////
                case "tutorial":
                    {
                        // The menu closes before the tutorial confirmation appears, and the
                        // confirmation decides whether play resumes.
                        _menuClose();
                        _tutorial();
                    }
                    break;
                case "purchase":
                    {
                        if (_isButtonPushable())
                        {
                            // Purchase mode tells item_close to lead back to the thunder dialog.
                            // The rows are built before the panels move, and menu_open is reused
                            // to bring the menu in behind the list.
                            GameService.is_purchase_mode = true;
                            common.row.createRowsFromMaster("purchase");
                            is_item_open = true;
                            // menu_open runs its own _isButtonPushable check. The thunder dialog's
                            // buy path sets is_avalable and the PLAYING state before calling
                            // purchase, so both checks pass.
                            onButtonClick("menu_open");
                            common.ui.itemListCanvasView.DOAnchorPos(new Vector3(0, 0, 0), 0).SetEase(Ease.InOutElastic);
                        }
                    }
                    break;
                
                case "purchase_from_main_screen":
                    {
                        if (_isButtonPushable())
                        {
                            // Same steps as purchase but without purchase mode, so closing this
                            // list just hides it and plays a sound.
                            common.row.createRowsFromMaster("purchase");
                            is_item_open = true;
                            onButtonClick("menu_open");
                            common.ui.itemListCanvasView.DOAnchorPos(new Vector3(0, 0, 0), 0).SetEase(Ease.InOutElastic);
                        }
                    }
                    break;
                case "iap":
                    {
                        _iap();
                    }
                    break;
                ///////////////////////////////////////////////////////
                case "review":
                    {
                        _reviewFromMenu();
                    }
                    break;

                  ///////////////////////////////////////////////////////
                                case "interruption":
                                    {
                                        // The menu closes first. The quit confirmation then locks
                                        // input until it is answered.
                                        _menuClose();
                                        appQuit();
                                    }
                                    break;
                        //IO//////////////
                            case "mail":
                                {
                                    MailService.Instance.claim(StringManager.Instance.get("WORD_CLAIM", null));
                                }
                                break;
                            case "privacy":
                                {
                                    Application.OpenURL(Define.PRIVACY_URL);
                                }
                                break;
                            case "tos":
                                {
                                    Application.OpenURL(Define.TOS_URL);
                                }
                                break;
                            case "jalrara":
                                {
                                    // The link target depends on the platform: GameUtil.isIOS
                                    // picks the iOS constant, and every other platform gets the
                                    // default one.
                                    string url = GameUtil.isIOS() ? Define.JALRARA_URL_IOS : Define.JALRARA_URL;
                                    Application.OpenURL(url);
                                }
                                break;
                            case "garnevia":
                                {
                                    string url = Define.GARNEVIA_URL;
                                    Application.OpenURL(url);
                                }
                                break;
                        }
        }

                    //------------------------------------------------------------------
                    ///////////////////////////////////////////////////////////////////
                    private void _reviewFromMenu()
                    {

                        // The labels are fetched once and captured by the callback, which matches
                        // the pressed label against them. cancel_index 2 points at
                        // DialogManager.CANCEL, the last of the three buttons.
                        string review_button_name = StringManager.Instance.get("WORD_REVIEW", null);
                        string mail_button_name = StringManager.Instance.get("WORD_CLAIM", null);

                        var param = DialogManager.createParam();
                        param.title = StringManager.Instance.get("WORD_VERSION", null) + " : " + Define.BUNDLE_VERSION;
                        param.message = StringManager.Instance.get("MESSAGE_REVIEW_ASK", null);
                        param.cancel_index = 2;
                        param.buttonNames = new string[] {
                            review_button_name,
                            mail_button_name,
                            DialogManager.CANCEL
                        };

                        param.callback = (s) =>
                        {
                                    // Cancel matches neither branch, so it only closes the dialog.
                                    if(s == review_button_name) {
                                common.review.RequestReview();
                            }
                            else if(s == mail_button_name) {

                                MailService.Instance.claim(StringManager.Instance.get("WORD_CLAIM", null));
                            }
                        };
                        FindObjectOfType<DialogManager>().add(param);
                    }

         
        /// <summary>
        /// ボタンクリック可能な状態か
        /// </summary>
        /// <returns></returns>
        private bool _isButtonPushable()
        {
            // Refuses, with the cant-move sound, while input is locked or while the game is in its
            // MENU state. Callers drop their action when this returns false.
            if (!GameService.is_avalable)
            {
                common.sound.cantMove();
                return false;
            }
            if (GameService.state == GameService.STATE.MENU)
            {
                common.sound.cantMove();
                return false;
               }
            return true;
        }

        /// <summary>
        /// リワードのやり方決めて
        /// </summary>
        private void _reward(int stone_count = 5)
        {
            // When no video is ready, the player is told, the ad service is initialised again for
            // a later try, and the game-over dialog is rebuilt. IS_GOT_REWARD_STONE stays unset,
            // so the reward button is offered again.
            if (!ADService.Instance.canPlayMovie())
            {
                common.ticker.add(StringManager.Instance.get("TICKER_LOAD_ERROR", null));
                ADService.Instance.init();
                _gameOver();
                return;
            }

            ADService.Instance.playMovie((res) =>
            {
                if (res)
                {
                    common.sound.rare();
                    string stone_text = StringManager.Instance.get("WORD_STONE", null);
                    // TICKER_RARE_DEFEAT02 takes the stone word and the count. With the default of
                    // 5, the ticker names 5 stones and the player gains 5.
                    string message = StringManager.Instance.get("TICKER_RARE_DEFEAT02", new string[]
                    {
                        stone_text,
                        stone_count.ToString()
                    });
                    common.ticker.add(message);
                    common.stone.gain(stone_count);

                    // Saving this flag removes the reward button from later game-over dialogs,
                    // since _gameOver only offers it while the flag is false. The dialog is then
                    // rebuilt showing the new stone total.
                    SaveWrapper.setBool(KeyDefine.IS_GOT_REWARD_STONE, true);
                    _gameOver();

                }
                else
                {
                    // A failed or skipped playback grants nothing, initialises the ad service
                    // again and returns to the game-over dialog with the reward button still
                    // offered.
                    ADService.Instance.init();
                    _gameOver();
                }

            });

        }
        /// <summary>
        /// リワードのやり方決めて
        /// </summary>
        private void _review(int add_point = 10)
        {

            string review_button_name = StringManager.Instance.get("WORD_REVIEW", null);
            string mail_button_name = StringManager.Instance.get("WORD_CLAIM", null);

            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get("WORD_VERSION", null) + " : " + Define.BUNDLE_VERSION;
            param.message = StringManager.Instance.get("MESSAGE_REVIEW_ASK", null); ;
            param.cancel_index = 2;
            param.buttonNames = new string[] {
                review_button_name,
                mail_button_name,
                DialogManager.CANCEL
            };

            param.callback = (s) =>
            {
                if (s == review_button_name)
                {
                    common.review.RequestReview();
                    GameUtil.Instance.wait(1.0f, () => {
                        _gameOver();
                    });
                }
                else if (s == mail_button_name)
                {

                    MailService.Instance.claim(StringManager.Instance.get("WORD_CLAIM", null));
                    _gameOver();
                }
                else
                {
                    _gameOver();
                }
            };
            FindObjectOfType<DialogManager>().add(param);
        }
        ///////////////////////////////////////////////////////
        /// <summary>
        /// 画面Close用の共通処理 エスケープキー用
        /// </summary>
        public void windowCloser() {
            if (is_item_open) {
                onButtonClick("item_close");
            } else {
                onButtonClick("menu_close");
            }

            //エスケープを有効にするまでに少し時間をおく（連打対策）
            StartCoroutine(escapeButtonWait());
        }
        /// <summary>
        /// The coroutine runs independently of the close animation and sets the escape flag back to
        /// true after 0.5 s.
        /// </summary>
        private IEnumerator escapeButtonWait() {
            yield return new WaitForSeconds(0.5f);
            GameService.is_escape_clickable = true;
        }
        /// <summary>
        /// Both the menu_close and tutorial paths use this. iOS gets a warning vibration and other
        /// platforms a light impact.
        /// </summary>
        private void _menuClose() {
            if (GameUtil.isIOS()) {
                VibrationWrapper.warning();
            } else {
                VibrationWrapper.impact(1);
            }
            common.sound.button("menu_close");
            // Slides the panel to the hidden y of -1500 over 0.2 s, the reverse of menu_open.
            menuListCanvasView.DOAnchorPos(new Vector3(0, -1500, 0), 0.2f);
            menuButtonIconObj.transform.DORotate(new Vector3(0f, 0f, 0f), 0.5f).SetEase(Ease.OutBack);
            // Undoes the half-volume drop that menu_open applied.
            common.music.changeVolume(AudioManager.Instance.MAX_VOLUME);
        }
        private void _itemClose() {
            VibrationWrapper.impact(1);
            is_item_open = false;
            // The x of 2000 keeps the panel off-screen without deactivating it, so item_open can
            // bring it back with a single snap to x 0.
            itemListCanvasView.DOAnchorPos(new Vector3(2000, 0, 0), 0);
        }
        /// <summary>
        /// Closes the menu and asks for confirmation. OK saves IS_RETRY_GAMEOVER and ends the run
        /// through common.game.gameOver. Cancel puts the state back to PLAYING.
        /// </summary>
        private void _retry() {
            _menuClose();

            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get("DIALOG_PLAY_STOP_TITLE", null);
            param.message = StringManager.Instance.get("DIALOG_PLAY_STOP_MESSAGE", null);
            param.cancel_index = DialogManager.CANCEL_INDEX;
            param.buttonNames = new string[] {
                StringManager.Instance.get("WORD_OK", null),
                StringManager.Instance.get("WORD_CANCEL", null)
            };

            param.callback = (s) =>
            {
                if (s == StringManager.Instance.get("WORD_OK", null)) {
                    SaveWrapper.setBool(KeyDefine.IS_RETRY_GAMEOVER, true);
                    common.game.gameOver();
                } else {
                    common.game.changeState(GameService.STATE.PLAYING);
                }
            };
            FindObjectOfType<DialogManager>().add(param);
        }
        /// <summary>
        /// Each available product's localized title is posted to the ticker before the first
        /// product in the list is bought.
        /// </summary>
        private void _iap() {
            var products = common.purchase.getList();
            foreach (Product product in products) {
                common.ticker.add(product.metadata.localizedTitle);
            }

            //product[0] = no ads
            common.purchase.purchase(products[0]);
        }

        /// <summary>
        /// Reuses the play-stop dialog texts. OK starts the game's tutorial coroutine, and Cancel
        /// puts the state back to PLAYING.
        /// </summary>
        private void _tutorial() {
            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get("DIALOG_PLAY_STOP_TITLE", null);
            param.message = StringManager.Instance.get("DIALOG_PLAY_STOP_MESSAGE", null);
            param.cancel_index = DialogManager.CANCEL_INDEX;
            param.buttonNames = new string[] {
                StringManager.Instance.get("WORD_OK", null),
                StringManager.Instance.get("WORD_CANCEL", null)
            };

            param.callback = (s) =>
            {
                if (s == StringManager.Instance.get("WORD_OK", null)) {
                    StartCoroutine(common.game.tutorial());
                } else {
                    common.game.changeState(GameService.STATE.PLAYING);
                }
            };
            FindObjectOfType<DialogManager>().add(param);
        }
        /// <summary>
        /// debug.
        /// </summary>
        /// <param name="button_name">Button name.</param>
        public void onButtonClickForDebug(string button_name)
        {
            switch (button_name)
            {
                case "adshow":
                {

var paramad = DialogManager.createParam();
paramad.title = "debug";
paramad.cancel_index = 1;
paramad.buttonNames = new string[] {
    "show", "hide"
};

paramad.callback = (s) =>
{
    // The default branch covers "hide" and any other label, and it turns both banner and
    // interstitial flags off.
    switch (s)
    {
        case "show":
        {


            SaveWrapper.setBool(KeyDefine.SHOW_BANNER_AD, true);
            SaveWrapper.setBool(KeyDefine.SHOW_INTERSTITIAL_AD, true);
            break;
        }
        default:
        {

            SaveWrapper.setBool(KeyDefine.SHOW_BANNER_AD, false);
            SaveWrapper.setBool(KeyDefine.SHOW_INTERSTITIAL_AD, false);
            break;

        }

    }
};
FindObjectOfType<DialogManager>().add(paramad);
                }
                    break;
                case "adtype":
                {

var paramad = DialogManager.createParam();
paramad.title = "debug";
paramad.cancel_index = 1;
paramad.buttonNames = new string[] {
    "nend", "adg"
};

paramad.callback = (s) =>
{
    // Any label other than "nend" stores "adg" for both the banner and the interstitial type.
    switch (s)
    {
        case "nend":
        {

            SaveWrapper.setString(KeyDefine.AD_BANNER_TYPE, "nend");
            SaveWrapper.setString(KeyDefine.AD_INTERSTITIAL_TYPE, "nend");
            break;
        }
        default:
        {

            SaveWrapper.setString(KeyDefine.AD_BANNER_TYPE, "adg");
            SaveWrapper.setString(KeyDefine.AD_INTERSTITIAL_TYPE, "adg");
            break;

        }

    }
};
FindObjectOfType<DialogManager>().add(paramad);
                }
                    break;

                case "thunder":
                {
                // Closes the menu and hands control to the game's cantMove, bypassing the normal
                // board checks.
                _menuClose();

                    common.game.cantMove();
                    break;
                }
                case "debug":
                    break;

            }
        }

        /// <summary>
        /// Locks input before asking, so the board cannot be used while the quit dialog is open. OK
        /// calls common.game.quit. Cancel re-enables escape and resumes play.
        /// </summary>
        public void appQuit()
        {
            GameService.is_avalable = false;
            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get("DIALOG_PLAY_INTERRUPTION_TITLE", null);
            param.message = StringManager.Instance.get("DIALOG_PLAY_INTERRUPTION_MESSAGE", null);
            param.cancel_index = DialogManager.CANCEL_INDEX;
            param.buttonNames = new string[] {
                StringManager.Instance.get("WORD_OK", null),
                StringManager.Instance.get("WORD_CANCEL", null)
            };

            param.callback = (s) =>
            {
                    if(s == StringManager.Instance.get("WORD_OK", null)) {
                    common.game.quit();
                }
                    else {
                    //流石にメニューキーまでここには来ない前提で実装
                    GameService.is_escape_clickable = true;

                    common.game.changeState(GameService.STATE.PLAYING);
                }
                        };
            FindObjectOfType<DialogManager>().add(param);
    }



        /// <summary>
        /// 後ろのUIを切り替えする.
        /// </summary>
        /// <param name="type">Type.</param>
        public void underUISwitch(UNDER_UI type)
        {
            switch (type)
            {
                // AD is accepted but changes nothing on screen.
                case UNDER_UI.AD:
                    {
                    }
                    break;

                case UNDER_UI.RECORD:
                    {
                        showRecordUI(true);
                        menuButtonObj.SetActive(true);
                        shareButtonObj.SetActive(true);
                        stone.gameObject.SetActive(true);
                    }
                    break;


                case UNDER_UI.TUTORIAL:
                    {
                        showRecordUI(false);
                        menuButtonObj.SetActive(false);
                        shareButtonObj.SetActive(false);
                        stone.gameObject.SetActive(false);
                    }
                    break;

            }
        }

        /// <summary>
        /// The hidden position is three times the visible one. On a normal device that is y -485
        /// shown and -1455 hidden; on a tall device it is -530 and -1590. Showing takes 1 s and
        /// hiding takes 0.5 s.
        /// </summary>
        private void showRecordUI(bool is_show) {
            Vector2 pos;
            float y = -485;
            if (GameUtil.isVerticalLongDevice()) {
                y = -530;
            }

            if (is_show) {
                pos = new Vector2(0, y);
                recordsRectTransform.DOAnchorPos(pos, 1.0f);
            } else {
                pos = new Vector2(0, y*3);
                recordsRectTransform.DOAnchorPos(pos, 0.5f);
            }
        }

        /// <summary>
        /// The 0.3 s wait runs before _share, and the true flag makes it reopen the game-over
        /// dialog when done.
        /// </summary>
        IEnumerator _shareFromDialog() {
            yield return new WaitForSeconds(0.3f);
            _share(true);
        }
        /// <summary>
        /// Input stays locked from here until the screenshot callback finishes. In game-over mode
        /// the dialog is rebuilt instead of unlocking.
        /// </summary>
        private void _share(bool is_gameover = false)
        {
            shareCreditText.text = StringManager.Instance.get("SHARE_CREDIT", null);
            // The platform and bundle version are appended in parentheses after the localized
            // credit, so they appear in the captured image.
            shareCreditText.text += "(" + Application.platform + " " + Define.BUNDLE_VERSION + ")";

            GameService.is_avalable = false;
            // The DOTween shake lasts 0.2 s with strength 1, vibrato 10 and randomness 90.
            shareButtonObj.transform.DOShakeScale(0.2f,1,10,90);
            GameService.thingking_time = 0;

            // The 0.2 s wait matches the shake duration before the screen is captured.
            GameUtil.Instance.wait(0.2f, () =>
            {
                ScreenShot.Instance.Take((string imagePath) =>
                {
                    // Emptied as soon as the capture path arrives, so the credit never stays on
                    // the live screen.
                    shareCreditText.text = string.Empty;

                    var text = _getShareText();

                    SocialConnector.SocialConnector.Share(text, string.Empty, imagePath);
                    // In game-over mode input stays locked, because _gameOver opens a new dialog
                    // in its place.
                    if (is_gameover)
                    {
                        _gameOver();
                    }
                    else
                    {
                        GameService.is_avalable = true;
                    }
                });
            });
        }
        /// <summary>
        /// Fills SHARE_MESSAGE01 with three arguments. For a score of 1200 whose rank text is R,
        /// the first is "1200 (R)", the second is "\nDL:" plus the share text constant plus a
        /// newline, and the third is a newline followed by the localized hashtag.
        /// </summary>
        private string _getShareText()
        {
           string hashTag = "\n" + StringManager.Instance.get("HASHTAG", null);

           string myScore = common.score.current_score.ToString() + " (" + common.score.getScoreRank(common.score.current_score)+ ")";
           string url = "\nDL:" + Define.SHARE_URL_TEXT + "\n";
            var text = StringManager.Instance.get("SHARE_MESSAGE01", new string[] { myScore, url, hashTag});
            return text;
        }

        /// <summary>
        /// BGMトグル
        /// </summary>
        /// <param name="is_pushed">If set to <c>true</c> is pushed.</param>
        public void onBgmToggleClick(bool is_pushed = false)
        {
            // Reads the toggle's current state, not the argument. Turning BGM on starts the music
            // at half volume and saves BGM_ON.
            if (bgmToggle.isOn)
            {

                SaveWrapper.setBool(KeyDefine.BGM_ON, true);
                common.music.play();
                common.music.changeVolume(0.5f);
                // is_pushed separates a real tap, which gets a confirmation sound, from the silent
                // replay done by setSoundConfig.
                if (is_pushed)
                {
                    common.sound.button("bgm_on");
                }
            }
            else
            {
                SaveWrapper.setBool(KeyDefine.BGM_ON, false);
                common.music.stop();
            }
        }
        /// <summary>
        /// SEトグル
        /// </summary>
        public void onSoundToggleClick(bool is_pushed = false)
        {
            // Only the saved SOUND_ON flag changes here. The sound confirming the switch plays
            // only on a real tap.
            if (soundToggle.isOn)
            {
                SaveWrapper.setBool(KeyDefine.SOUND_ON, true);
                if (is_pushed)
                {
                    common.sound.button("sound_on");
                }
            }
            else
            {
                SaveWrapper.setBool(KeyDefine.SOUND_ON, false);
            }
        }

        /// <summary>
        /// バイブルトグル
        /// </summary>
        public void onVibrationToggleClick(bool is_pushed = false)
        {
            // A real tap that turns vibration on gives one light impact as feedback.
            if (vibrationToggle.isOn)
            {
                SaveWrapper.setBool(KeyDefine.VIBRATION_ON, true);
                if (is_pushed)
                {
                    VibrationWrapper.impact(1);
                }

            }
            else
            {
                SaveWrapper.setBool(KeyDefine.VIBRATION_ON, false);
            }
        }

        /// <summary>
        /// 各トグルボタンの初期化
        /// </summary>
        public void setSoundConfig()
        {
            bgmToggle.isOn = SaveWrapper.getBool(KeyDefine.BGM_ON);
            onBgmToggleClick();

            soundToggle.isOn = SaveWrapper.getBool(KeyDefine.SOUND_ON);
            onSoundToggleClick();

            vibrationToggle.isOn = SaveWrapper.getBool(KeyDefine.VIBRATION_ON);
            onVibrationToggleClick();
        }

        /// <summary>
        /// Refreshes all five record slots from the leveler's currentMaxLevel values. Each type
        /// must have an entry there, or the dictionary lookup throws.
        /// </summary>
        public void updateMaxLevelUI()
        {
            changeMaxLevelText(BlockLeveler.LevelType.RED_APPEAR, bc.leveler.currentMaxLevel[BlockLeveler.LevelType.RED_APPEAR]);
            changeMaxLevelText(BlockLeveler.LevelType.BLUE_CREATE, bc.leveler.currentMaxLevel[BlockLeveler.LevelType.BLUE_CREATE]);
            changeMaxLevelText(BlockLeveler.LevelType.YELLOW_CREATE, bc.leveler.currentMaxLevel[BlockLeveler.LevelType.YELLOW_CREATE]);
            changeMaxLevelText(BlockLeveler.LevelType.DEFEAT, bc.leveler.currentMaxLevel[BlockLeveler.LevelType.DEFEAT]);
            changeMaxLevelText(BlockLeveler.LevelType.GET, bc.leveler.currentMaxLevel[BlockLeveler.LevelType.GET]);

        }
        /// <summary>
        /// 最大段のテキストを変更
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="level">Level.</param>
        public void changeMaxLevelText(BlockLeveler.LevelType type, int level)
        {
            // The icon name is worked out for every type, but only the red, blue and yellow cases
            // load a sprite from Resources with it.
            string icon_name = bc.designer.getIconName(level, BlockManager.convertBlockTypeFromLevelType(type));

            switch (type)
            {
                case BlockLeveler.LevelType.RED_APPEAR:
                    maxLevelRedText.text = level.ToString();
                    maxLevelRedIcon.sprite = Resources.Load<Sprite>(Define.GAMEICONS_PATH + icon_name);
                    break;
                case BlockLeveler.LevelType.BLUE_CREATE:
                    maxLevelBlueText.text = level.ToString();
                    maxLevelBlueIcon.sprite = Resources.Load<Sprite>(Define.GAMEICONS_PATH + icon_name);

                    break;
                case BlockLeveler.LevelType.YELLOW_CREATE:
                    maxLevelYellowText.text = level.ToString();
                    maxLevelYellowIcon.sprite = Resources.Load<Sprite>(Define.GAMEICONS_PATH + icon_name);

                    break;
                // DEFEAT and GET have no icon fields, so only their number changes.
                case BlockLeveler.LevelType.DEFEAT:
                    maxLevelDefeatText.text = level.ToString();

                    break;
                case BlockLeveler.LevelType.GET:
                    maxLevelGetText.text = level.ToString();

                    break;
            }
        }

        /// <summary>
        /// スコアが変更されてるのでUIを切り替える
        /// </summary>
        private void onScoreChange()
        {
            // Passes each new total to the ShowCountCycle component on its text rather than
            // writing the text directly.
            currentScoreText.transform.GetComponent<ShowCountCycle>().GetNext(common.score.current_score);
            totalScoreText.transform.GetComponent<ShowCountCycle>().GetNext(common.score.total_current_score);
            highScoreText.transform.GetComponent<ShowCountCycle>().GetNext(common.score.high_score);
        }
        /// <summary>
        /// ターン数のテキストを更新
        /// </summary>
        private void onTurnChange()
        {
            // The turn count is written directly, unlike the scores and stones, which go through
            // ShowCountCycle.
            maxTurnText.text = GameService.current_turn.ToString();
        }
        /// <summary>
        /// 石の変更に合わせる
        /// </summary>
        private void onStoneChange()
        {
            // The stone counter is fed through ShowCountCycle in the same way as the scores.
            stoneText.transform.GetComponent<ShowCountCycle>().GetNext(common.stone.have_count);

        }

        //////////////////////////////////////////////////////
        //////////Camera/////////////////////////////////////
        ///
        //色を変える
       public IEnumerator  changeCameraColor(Color color, float time = 1.0f) {
            yield return StartCoroutine(_changeColor(color, time));
        }

        /// <summary>
        /// Fades the main camera's background linearly over the given duration. For example, red
        /// going from 0.2 to 1.0 over 1 s gives a margin of 0.8, so a 0.016 s frame adds 0.0128.
        /// Alpha is left unchanged.
        /// </summary>
        IEnumerator _changeColor(Color toColor, float duration) {
            Color fromColor = Camera.main.GetComponent<Camera>().backgroundColor;

            float endTime = Time.time + duration;
            float marginR = toColor.r - fromColor.r;
            float marginG = toColor.g - fromColor.g;
            float marginB = toColor.b - fromColor.b;

            // Each frame adds its share of the margin based on deltaTime. The total can stop
            // slightly short of or pass the target, which the assignment after the loop corrects.
            while (Time.time < endTime) {
                fromColor.r = fromColor.r + Time.deltaTime / duration * marginR;
                fromColor.g = fromColor.g + Time.deltaTime / duration * marginG;
                fromColor.b = fromColor.b + Time.deltaTime / duration * marginB;
                Camera.main.GetComponent<Camera>().backgroundColor = fromColor;
                yield return 0;
            }

            // Setting the exact target here removes any rounding left over from the per-frame
            // steps.
            Camera.main.GetComponent<Camera>().backgroundColor = toColor;

            yield break;
        }



        /// <summary>
        /// Built when the board is stuck. Its text and buttons depend on the saved
        /// LAST_THUNDER_COUNT and on whether the player holds enough stones. The video-failure,
        /// reward-timeout and purchase-close paths all rebuild it.
        /// </summary>
        public void thunderDialog() {
            int last_thunder_count = SaveWrapper.getInt(KeyDefine.LAST_THUNDER_COUNT);
            int need_stone_count = bc.thunder.getNeedStoneCount(last_thunder_count);

            //Message
            string thunder_text = StringManager.Instance.get("WORD_THUNDER", null);
            string stone_text = StringManager.Instance.get("WORD_STONE", null);
            string use_button_name = string.Empty;
            string max_num = bc.thunder.TARGET_MAX_NUM.ToString();
            string message = StringManager.Instance.get("USE_THUNDER_MESSAGE01", new string[] { thunder_text, max_num });
            message += "\n\n";

            // When stones are short, the same label is used both as the first button and as the
            // value the callback checks to start buying.
            string buy_message = StringManager.Instance.get("WORD_BUY", StringManager.Instance.get("WORD_STONE", null));
            string video_button_name = StringManager.Instance.get("USE_THUNDER_VIDEO_BUTTON", null);
            int giveup_index = 1;//動画ボタンがない時はgiveup_indexは１

            // With enough stones, the message shows the remaining count and the cost against the
            // stones held, and the first button runs the thunder. Otherwise the message names the
            // stones needed and the first button becomes the buy label.
            if (common.stone.have_count >= need_stone_count) {
                message += StringManager.Instance.get("USE_THUNDER_REMAIN", last_thunder_count.ToString());
                message += "\n";
                message += StringManager.Instance.get("USE_THUNDER_NEED_STONE", new string[] { stone_text, need_stone_count.ToString(), common.stone.have_count.ToString() });
                message += "\n";

                use_button_name = StringManager.Instance.get("USE_THUNDER_EXEC_BUTTON", null);
            } else {
                message += StringManager.Instance.get("USE_THUNDER_MESSAGE01_NG", new string[] { thunder_text, stone_text, need_stone_count.ToString() });
                use_button_name = buy_message;
            }

            string[] button_name;

            // The video button is offered only when the saved count is exactly 3. giveup_index is
            // the index of the give-up button, which is always last: 2 with the video button, 1 without.
            if (last_thunder_count == 3) {
                button_name = new string[] { use_button_name, video_button_name,StringManager.Instance.get("WORD_GIVEUP", null) };
                giveup_index = 2;
            } else {
                button_name = new string[] { use_button_name,StringManager.Instance.get("WORD_GIVEUP", null) };
                giveup_index = 1;
            }

            //サンダーを使うか、石を買うかの最後の選択ダイアログ
            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get("WORD_CANT_MOVE", null);
            param.message = message;
            // The give-up button is always the last one, so its index is also the cancel index.
            param.cancel_index = giveup_index;
            param.buttonNames = button_name;

            param.callback = (s) =>
            {
                            // The pressed label is compared with the first button's label first.
                            // The nested check then decides between buying and spending, since the
                            // first button carries one of the two labels.
                            if(s == use_button_name) {
                    if (s == buy_message) {
                        // After 0.5 s, input is unlocked and the state is set to PLAYING before
                        // purchase is clicked, so the purchase case's _isButtonPushable check and
                        // its menu_open pass.
                        GameUtil.Instance.wait(0.5f, () => {
                            GameService.is_avalable = true;
                            common.game.changeState(GameService.STATE.PLAYING);
                            common.ui.onButtonClick("purchase");
                        });
                    } else {
                        // Stones are spent before the thunder coroutine starts. The cost comes
                        // from the count read when the dialog was built.
                        common.stone.use(need_stone_count);

                        //サンダー説明
                        StartCoroutine(bc.thunder.exec());
                    }
                    }
                    else if(s == video_button_name) {

                    // When no video is ready, the player is told, the ad service is initialised
                    // again and the same dialog is rebuilt, so they can still spend, buy or give
                    // up.
                    if (!ADService.Instance.canPlayMovie()) {

common.ticker.add(StringManager.Instance.get("TICKER_LOAD_ERROR", null));
                        ADService.Instance.init();

                        thunderDialog();
                        return;
                    }

                    ADService.Instance.playMovie((res) => {
                        if(res) {
                            // After a successful video, the thunder starts 0.5 s later. A failed
                            // video rebuilds this dialog instead.
                            GameUtil.Instance.wait(0.5f, () => {
                                StartCoroutine(bc.thunder.exec());
                            });
                        } else {
                            ADService.Instance.init();
                            thunderDialog();

                        }
                    });
                }
                            else if(s == StringManager.Instance.get("WORD_GIVEUP", null)) {
                    // Giving up goes to the game's own gameOver, not to the dialog in this class.
                    common.game.gameOver();
                }
                        };
            FindObjectOfType<DialogManager>().add(param);

        }

        /// <summary>
        /// Plays the applause sound, keyed on the final score, before building the game-over
        /// dialog.
        /// </summary>
        public void gameOver() {
                common.sound.clap(common.score.current_score);
                _gameOver();

        }

        /// <summary>
        /// ゲームオーバー ダイアログ表示
        /// </summary>
        private void _gameOver() {
            // The same count is used for the button label and for the grant in _reward, so the two
            // always match.
            int reward_stone_count = 5;
            string reward_button = StringManager.Instance.get("REWARD_STONE_BUTTON", new string[] { StringManager.Instance.get("WORD_STONE", null), reward_stone_count.ToString() });
            var param = DialogManager.createParam();

            // The dialog title is the rank text for the current score.
            param.title = common.score.getScoreRank(common.score.current_score);

            // The bonus stones derived from the score. The reward button below needs at least 2 of them.
            int gameover_stone = common.stone.getGameoverStone(common.score.current_score);
            bool is_got_gameover_stone = SaveWrapper.getBool(KeyDefine.IS_GOT_GAMEOVER_STONE, false);
            bool is_got_reward_stone = SaveWrapper.getBool(KeyDefine.IS_GOT_REWARD_STONE, false);

            // The score bonus is paid only while IS_GOT_GAMEOVER_STONE is false. When the dialog
            // is rebuilt after sharing, a review or a reward, the flag blocks a second payment.
            if (gameover_stone > 0 && !is_got_gameover_stone)
            {
                common.particle.confetti(common.score.current_score);
                common.stone.gain(gameover_stone);
                param.message = _getScoreMessages(gameover_stone) + "\n\n";
                //フラグ立て
                SaveWrapper.setBool(KeyDefine.IS_GOT_GAMEOVER_STONE, true);

            }

            // The advice is appended after any bonus message and is chosen anew each time the
            // dialog is built.
            param.message += _getAdviceMessages() + "\n";

            string[] buttons;

            // Retry is always last and is the cancel index. For example, with 5 or more saved game
            // overs, no review done, no reward taken yet and a bonus of 3 stones, the buttons are
            // Share, reward, Asking and Retry, and cancel_index is 3.
            if (SaveWrapper.getInt(KeyDefine.GAMEOVER_COUNT, 0) >= 5 && !SaveWrapper.getBool(KeyDefine.REVIEW_DONE)) {
                common.review.RequestReviewPopUpForIos();
                if (!is_got_reward_stone && gameover_stone >= 2) {
                    param.cancel_index = 3;
                    buttons = new string[] {
                        StringManager.Instance.get("WORD_SHARE", null),
                        reward_button,
                        StringManager.Instance.get("WORD_ASKING", null),
                        StringManager.Instance.get("WORD_RETRY", null)
                    };
                } else {
                    param.cancel_index = 2;
                    buttons = new string[] {
                        StringManager.Instance.get("WORD_SHARE", null),
                        StringManager.Instance.get("WORD_ASKING", null),
                        StringManager.Instance.get("WORD_RETRY", null)
                    };
                }
            } else if (!is_got_reward_stone && gameover_stone >= 2){
                param.cancel_index = 2;
                buttons = new string[] {
                    StringManager.Instance.get("WORD_SHARE", null),
                    reward_button,
                    StringManager.Instance.get("WORD_RETRY", null)
                };
            } else {
                param.cancel_index = 1;
                buttons = new string[] {
                    StringManager.Instance.get("WORD_SHARE", null),
                    StringManager.Instance.get("WORD_RETRY", null)
                };
            }

            param.buttonNames = buttons;


            // The labels are compared in order, so each pressed button runs exactly one branch.
            // Share, Asking and the reward all lead back to this dialog later, and only Retry
            // moves on to the next game.
            param.callback = (s) =>
        {
                    if(s == StringManager.Instance.get("WORD_SHARE", null)) {
                        StartCoroutine(_shareFromDialog());
                }
                else if(s == StringManager.Instance.get("WORD_ASKING", null)) {
                        _review();
                }

                    else if(s== reward_button) {
                        _reward(reward_stone_count);
                }
                    else if(s == StringManager.Instance.get("WORD_RETRY", null)) {
                        StartCoroutine(_gameOverEnd());
                }
            };
            FindObjectOfType<DialogManager>().add(param);

        }

        /// <summary>
        /// Shows the indicator, lets the blocks fall one by one, asks for notification permission
        /// and shows a platform interstitial, then starts the game's retry. For example, 20 blocks
        /// take about 2 s at 0.1 s each, and the ad phase adds 4 s on both iOS and Android.
        /// </summary>
        private IEnumerator _gameOverEnd() {
            common.indicator.start();
            yield return new WaitForSeconds(0.5f);
            common.sound.play("tinkle2");
            GameObject blockList = GameObject.Find("BlockList");

            foreach (Transform t in blockList.transform) {
                yield return new WaitForSeconds(0.1f);
                t.GetComponent<Block>().fallout();
            }

            //通知の許可ダイアログを表示する
            LocalNotification.Instance.showPermissionDialog();

            if (GameUtil.isNetworkOnline()) {
            }

            //ここに広告をキメる
            if (GameUtil.isIOS()) {
                //広告出来れば全画面なので待つ
                yield return new WaitForSeconds(1.0f);

                // A saved NETWORK_AD_TYPE of "adgene" uses ADService's interstitial. Any other
                // value, including the default "admob", uses the AdMob interstitial.
                string ad_type = SaveWrapper.getString(KeyDefine.NETWORK_AD_TYPE, "admob");

                if (ad_type == "adgene") {
                    ADService.Instance.showInterstitial(100);

                } else {
                    common.admob.showInterstital();

                }
                yield return new WaitForSeconds(3.0f);

            } else if (GameUtil.isAndroid()) {

                yield return new WaitForSeconds(1.0f);

                common.admob.showInterstital();

                yield return new WaitForSeconds(1.0f);
                if (GameUtil.getLang() == "ja") {
                }
                yield return new WaitForSeconds(2.0f);

            }

            // The indicator stops before the retry coroutine is started. That coroutine is
            // started, not awaited, so this coroutine ends straight away.
            common.indicator.stop();
            StartCoroutine(common.game.gameRetry());

        }

        /// <summary>
        /// Fills TICKER_BONUS with the stone word and the number of stones just gained.
        /// </summary>
        private string _getScoreMessages(int gain_stone) {
            string messages = StringManager.Instance.get("TICKER_BONUS", new string[] { StringManager.Instance.get("WORD_STONE", null), gain_stone.ToString() });

            return messages;
        }

        /// <summary>
        /// Score levels 6, 5 and 4 each get a fixed praise message. Levels 1 to 3 share a rotating
        /// hint. Any other level returns an empty string.
        /// </summary>
        private string _getAdviceMessages() {
            int rank = common.score.getScoreLevel(common.score.current_score);

            string messages = string.Empty;
            switch (rank) {
                case 6:
                    messages = StringManager.Instance.get("ADVICE_MESSAGE_GOOD03", null);
                    break;
                case 5:
                    messages = StringManager.Instance.get("ADVICE_MESSAGE_GOOD02", null);
                    break;
                case 4:
                    messages = StringManager.Instance.get("ADVICE_MESSAGE_GOOD01", null);
                    break;

                case 3:
                case 2:
                case 1:
                    // Cycles through ADVICE_MESSAGE01 to 05 across game overs. When the saved
                    // index is 5, message 05 is shown, the index becomes 6 and is reset to 1. The
                    // index starts at 1 if nothing is saved yet.
                    int message_index = SaveWrapper.getInt(KeyDefine.ADVICE_INDEX, 1);

                    messages = StringManager.Instance.get("ADVICE_MESSAGE0" + message_index, null);

                    message_index++;
                    if (message_index >= 6) {
                        message_index = 1;
                    }
                    SaveWrapper.setInt(KeyDefine.ADVICE_INDEX, message_index);

                    break;
            }

            return messages;
        }

        ///////////////////////////////////////////////////////

        //UIs
        public enum UNDER_UI
        {
            /// <summary>
            /// AD, RECORD and TUTORIAL are the modes underUISwitch accepts. Only RECORD and
            /// TUTORIAL change the UI.
            /// </summary>
            AD,
            RECORD,
            TUTORIAL
        }
    }
}
