/*
 * Holds the six master tables as public fields and loads each one in Awake, so components that
 * read them from Start or later find them filled.
 */
using UnityEngine;

namespace Sick {
//! master manager.
public class MasterManager : MonoBehaviour {

	public BasicRowMasterTable row = new BasicRowMasterTable ();
	public PanelMasterTable panel = new PanelMasterTable ();
	public TutorialMasterTable tutorial = new TutorialMasterTable ();
	public MusicMasterTable music = new MusicMasterTable ();
    public LevelMasterTable level = new LevelMasterTable ();
    public MissionMasterTable mission = new MissionMasterTable ();

	void Awake () {
		row.Load ();
		panel.Load ();
		tutorial.Load ();
		music.Load ();
        level.Load ();
		mission.Load ();
	}
}
}
