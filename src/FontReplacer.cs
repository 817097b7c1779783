/*
 * At startup, picks one font from the language code returned by GameUtil.getLang() and assigns it
 * to every UI Text that Unity has loaded. Any Text whose font is already named "commonFont" keeps
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontReplacer : MonoBehaviour
{
    public Font defaultFont;
    public Font notoFont;
    public Font jaFont;
    public Font enFont;
    void Awake()
    {
        var font = _getFont();
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs,
        // not only the active scene.
        Text[] texts = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];
        foreach (Text text in texts)
        {
            Debug.Log(text.font);
            if (text.font == null)
            {
                Debug.LogError("font missing!!!" + text.text);
            }
            // A Text with no font is logged as an error and then still gets the chosen font.
            if (text.font == null || text.font.name != "commonFont")
            {
                text.font = font;
            }
        }
    }

    Font _getFont()
    {
        // For example, "ja" gives jaFont, while any code not listed, such as "fr", falls to
        // defaultFont.
        switch (GameUtil.getLang())
        {
            case "ja":
                return jaFont;
            case "en":
                return enFont;
            case "zh_Hans":
            case "zh_Hant":
            case "kr":
            case "de":
                {
                    return notoFont;
                }
            default:
                {
                    return defaultFont;
                }
        }
    }
}
