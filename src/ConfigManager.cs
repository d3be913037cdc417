/*
 * Loads the game settings in two passes at start: the shipped defaults first, then the player's
 * saved file, so any key found in both ends up with the saved value. Keys found in neither file
 * keep their field initializers. SaveConfigData writes back only the volumes, the full-screen and
 * cursor toggles, the player list and the current player, so every other key always comes from the
 * shipped file. PlayerManager edits userList and currentUser and then calls SaveConfigData to keep
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The game's settings: the shipped defaults from StreamingAssets/settings.txt, overridden by what
/// the player changed, which is saved as settings.txt under the persistent data path.
/// Both files hold "key = value" lines.
/// </summary>
public class ConfigManager : UnitySingletonPersistent<ConfigManager>
{
    public float musicVolume = 1f;
    public float soundVolume = 1f;
    public bool isFullScreen = false;
    public bool isCustomCursor = false;
    public bool isDebugMode = false;
    public LANGUAGETYPE Language = LANGUAGETYPE.english;
    // Player names in creation order, and the one playing now (empty when there is none).
    public List<string> userList = new List<string>();
    public string currentUser = string.Empty;
    public string cheatPlayer = string.Empty;
    // Gift 1..15 to its price in coins.
    public Dictionary<int, int> priceDict = new Dictionary<int, int>();
    public int eagleEyeBonus = 0;
    public int itemFoundBonus = 0;
    public int catFoundBonus = 0;
    public float casualHintRechargeTime = 0f;
    public float casualSuperHintRechargeTime = 0f;
    public float challengeHintRechargeTime = 0f;
    public float challengeSuperHintRechargeTime = 0f;

    /// <summary>
    /// Exposed only through the getters below; other code can read these but not set them.
    /// </summary>
    private float skipTime = 0f;
    private float logoDuration = 0f;
    private int levelCount = 0;
    private bool isSurvey = false;

    public override void Awake()
    {
        base.Awake();
        // The order matters: the persistent file is read second, so its values override the
        // shipped defaults.
        ReadConfigFile(Path.Combine(Application.streamingAssetsPath, "settings.txt"));
        ReadConfigFile(Path.Combine(Application.persistentDataPath, "settings.txt"));
        // Runs after both reads, so the saved full-screen choice is the one applied.
        ChangeResolution(isFullScreen);
    }

    private void ReadConfigFile(string path)
    {
        // A missing file, as on a first run before any save, leaves every field as it was.
        if (!File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            // Split at the first '=' only, so a player name may hold one.
            int index = line.IndexOf('=');
            // Lines with no '=' are skipped, so blank lines and notes without one are allowed.
            if (index < 0) continue;
            string key = line.Substring(0, index).Trim();
            string value = line.Substring(index + 1).Trim();

            // Floats are parsed with the invariant culture, so "0.5" reads the same in any locale;
            // a malformed value throws and stops the rest of the file from being read. "user"
            // lines append to userList rather than replace it.
            if (key == "musicVolume") musicVolume = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "soundVolume") soundVolume = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "isFullScreen") isFullScreen = bool.Parse(value);
            else if (key == "isCustomCursor") isCustomCursor = bool.Parse(value);
            else if (key == "isDebugMode") isDebugMode = bool.Parse(value);
            else if (key == "isSurvey") isSurvey = bool.Parse(value);
            else if (key == "language") Language = (LANGUAGETYPE)System.Enum.Parse(typeof(LANGUAGETYPE), value);
            else if (key == "levelCount") levelCount = int.Parse(value);
            else if (key == "skipTime") skipTime = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "logoDuration") logoDuration = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "cheatPlayer") cheatPlayer = value;
            else if (key == "eagleEyeBonus") eagleEyeBonus = int.Parse(value);
            else if (key == "itemFoundBonus") itemFoundBonus = int.Parse(value);
            else if (key == "catFoundBonus") catFoundBonus = int.Parse(value);
            else if (key == "casualHintRechargeTime") casualHintRechargeTime = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "casualSuperHintRechargeTime") casualSuperHintRechargeTime = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "challengeHintRechargeTime") challengeHintRechargeTime = float.Parse(value, CultureInfo.InvariantCulture);
            else if (key == "challengeSuperHintRechargeTime") challengeSuperHintRechargeTime = float.Parse(value, CultureInfo.InvariantCulture);
            // "price3 = 150" is the price of gift 3.
            else if (key.StartsWith("price")) priceDict[int.Parse(key.Substring(5))] = int.Parse(value);
            else if (key == "user") userList.Add(value);
            else if (key == "currentUser") currentUser = value;
        }
    }

    /// <summary>
    /// Saves what the player can change: volumes, toggles, the player list and the current player.
    /// </summary>
    public void SaveConfigData()
    {
        // Lines are built in a fixed order; reading them back does not depend on that order except
        // for "user" lines.
        List<string> lines = new List<string>();
        lines.Add("musicVolume = " + musicVolume.ToString(CultureInfo.InvariantCulture));
        lines.Add("soundVolume = " + soundVolume.ToString(CultureInfo.InvariantCulture));
        // Lower case gives "true" or "false", which bool.Parse reads back.
        lines.Add("isFullScreen = " + isFullScreen.ToString().ToLower());
        lines.Add("isCustomCursor = " + isCustomCursor.ToString().ToLower());
        // One "user" line per player; reading appends them back in the same order.
        foreach (string user in userList)
        {
            lines.Add("user = " + user);
        }
        lines.Add("currentUser = " + currentUser);

        // Makes sure the folder exists before the write; it does nothing if it is already there.
        Directory.CreateDirectory(Application.persistentDataPath);
        // Overwrites the whole file, so any key not written here, such as language, reverts to the
        // shipped value on the next start.
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "settings.txt"), lines);
    }

    public void ChangeResolution(bool bFullScreen)
    {
        // A fixed 1366 x 768 size, the size the UI canvas is centred on at (683, 384).
        Screen.SetResolution(1366, 768, bFullScreen);
    }

    public float GetSkipTime()
    {
        return skipTime;
    }

    public float GetLogoDuration()
    {
        return logoDuration;
    }

    public LANGUAGETYPE GetLanguage()
    {
        return Language;
    }

    public int GetLevelCount()
    {
        return levelCount;
    }

    public bool GetIsSurvey()
    {
        return isSurvey;
    }
}
