/*
 * Tests the managers directly. Each test first boots the game with an empty GameRun.Play, which
 * leaves the manager instances reachable, and then calls them. Where saving is tested, it boots
 * again on the same save folder to read the state back. The tests cover PlayerManager's players,
 * the cheat name, ObjectManager's pool, ConfigManager's settings, LanguageManager's fallback and
 * LevelManager's grouping of a picture's items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ManagerTests
{
	[Fact]
	public void PlayersAreCreatedSavedChangedAndDeletedAcrossARestart()
	{
		string save = GameRun.NewSaveFolder();
		GameRun.Play("", save);
		PlayerManager.Instance.CreateNewPlayer("Ann");
		PlayerManager.Instance.currentPlayer.totalCoins = 120;
		PlayerManager.Instance.SavePlayerData("Ann");
		PlayerManager.Instance.CreateNewPlayer("Bob");
		PlayerData fresh = PlayerManager.Instance.currentPlayer;
		// A new player starts with no coins, at level 1 with progress 0, and with all 15 gift, 30
		// history and 90 cat flags at '0'.
		Assert.Equal(new object[] { 0, 1, 0, new string('0', 15), new string('0', 30), new string('0', 90) },
			new object[] { fresh.totalCoins, fresh.currentLevelID, fresh.currentProgress, fresh.currentGifts, fresh.levelHistory, fresh.currentCats });
		// Ann is made current again before the restart, so the next run starts as Ann with her
		// saved 120 coins.
		PlayerManager.Instance.ChangePlayer("Ann", true);

		GameRun.Play("", save);
		Assert.Equal("Ann", PlayerManager.Instance.playerName);
		Assert.Equal(120, PlayerManager.Instance.currentPlayer.totalCoins);
		Assert.Equal(new[] { "Ann", "Bob" }, ConfigManager.Instance.userList);
		// Deleting the current player leaves, after the restart, no current name, a default record
		// with 0 coins, and only Bob listed.
		PlayerManager.Instance.DeletePlayer("Ann");

		GameRun.Play("", save);
		Assert.Equal(string.Empty, PlayerManager.Instance.playerName);
		Assert.Equal(0, PlayerManager.Instance.currentPlayer.totalCoins);
		Assert.Equal(new[] { "Bob" }, ConfigManager.Instance.userList);
	}

	[Fact]
	public void OnlyTheShippedCheatPlayerCheats()
	{
		GameRun.Play("");
		PlayerManager.Instance.CreateNewPlayer("Ann");
		Assert.False(PlayerManager.Instance.IsCheatUser());
		// Whether a player cheats depends only on the name matching the configured cheat name.
		PlayerManager.Instance.CreateNewPlayer(ConfigManager.Instance.cheatPlayer);
		Assert.True(PlayerManager.Instance.IsCheatUser());
	}

	[Fact]
	public void ResettingThePoolDropsTheDelayedReturns()
	{
		ExtendGameObject effect = null, again = null;
		IEnumerable<string> Script(Func<string> output)
		{
			GameObject prefab = new GameObject("Effect");
			prefab.AddComponent<ExtendGameObject>();
			effect = ObjectManager.Instance.GetObjectFromPool(prefab, OBJECTTYPE.WHITEEXPLODE);
			// The pushed object is due back in 0.3 s, but the pool is reset at once and the object
			// is taken again. After the 0.5 s wait it must still be active and in the Scened
			// group, which shows the dropped return never ran.
			ObjectManager.Instance.PushObjectToPool(effect.gameObject, 0.3f);
			ObjectManager.Instance.ResetObjectPool();
			again = ObjectManager.Instance.GetObjectFromPool(prefab, OBJECTTYPE.WHITEEXPLODE);
			yield return "wait 0.5";
		}
		GameRun.Live("", GameRun.NewSaveFolder(), Script);
		Assert.Same(effect, again);
		Assert.True(again.gameObject.activeSelf);
		Assert.Equal(GROUPNAME.Scened, again.groupName);
	}

	[Fact]
	public void ChangedSettingsAreReadBackOverTheShippedOnes()
	{
		string save = GameRun.NewSaveFolder();
		GameRun.Play("", save);
		// The shipped data has 60 levels and 15 gift prices, one per gift flag.
		Assert.Equal(60, ConfigManager.Instance.GetLevelCount());
		Assert.Equal(15, ConfigManager.Instance.priceDict.Count);
		ConfigManager.Instance.musicVolume = 0.25f;
		// Flipped rather than set, so the saved value differs from the shipped one whichever it
		// is.
		ConfigManager.Instance.isCustomCursor = !ConfigManager.Instance.isCustomCursor;
		bool customCursor = ConfigManager.Instance.isCustomCursor;
		ConfigManager.Instance.SaveConfigData();

		GameRun.Play("", save);
		Assert.Equal(0.25f, ConfigManager.Instance.musicVolume);
		Assert.Equal(customCursor, ConfigManager.Instance.isCustomCursor);
	}

	[Fact]
	public void StringsFallBackToEnglish()
	{
		GameRun.Play("");
		string welcome = LanguageManager.Instance.GetValue("bt_mainmenu_welcome");
		Assert.NotEqual("bt_mainmenu_welcome", welcome);

		ConfigManager.Instance.Language = LANGUAGETYPE.german;
		// A manager created after switching to German must still give the English text for the
		// key.
		LanguageManager german = new GameObject().AddComponent<LanguageManager>();
		Assert.Equal(welcome, german.GetValue("bt_mainmenu_welcome"));
	}

	[Fact]
	public void APicturesItemsAreGroupedIntoEntriesByName()
	{
		GameRun.Play("");
		LevelManager.Instance.LoadLevelData(2);
		LevelManager.Instance.CreateHiddenObjectList(2);

		HiddenObject crown = LevelManager.Instance.hiddenObjectList.Find(x => x.Text == "Crown");
		// Picture 2 holds two Crowns, ids 7 and 8, grouped into one entry that starts unlisted;
		// cat id 36 belongs to no entry.
		Assert.Equal("[7][8]", crown.IDs);
		Assert.Equal(HiddenObjectState.NotInList, crown.HOState);
		Assert.Equal(8, LevelManager.Instance.hiddenObjectList.Count);
		Assert.DoesNotContain(LevelManager.Instance.hiddenObjectList, x => x.IDs.Contains("[36]"));
	}
}
