/*
 * Fills the attached Text with the localized string for string_key and refills it when the
 * onLanguageChanged notification arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextStringReplacer : MonoBehaviour {

    public string string_key;
    public string[] replace_args;

    private Text txt;

    void Start () {
        txt = GetComponent<Text>();
        _setText();
        NotificationCenter.DefaultCenter.AddObserver(this, "onLanguageChanged");
    }

    void _setText()
    {
        // Without a Text component, nothing is written.
        if (txt != null)
        {
            txt.text = StringManager.Instance.get(string_key, replace_args);
        }
    }

    void onLanguageChanged()
    {
        _setText();
    }
}
