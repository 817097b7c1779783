/*
 * Shows a policy consent dialog before the main scene, unless consent was saved earlier or the
 * language is exempt. Accepting saves the flag and loads the main scene, while the other two
 * buttons open a page and show the dialog again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Agreement : MonoBehaviour
{
    private string main_scene_name = "main";
    private void Start()
    {
        if (isNotNeedAgreement())
        {
            SceneManager.LoadScene(main_scene_name);
            // Returning here keeps the dialog from being scheduled while the main scene loads.
            return;
        }
        GameUtil.Instance.wait(0.3f, () =>
        {
            dialog();
        });
    }

	private void dialog ()
    {
        var privacy_button = StringManager.Instance.get("WORD_PRIVACY");
        var tos_button = StringManager.Instance.get("WORD_TOS");
        var agree_button = StringManager.Instance.get("WORD_ACCEPT");

		var param = DialogManager.createParam();
        param.title = StringManager.Instance.get("GDPR_TITLE");
        param.message = StringManager.Instance.get("GDPR_BODY");
        // Index 2 is the third entry in buttonNames, the accept button.
        param.cancel_index = 2;
        param.buttonNames = new string[]{ privacy_button, tos_button, agree_button};
        param.callback = (s) =>
        {
            // Buttons are told apart by their localized label text.
            if (s == agree_button)
            {
                SaveWrapper.setBool(KeyDefine.IS_AGREED_POLICY, true);
                SceneManager.LoadScene(main_scene_name);
            }
            else if (s == tos_button)
            {
                Application.OpenURL(Define.TOS_URL);
                // Adds the dialog again, so the user returns to the same choice after viewing the
                // page.
                dialog();
            }
            else if (s == privacy_button)
            {
                Application.OpenURL(Define.PRIVACY_URL);
                dialog();
            }
        };

        FindObjectOfType<DialogManager>().add(param);
    }
    
    private bool isNotNeedAgreement ()
    {
		if (SaveWrapper.getBool(KeyDefine.IS_AGREED_POLICY))
        {
            Debug.Log("GDPR認証済み");
            return true;
        }

        // Only these four language codes are exempt, and any other code falls through and requires
        // consent.
        switch (GameUtil.getLang())
        {
            case "ja":
            case "zh_Hans":
            case "zh_Hant":
            case "kr":
                Debug.Log("Asia言語圏なので、GDPRチェックは免除");
                return true;
            default:
                break;
        }
        return false;
    }
}
