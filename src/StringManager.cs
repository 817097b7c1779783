/*
 * Returns localized text. The first access to Instance creates a persistent object, loads the
 * string table and reads the language. get then looks up a key, picks that language's column, and
 * expands markup and placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StringManager : MonoBehaviour
{

    /// <summary>
    /// This is static, so it holds "ja" until Instance first runs _setLang or refreshLang is
    /// called.
    /// </summary>
    private static string _lang = "ja";
    private static StringMasterTable _stringMasterTable;
    private static StringManager _instance = null;
    static private Dictionary<string, int> vk;

    public static StringManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new GameObject("StringManager").AddComponent<StringManager>();
                DontDestroyOnLoad(_instance.gameObject);

                _stringMasterTable = new StringMasterTable();
                _stringMasterTable.Load();

                _setLang();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Re-reads the language without reloading the table.
    /// </summary>
    public static void refreshLang()
    {
        _setLang();
    }

    public string get(string key, params string[] replace_args)
    {
        StringMaster stringMaster = _stringMasterTable.get(key);

        string s = _getStrByLang(stringMaster);

        // A missing translation returns an empty string rather than null.
        if (s == null) return string.Empty;

        s = s.Replace("<br>", "\n");
        s = s.Replace("<comma>", ",");

        // Placeholders are 1-based and are replaced after the markup. For example, get(key, "5",
        // "x") turns "[p1] of [p2]" into "5 of x", and a <br> inside an argument stays literal.
        if (replace_args != null && replace_args.Length > 0)
        {
            for (int i = 0; i < replace_args.Length; i++)
            {
                string replace_from = "[p" + (i + 1) + "]";
                s = s.Replace(replace_from, replace_args[i]);
            }
        }

        return s;
    }

    private string _getStrByLang(StringMaster stringMaster)
    {
        switch (_lang)
        {
            case "ja":
                return stringMaster.ja;
            case "de":
                return stringMaster.de;
            case "es":
                return stringMaster.es;
            case "fr":
                return stringMaster.fr;
            case "it":
                return stringMaster.it;
            case "kr":
                return stringMaster.kr;
            case "zh_Hans":
                return stringMaster.zh_Hans;
            case "zh_Hant":
                return stringMaster.zh_Hant;
            case "pt":
                return stringMaster.pt;
            case "ru":
                return stringMaster.ru;
            // Any code not listed, including "en" itself, falls back to English.
            default:
                return stringMaster.en;
        }
    }

    private static void _setLang()
    {
        _lang = GameUtil.getLang();
    }
}
