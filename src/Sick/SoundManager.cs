/*
 * Plays sound effects by name and pairs many of them with vibration through VibrationWrapper.
 * Methods such as win, coin and open choose a clip from a level, store it in the name field and
 * call _play. _play skips empty names and does nothing while SOUND_ON is off. On Android, Start
 * preloads every clip in AndroidNativeList into a native audio pool, and _play uses that pool for
 * listed names outside the editor; every other case goes through AudioManager.PlaySe.
 * OnApplicationQuit unloads the preloaded clips and releases the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sick {
//! sound manager.
public class SoundManager : MonoBehaviour {

	private CommonClasses common = null;
	/// <summary>
	/// Name of the clip _play will use. Each public method overwrites it, but a switch with no
	/// matching case leaves the previous value, which then plays again.
	/// </summary>
	private string name = string.Empty;

	/// <summary>
	/// Maps each Android native clip name to the id returned by AndroidNativeAudio.load; it is
	/// filled only on Android.
	/// </summary>
	private Dictionary<string, int> dic = new Dictionary<string, int>();
	/// <summary>
	/// Every name here must be unique, because Start adds each one to dic with Add, which throws on
	/// a duplicate key. On Android, names not in this list fall back to AudioManager.
	/// </summary>
	private List<string> AndroidNativeList = new List<string>() {
		"boss01",
		"button01",
		"button23",
		"button50",
		"button51",
		"cassette01",
		"cassette02",
		"chicken",
		"clapping-hands-small",
		"clapping-hands1",
		"clear01",
		"coin01",
		"coin02",
		"coin03",
		"coin04",
		"coin05",
		"cowbell1_big",
		"cowbell2_small",
		"gong_shot01-customed",
		"hit01",
		"hit02",
		"hit03",
		"hit04",
		"hit05",
		"hit07",
		"hit09",
		"horse_tuckle",
		"Item1A",
		"Item2B",
		"Item5A",
		"levelup01",
		"music_change01",
		"music_change02",
		"old_open",
		"open01",
		"open02",
		"open03",
		"open04",
		"open05",
		"open06",
		"people-performance-cheer1",
		"select01",
		"shaker7",
		"status01",
		"status02",
		"thunder-bolt",
		"thunder-bolt01",
		"tinkle2",
	};

	void Start(){
		this.common = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses>();
		if(GameUtil.isAndroid()){

			// The pool has to exist before any clip is loaded into it.
			AndroidNativeAudio.makePool(16);
			string base_path = "Android Native Audio/";
			string base_ext = ".ogg";

			foreach (string val in this.AndroidNativeList) {
				this.dic.Add (val, AndroidNativeAudio.load (base_path + val + base_ext));
			}
		}
	}

	public void play(string str){
		this.name = str;
		this._play ();
	}

	void OnApplicationQuit() {
		if(GameUtil.isAndroid()){
			foreach (string key in this.AndroidNativeList) {
				// Each listed name is looked up in dic, so this needs Start to have loaded all of
				// them.
				AndroidNativeAudio.unload (this.dic [key]);
			}
		
			AndroidNativeAudio.releasePool();
		}
	}

	private void _play(){

		if (this.name == string.Empty) {
			return;
		}

		var is_sound_on = SaveWrapper.getBool (KeyDefine.SOUND_ON);
		if(is_sound_on){
			//Android　Native Audio
			if(GameUtil.isAndroid()){

				var native_name = string.Empty;
				// A name found in this list is also a key in dic, because Start loaded the same
				// list.
				foreach (string val in this.AndroidNativeList) {
					if (this.name == val) {
						native_name = val;
						break;
					}
				}

				// In the editor, listed clips also go through AudioManager, because native
				// playback is skipped there.
				if (native_name != string.Empty && !GameUtil.isEditor()) {
					AndroidNativeAudio.play (this.dic[native_name], 1f, -1f, 1, 0, 1f);
				}else{
					AudioManager.Instance.PlaySe (this.name);
				}
			}else {
				AudioManager.Instance.PlaySe (this.name);
			}
		}
	}

	public void thunderMove(bool is_down = true){

		this.name = is_down ? "status01" : "status02";

		this._play ();
	}

	public void tutorial(){
		this.name = "button51";
		this._play ();
	}

	public void rare(){
		this.name = "old_open";
		this._play ();
	}

	public void levelup(int level = 1){
		this.name = "levelup01";
		this._play ();
	}

	public void maxLevelup(int level){
		// Example: level 4 vibrates at strength 2 on iOS and 1 elsewhere and plays music_change01;
		// level 5 and above use the failure vibration and music_change02.
		if (level <= 4) {
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(2);
			}else{
				VibrationWrapper.impact(1);
			}

			this.name = "music_change01";
		} else {
			VibrationWrapper.failure();
			this.name = "music_change02";
		}
		this._play ();
	}

	public void win(int level){

		// Levels 0 to 9 each pick a clip, with the iOS vibration strength rising from 1 to 3.
		// Level 10 and above repeat level 8's clip and vibration. Negative levels vibrate nothing
		// and leave name as it was.
		switch (level) {
		case 0:
		case 1:			VibrationWrapper.impact(1);
			this.name = "hit01"; break;
		case 2:			VibrationWrapper.impact(1);
			this.name = "hit02"; break;
		case 3:			VibrationWrapper.impact(1);
			this.name = "hit03"; break;
		case 4:		
			VibrationWrapper.impact(1);
			this.name = "hit04"; break;
		case 5:					
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(2);
			}else{
				VibrationWrapper.impact(1);
			}

			this.name = "hit05"; break;
		case 6:			
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(2);
			}else{
				VibrationWrapper.impact(1);
			}
			this.name = "horse_tuckle"; break;
		case 7:			
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(2);
			}else{
				VibrationWrapper.impact(1);
			}
			this.name = "hit07"; break;
		case 8:					
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(3);
			}else{
				VibrationWrapper.impact(1);
			}
			this.name = "thunder-bolt01"; break;
		case 9:					
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(3);
			}else{
				VibrationWrapper.impact(1);
			}
			this.name = "hit09"; break;
		default:		
			if(10 <= level){
				
				if(GameUtil.isIOS()){
					VibrationWrapper.impact(3);
				}else{
					VibrationWrapper.impact(1);
				}

				this.name = "thunder-bolt01";
			}
			break;
		}
		this._play ();
	}

	public void coin(int level = 1){
		// Levels 0 and 1 share coin01; level 5 and above, and negative levels, fall through to
		// coin05.
		switch (level) {
		case 0:
		case 1:	
			this.name = "coin01"; break;
		case 2:	
			this.name = "coin02"; break;
		case 3:	
			this.name = "coin03"; break;
		case 4:	
			this.name = "coin04"; break;
		default:
			this.name = "coin05"; break;
		}
		this._play ();
	}

	public void open(int level = 1){
		// Levels 0 and 1 reuse coin01. Level 6 and every level not listed, negatives included, use
		// the failure vibration, with open05 for 6 and open06 for the rest.
		switch (level) {
		case 0:
		case 1:		
			this.name = "coin01"; break;
		case 2:		
			this.name = "open01"; break;
		case 3:	
			VibrationWrapper.impact(1);
			this.name = "open02"; break;
		case 4:	
			
			if(GameUtil.isIOS()){
				VibrationWrapper.impact(2);
			}else{
				VibrationWrapper.impact(1);
			}
			this.name = "open03"; break;
		case 5:	

			if(GameUtil.isIOS()){
				VibrationWrapper.impact(3);
			}else{
				VibrationWrapper.impact(1);
			}

			this.name = "open04"; break;
		case 6:	
			VibrationWrapper.failure ();
			this.name = "open05"; break;
		default:	
			VibrationWrapper.failure ();
			this.name = "open06"; break;
		}
		this._play ();
	}

	public void cantMerge(){
		VibrationWrapper.impact(1);
		this.name = "button23";
		this._play ();
	}

	public void cantMove(){

		if(GameUtil.isIOS()){
			VibrationWrapper.warning ();
		}else{
			VibrationWrapper.impact(1);
		}
		this.name = "button50";
		this._play ();
	}

	public void cantMoveAnymore(){
		VibrationWrapper.impact(1);
		this.name = "cowbell1_big";
		this._play ();
	}

	public void clap(int score){
		// Maps the score's level to a crowd sound, from chicken at level 1 to the gong shared by
		// levels 5 and 6. Any other level leaves name unchanged.
		switch (this.common.score.getScoreLevel(score)) {
		case 5:
		case 6:
			this.name = "gong_shot01-customed";break;
		case 4:
			this.name = "people-performance-cheer1";break;
		case 3:
			this.name = "clapping-hands1";break;
		case 2:
			this.name = "clapping-hands-small";break;
		case 1:
			this.name = "chicken";break;
		}
		this._play ();
	}

	public void button(string button_name){
		
		// Unknown button names set an empty name, so _play stays silent.
		switch(button_name){
		case "retry":
		case "sound_on":
		case "menu_open":
		case "share":
			this.name = "select01";
			break;
		case "menu_close":
			this.name = "button01";break;
		default:
			this.name = string.Empty;break;
		}
		this._play ();
	}

	/**
	 * BOSS出現時の音声
	 */
	public void bossAlert(int next_level){

		// Levels below 5 give no alert. From 5 up, a localized ticker showing the level appears
		// and boss01 plays.
		int max_lv = 5;

		if (next_level >= max_lv) {
			this.common.ticker.add(StringManager.Instance.get("TICKER_BOSS_ALERT", next_level.ToString()));
			this.name = "boss01";
			this._play ();
		}
	}

	public void blockAppear(){
		this.name = "shaker7";
		this._play ();
	}
}
}
