/*
 * Acts as one shared lookup for the game's services and managers. Other scripts find the
 * "CommonClasses" object by name and read these fields, as BlockManager and DebugTest do. Awake
 * fills every field, so any value set in the Inspector is replaced. Every reference comes from a
 * component on this same object, except game, which comes from the "GameService" object. A
 * component that is not attached leaves its field null.
 */
using UnityEngine;

public class CommonClasses : MonoBehaviour {

    public GameService game;
    public ScoreModel score;
    public RecordModel record;
    public Sick.UIManager ui;
    public Sick.GestureManager gesture;
    public Sick.SoundManager sound;
    public Sick.MusicManager music;
    public Sick.TickerManager ticker;
    public Sick.PurchaseManager purchase;
    public TutorialManager tuto;
    public DialogManager dialog;
    public Sick.BasicRowManager row;
    public Sick.Indicator indicator;
    public Sick.StoneModel stone;
    public Sick.MailService mail;
    public Sick.UnlockManager unlock;
    public Sick.MasterManager master;
    public Sick.FileController file;
    public Sick.NetworkManager network;
    public MissionManager mission;
    public ObroLin.AdMobManager admob;
    public ParticleManager particle;
    public ReviewManager review;

    void Awake() {
        // Only this field is looked up on another object, so a "GameService" object must exist in
        // the scene when Awake runs.
        game = GameObject.Find ("GameService").GetComponent<GameService>();
        score = transform.GetComponent<ScoreModel> ();
        record = transform.GetComponent<RecordModel> ();
        ui = transform.GetComponent<Sick.UIManager> ();
        ticker = transform.GetComponent<Sick.TickerManager> ();
        gesture = transform.GetComponent<Sick.GestureManager> ();
        sound = transform.GetComponent<Sick.SoundManager> ();
        music = transform.GetComponent<Sick.MusicManager> ();
        purchase = transform.GetComponent<Sick.PurchaseManager> ();
        tuto = transform.GetComponent<TutorialManager> ();
        dialog = transform.GetComponent<DialogManager> ();
        row = transform.GetComponent<Sick.BasicRowManager> ();
        indicator = transform.GetComponent<Sick.Indicator> ();
        stone = transform.GetComponent<Sick.StoneModel> ();
        mail = transform.GetComponent<Sick.MailService> ();
        unlock = transform.GetComponent<Sick.UnlockManager> ();
        master = transform.GetComponent<Sick.MasterManager> ();
        file = transform.GetComponent<Sick.FileController> ();
        network = transform.GetComponent<Sick.NetworkManager> ();
        mission = transform.GetComponent<MissionManager> ();
        admob = transform.GetComponent<ObroLin.AdMobManager> ();
        particle = transform.GetComponent<ParticleManager> ();
        review = transform.GetComponent<ReviewManager> ();

    }
}
