using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The current player and the saved players, one file player_{name}.txt each under the persistent
/// data path. The current player named in the saved settings is loaded again at start.
/// </summary>
public class PlayerManager : UnitySingletonPersistent<PlayerManager>
{
    public string playerName = string.Empty;
    public PlayerData currentPlayer = new PlayerData();

    public override void Awake()
    {
        base.Awake();
        ChangePlayer(UnitySingletonPersistent<ConfigManager>.Instance.currentUser, false);
    }

    private string PlayerFilePath(string name)
    {
        // The name is escaped so that any typed name makes a valid file name.
        return Path.Combine(Application.persistentDataPath, "player_" + Uri.EscapeDataString(name) + ".txt");
    }

    public void CreateNewPlayer(string name)
    {
        playerName = name;
        currentPlayer = new PlayerData();
        UnitySingletonPersistent<ConfigManager>.Instance.userList.Add(name);
        UnitySingletonPersistent<ConfigManager>.Instance.currentUser = name;
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
        SavePlayerData(name);
    }

    /// <summary>
    /// Saves the current player's record under the given name; nothing is saved without a player.
    /// </summary>
    public void SavePlayerData(string name)
    {
        if (name == string.Empty) return;
        List<string> lines = new List<string>();
        lines.Add("totalCoins = " + currentPlayer.totalCoins.ToString());
        lines.Add("currentGifts = " + currentPlayer.currentGifts);
        lines.Add("currentLevelID = " + currentPlayer.currentLevelID.ToString());
        lines.Add("maxLevelID = " + currentPlayer.maxLevelID.ToString());
        lines.Add("currentProgress = " + currentPlayer.currentProgress.ToString());
        lines.Add("gameMode = " + currentPlayer.gameMode);
        lines.Add("levelHistory = " + currentPlayer.levelHistory);
        lines.Add("currentCats = " + currentPlayer.currentCats);

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(PlayerFilePath(name), lines);
    }

    private PlayerData LoadPlayerData(string name)
    {
        PlayerData player = new PlayerData();
        if (!File.Exists(PlayerFilePath(name))) return player;
        foreach (string line in File.ReadAllLines(PlayerFilePath(name)))
        {
            string[] values = line.Split('=');
            if (values.Length < 2) continue;
            string key = values[0].Trim();
            string value = values[1].Trim();

            if (key == "totalCoins") player.totalCoins = int.Parse(value);
            else if (key == "currentGifts") player.currentGifts = value;
            else if (key == "currentLevelID") player.currentLevelID = int.Parse(value);
            else if (key == "maxLevelID") player.maxLevelID = int.Parse(value);
            else if (key == "currentProgress") player.currentProgress = int.Parse(value);
            else if (key == "gameMode") player.gameMode = value;
            else if (key == "levelHistory") player.levelHistory = value;
            else if (key == "currentCats") player.currentCats = value;
        }
        return player;
    }

    /// <summary>
    /// Removes the player's file and list entry; deleting the current player leaves no player.
    /// </summary>
    public void DeletePlayer(string name)
    {
        if (!UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(name)) return;
        File.Delete(PlayerFilePath(name));
        UnitySingletonPersistent<ConfigManager>.Instance.userList.Remove(name);
        if (name == playerName)
        {
            playerName = string.Empty;
            currentPlayer = new PlayerData();
            UnitySingletonPersistent<ConfigManager>.Instance.currentUser = string.Empty;
        }
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
    }

    /// <summary>
    /// Makes a listed player the current one. With bSaveConfig the choice is saved in the settings,
    /// so it is still current after a restart; a name not in the list (an empty slot) changes nothing.
    /// </summary>
    public void ChangePlayer(string name, bool bSaveConfig)
    {
        if (!UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(name)) return;
        playerName = name;
        currentPlayer = LoadPlayerData(name);
        UnitySingletonPersistent<ConfigManager>.Instance.currentUser = name;
        if (bSaveConfig)
        {
            UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
        }
    }

    public bool IsCheatUser()
    {
        return playerName != string.Empty && playerName == UnitySingletonPersistent<ConfigManager>.Instance.cheatPlayer;
    }
}
