/*
 * Tracks mission completion against game records and saves each mission's unlocked and done flags
 * through SaveWrapper. Awake registers for six notifications. Each handler turns its payload, or a
 * shared score or turn value, into a number and passes it with a mission key to
 * _refreshCompleteStatus, which acts only while GameService.state is PLAYING. _execCompleteMission
 * then marks every not-yet-done mission for that key whose threshold the number reaches, and also
 * unlocks the mission named by its unlock_id. versionUpCheck sends the stored records through the
 * same path without the playing check, after first setting the default missions unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	private CommonClasses common = null;
    private BlockClasses bc = null;
	/// <summary>
	/// Every mission row, cached in Start; the default-unlock refresh and the debug reset read it,
	/// so both need Start to have run.
	/// </summary>
	private List<MissionMaster> missionMaster;

    //-----------------------------------------------------------------

	void Awake ()
	{
		this.common = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses>();
        this.bc = GameObject.Find ("BlockClasses").transform.GetComponent<BlockClasses>();

        // The six names match the handler methods defined at the end of this class.
        NotificationCenter.DefaultCenter.AddObserver (this, "onMakeBlue");
        NotificationCenter.DefaultCenter.AddObserver (this, "onGetYellow");
        NotificationCenter.DefaultCenter.AddObserver (this, "onDefeatRed");
        NotificationCenter.DefaultCenter.AddObserver (this, "onBestScoreChange");
        NotificationCenter.DefaultCenter.AddObserver (this, "onTotalScoreChange");
        NotificationCenter.DefaultCenter.AddObserver (this, "onTurnChange");
	}

    //-----------------------------------------------------------------

    void Start ()
    {
        // Read in Start, after every Awake has run, so any tables loaded during Awake are already
        // filled.
        missionMaster = common.master.mission.getList ();
    }

    //-----------------------------------------------------------------
	private void resetForDebug(){
		SaveWrapper.setBool(KeyDefine.MISSION_UNLOCKED_ID_ + 0, false);
		SaveWrapper.setBool(KeyDefine.MISSION_DONE_ID_ + 0, false);
		foreach (MissionMaster row in missionMaster) {
				Debug.Log(row.lock_id + "reset");
				SaveWrapper.setBool(KeyDefine.MISSION_UNLOCKED_ID_ + row.lock_id, false);
				SaveWrapper.setBool(KeyDefine.MISSION_DONE_ID_ + row.lock_id, false);
		}
	}

	public void versionUpCheck(){

		// Defaults come first, so default missions end up unlocked even when no stored record
		// reaches their thresholds.
		this._refreshDefaultUnlockStatus ();

		//high max make
		this._execCompleteMission ("make_blue", SaveWrapper.getInt(KeyDefine.HIGH_BLUE_CREATE_LEVEL), false);
		//high max defeat
		this._execCompleteMission ("defeat_red", SaveWrapper.getInt(KeyDefine.HIGH_DEFEAT_LEVEL), false);
		//high max get
		this._execCompleteMission ("get_yellow", SaveWrapper.getInt(KeyDefine.HIGH_GET_LEVEL), false);
		//total score
		this._execCompleteMission ("totalscore", SaveWrapper.getInt(KeyDefine.TOTAL_ALL_SCORE), false);
		//best score
		this._execCompleteMission ("bestscore", SaveWrapper.getInt(KeyDefine.HIGH_SCORE), false);
		//high turn
		this._execCompleteMission ("max_turn", SaveWrapper.getInt(KeyDefine.HIGH_TURN), false);
	}

    private void _refreshCompleteStatus(string key, int value) {

        // Outside play, a record change completes nothing; versionUpCheck is the route that skips
        // this check.
        if (GameService.state != GameService.STATE.PLAYING) {
            return;
        }

        this._execCompleteMission (key, value);
    }

	private void _refreshDefaultUnlockStatus(){

		foreach (MissionMaster row in missionMaster) {
			if (row.is_default == 1) {
				SaveWrapper.setBool(KeyDefine.MISSION_UNLOCKED_ID_ + row.lock_id, true);
			}
		}
	}

    /// <summary>
    /// Example: make_blue rows with values 10, 50 and 100, and value 60. Rows 10 and 50 are marked
    /// done, unless they already were, and their unlock_ids are opened; row 100 is skipped and the
    /// result is true. A second call with 60 returns false, since both rows are now done.
    /// </summary>
    private bool _execCompleteMission(string key, int value, bool show_ticker = true) {

        bool achieve = false;

        string word = string.Empty;
        int achieve_count = 0;

        //該当keyでループ
        List<MissionMaster> list = common.master.mission.getKeyList (key);
        foreach (MissionMaster row in list) {

            //未達
            if (value < row.value) {
                continue;
            }
            //達成済み
            if (SaveWrapper.getBool (KeyDefine.MISSION_DONE_ID_ + row.lock_id)) {
                continue;
            }

			// The mission's own lock_id is set unlocked as well as done, so reaching a threshold
			// counts even if it was never unlocked first. unlock_id then opens the mission whose
			// lock_id equals it.
			SaveWrapper.setBool (KeyDefine.MISSION_DONE_ID_ + row.lock_id, true);
			SaveWrapper.setBool (KeyDefine.MISSION_UNLOCKED_ID_ + row.lock_id, true);
            SaveWrapper.setBool (KeyDefine.MISSION_UNLOCKED_ID_ + row.unlock_id, true);

            word = row.word;
            achieve_count++;

			achieve = true;
        }

        if (!achieve) {
            return false;
        }
		return true;
    }

	private void onMakeBlue(NotificationCenter.Notification note){
		// The level arrives under "level" and must be a string, because any other type throws on
		// the cast. convertStrToInt turns it into the number compared against row.value.
		object level_value = note.data ["level"];
		var level = GameUtil.Instance.convertStrToInt ((string)level_value);

        this._refreshCompleteStatus ("make_blue", level);
    }
	private void onDefeatRed(NotificationCenter.Notification note){

		object level_value = note.data ["level"];
		var level = GameUtil.Instance.convertStrToInt ((string)level_value);

        this._refreshCompleteStatus ("defeat_red", level);
	}
	private void onGetYellow(NotificationCenter.Notification note){

		object level_value = note.data ["level"];
		var level = GameUtil.Instance.convertStrToInt ((string)level_value);

        this._refreshCompleteStatus ("get_yellow", level);
	}
	private void onBestScoreChange(){
		// These three handlers take no notification and read their value from shared state
		// instead.
		var best_score = common.score.high_score;
        this._refreshCompleteStatus ("bestscore", best_score);
	}

	private void onTotalScoreChange(){
		var total_score = common.score.total_all_score;
        this._refreshCompleteStatus ("totalscore", total_score);
	}

	private void onTurnChange(){
        var turn = GameService.current_turn;
        this._refreshCompleteStatus ("max_turn", turn);
	}
}
