using UnityEngine;

/// <summary>
/// The language of the client: assets drawn with text have one copy a language, named after it.
/// </summary>
public class UELanguage
{
    private const string LANGUAGE_KEY = "Language";

    private static UELanguage s_Instance = null;

    private string mLanguage;

    public static UELanguage Get()
    {
        if (s_Instance == null)
        {
            s_Instance = new UELanguage();
        }
        return s_Instance;
    }

    public UELanguage()
    {
        mLanguage = PlayerPrefs.GetString(LANGUAGE_KEY, string.Empty);
    }

    public string Language
    {
        get { return mLanguage; }
    }

    // "Interface&Atlas&Logo" in language "EN" is "Interface&Atlas&Logo_EN"; the default language keeps the path
    public string GetLocalizeFilePath(string path)
    {
        if (string.IsNullOrEmpty(mLanguage) || string.IsNullOrEmpty(path))
        {
            return path;
        }
        return path + "_" + mLanguage;
    }
}
