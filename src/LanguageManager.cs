using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts, read from StreamingAssets/Language/{language}.txt ("key = value" lines) for
/// the configured language, with English for any key that file lacks.
/// </summary>
public class LanguageManager : UnitySingletonPersistent<LanguageManager>
{
    private Dictionary<string, string> languageDict = new Dictionary<string, string>();
    private Dictionary<string, string> englishDict = new Dictionary<string, string>();

    public override void Awake()
    {
        base.Awake();
        ReadLanguageFile(LANGUAGETYPE.english, englishDict);
        ReadLanguageFile(UnitySingletonPersistent<ConfigManager>.Instance.GetLanguage(), languageDict);
    }

    private void ReadLanguageFile(LANGUAGETYPE language, Dictionary<string, string> dict)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "Language", language.ToString() + ".txt");
        if (!File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            // Split at the first '=' only, so a text may hold one.
            int index = line.IndexOf('=');
            if (index < 0) continue;
            dict[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
        }
    }

    /// <summary>
    /// The text for the key; a key no file has is returned as it is, so it shows where it is missing.
    /// </summary>
    public string GetValue(string key)
    {
        string value;
        if (languageDict.TryGetValue(key, out value)) return value;
        if (englishDict.TryGetValue(key, out value)) return value;
        return key;
    }
}
