using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The hidden-object level being played: the items of its picture and the list of entries to find.
/// Level ids 2n-1 and 2n use picture n, read from Resources/Level/level{n}.txt.
/// </summary>
public class LevelManager : UnitySingletonPersistent<LevelManager>
{
    /// <summary>
    /// One item of a picture; ids 36, 37 and 38 are its cats.
    /// </summary>
    public class LevelItem
    {
        public int id;
        public string name = string.Empty;
        public float x;
        public float y;
    }

    public bool bPaused = false;
    public bool bHintRecharge = false;
    public bool bSuperHintRecharge = false;
    public List<HiddenObject> hiddenObjectList = new List<HiddenObject>();
    public List<LevelItem> levelItemList = new List<LevelItem>();

    /// <summary>
    /// Reads the picture's items, one line each: "item = id:3, name:Teapot, x:-420, y:150".
    /// </summary>
    public void LoadLevelData(int levelID)
    {
        levelItemList.Clear();
        string fileName = "Level/level" + ((levelID + 1) / 2).ToString();
        TextAsset file = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

        string[] readText = file.text.Split(new string[] { Environment.NewLine, "\r\n", "\r", "\n" }, StringSplitOptions.None);
        foreach (string one in readText)
        {
            string line = one.Trim();
            if (line == string.Empty) continue;

            string[] items = line.Split('=');
            if (items[0].Trim() != "item") continue;

            LevelItem item = new LevelItem();
            foreach (string subOne in items[1].Split(','))
            {
                string[] subItem = subOne.Split(':');
                if (subItem[0].Trim() == "id") item.id = Convert.ToInt32(subItem[1].Trim());
                else if (subItem[0].Trim() == "name") item.name = subItem[1].Trim();
                else if (subItem[0].Trim() == "x") item.x = Convert.ToSingle(subItem[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                else if (subItem[0].Trim() == "y") item.y = Convert.ToSingle(subItem[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
            levelItemList.Add(item);
        }
    }

    /// <summary>
    /// Groups the loaded items by name into entries, in the order each name first appears: items
    /// 3 and 7 named "Key" make one entry "Key" with IDs "[3][7]". Cats are found apart from the
    /// list, so they make no entry.
    /// </summary>
    public void CreateHiddenObjectList(int levelID)
    {
        hiddenObjectList = new List<HiddenObject>();
        foreach (LevelItem item in levelItemList)
        {
            if (item.id >= 36 && item.id <= 38) continue;

            HiddenObject hiddenObject = hiddenObjectList.Find(x => x.Text == item.name);
            if (hiddenObject == null)
            {
                hiddenObject = new HiddenObject();
                hiddenObject.Text = item.name;
                hiddenObjectList.Add(hiddenObject);
            }
            hiddenObject.IDs += "[" + item.id.ToString() + "]";
        }
    }
}
