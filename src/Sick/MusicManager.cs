/*
 * Plays background music by track id: it looks up the track name in its own music table and hands
 * it to AudioManager. init restores the last saved id, nextTrack moves to the next id and plays it
 * after a short gap, and save writes the id back, or resets it to START_ID when the boot mode is
 * INIT. Playback and volume changes are skipped whenever the BGM_ON setting is off.
 */
using System.Collections;
using UnityEngine;

namespace Sick {
//! Music manager.
public class MusicManager : MonoBehaviour {

	private int id;
	private int START_ID = 0;

	private int GAMEOVER_ID = 15;
	private string DEFAULT_MUSIC_NAME = "blip_intro";

	private MusicMasterTable master = new MusicMasterTable ();
	void Awake(){

		this.master.Load ();
	}

	private void _play(){

		var is_bgm_on = SaveWrapper.getBool (KeyDefine.BGM_ON);
		if(is_bgm_on){

			MusicMaster m = this.master.getData (this.id);
			var name = m.name;

			if (name == string.Empty || name == null) {
				name = this.DEFAULT_MUSIC_NAME;
			}
			AudioManager.Instance.PlayBgm (name);
		}
	}

	public void init(){

		// With no saved id, playback starts from START_ID, which is 0.
		this.id = SaveWrapper.getInt(KeyDefine.LAST_MUSIC_ID, START_ID);

		this._play ();
	}

	public void save(GameService.BOOT boot){

		if (boot == GameService.BOOT.INIT) {
			//ゲームオーバー時は序章から
			SaveWrapper.setInt (KeyDefine.LAST_MUSIC_ID, START_ID);
		}else{
			SaveWrapper.setInt (KeyDefine.LAST_MUSIC_ID, this.id);
		}
	}

	public void play(){
		this._play ();
	}

	public void stop(){
		AudioManager.Instance.StopBgmImmediately ();
	}

	public void fadeout(){
		AudioManager.Instance.StopBgm ();
	}

	public void gameOver(){
		this.fadeout ();
	}

	public void changeVolume(float vol = 1.0f){

		var is_bgm_on = SaveWrapper.getBool (KeyDefine.BGM_ON);
		if(!is_bgm_on){
			return;
		}

		AudioManager.Instance.CurrentAudioSource.volume = vol;
	}

	public void nextTrack(){

		this.id++;
		// The id goes up before the coroutine starts. The current track stops at once, and 0.5
		// seconds later the row for the new id plays.
		StartCoroutine(this._nextTrack ());
	}

	private IEnumerator _nextTrack (){
		this.stop ();
		yield return new WaitForSeconds(0.5f);
		this._play ();
		yield break;
	}
}
}
