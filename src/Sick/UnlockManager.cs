/*
 * Records unlock levels for rare panels and, for higher levels, shows a delayed unlock dialog.
 * exec dispatches on TYPE, and the THUNDER case does nothing.
 */
using UnityEngine;

namespace Sick {
public class UnlockManager : MonoBehaviour {

    /// <summary>
    /// Holds dialog text keys, looked up through StringManager when shown, plus level and sound
    /// name.
    /// </summary>
    public class DialogParams {
        public TYPE type;
        public string title;
        public string message;
        public int level = 1;
        public string sound = "Item5A";
    }

    private CommonClasses common;
    private BlockClasses bc;

    public enum TYPE {
        RARE_PANEL,
        THUNDER,
    }

    void Awake() {
        common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
        bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
    }

    public void exec(TYPE type, int unlock_level) {
        switch (type) {
            case TYPE.RARE_PANEL: _unlockRarePanel(unlock_level); break;
            case TYPE.THUNDER: break;
        }
    }

    private void _unlockRarePanel(int new_unlock_level) {
        var save_level = SaveWrapper.getInt(KeyDefine.RARE_UNLOCK_LEVEL, 0);
        // Only a higher level than the saved one proceeds, so repeats or lower levels show nothing
        // and save nothing.
        if (new_unlock_level <= save_level) { return; }

        SaveWrapper.setInt(KeyDefine.RARE_UNLOCK_LEVEL, new_unlock_level);

        if (new_unlock_level >= 3) {
            // The dialog level is offset by two: unlock level 4 becomes 2 and picks message key
            // DIALOG_UNLOCK_RARE_MESSAGE02.
            new_unlock_level = new_unlock_level - 2;
            var d = new DialogParams();
            d.level = new_unlock_level;
            d.type = TYPE.RARE_PANEL;
            d.title = "DIALOG_UNLOCK_TITLE01";
            d.message = "DIALOG_UNLOCK_RARE_MESSAGE0" + new_unlock_level.ToString();
            _rareDialog(d);
        }
    }

    private void _unlockThunder(int new_unlock_level) {
    }

    private void _rareDialog(DialogParams data) {
        // The sound and dialog run after a 1.5 second wait on the GameUtil singleton.
        GameUtil.Instance.wait(1.5f, () => {
            common.sound.play(data.sound);
            var param = DialogManager.createParam();
            param.title = StringManager.Instance.get(data.title, StringManager.Instance.get("WORD_SECRET_PANEL"));
            param.message = StringManager.Instance.get(data.message);
            param.buttonNames = new string[] { DialogManager.OK };
            FindObjectOfType<DialogManager>().add(param);
        });
    }
}

} // namespace Sick 
