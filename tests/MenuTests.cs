/*
 * Plays the main menu from a cold start and checks the printed show blocks, the save files and,
 * after a run, the manager state. The splash, logo and loading bar are timed by waits, and the
 * player dialogs are driven by clicks and typed names. Settings and purchases are read back by a
 * second run on the same save folder. Tests that need an existing player write its save with
 * GameRun.SaveWith, and the name cheater enables the F-key cheats.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The menu jobs of the "Main" scene, run from the start with console player commands.
/// The developer logo shows 2 s and the loading bar 3 s, so the main menu is up at 5.2 s.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// 2 s of logo plus 3 s of loading bar, with 0.2 s to spare.
	/// </summary>
	const string Menu = "wait 5.2\n";

	[Fact]
	public void StartShowsSplashThenDeveloperLogoThenLoadingBarThenMenu()
	{
		// A splash placed in branding is shown before the developer logo. The folder is deleted in
		// finally so that later runs see no splash.
		string branding = Path.Combine(Application.streamingAssetsPath, "branding");
		Directory.CreateDirectory(branding);
		try {
			// the title image (1118 wide) as the publisher's splash, before the developer logo (1366 wide)
			File.Copy(Path.Combine(Application.streamingAssetsPath, "Global", "mainmenu_title_english.png"), Path.Combine(branding, "splash1.png"));

			// The splash is up at 1 s and the logo at 3 s, so the splash lasts between 1 and 3 s;
			// the two are told apart by texture width.
			GameRun.Play("wait 1");
			Assert.Equal(1118, UIManager.Instance.dialogLogo.GetComponent<Image>().sprite.texture.width);
			GameRun.Play("wait 3");
			Assert.True(UIManager.Instance.dialogLogo.activeSelf);
			Assert.Equal(1366, UIManager.Instance.dialogLogo.GetComponent<Image>().sprite.texture.width);

			// With the splash in front, the loading bar is still filling at 5.5 s and the menu is
			// not up; 2 s later the main menu is the only dialog.
			string output = GameRun.Play("wait 5.5\nshow Canvas\nwait 2\nshow Canvas");
			Assert.Contains("LoadingBar sprite loading_bar alpha 1 fill 0.", Block(output, "show Canvas"));
			Assert.DoesNotContain("DialogMainMenu", Block(output, "show Canvas"));
			// Removing the menu's name lets any other dialog name fail the check.
			Assert.DoesNotContain("Dialog", Block(output, "show Canvas", 1).Replace("DialogMainMenu", ""));
		}
		finally {
			Directory.Delete(branding, true);
		}
	}

	[Fact]
	public void FirstRunAsksForANewPlayerAndStartsLevelOne()
	{
		string save = GameRun.NewSaveFolder();
		// A first run on an empty folder. Within a second of the menu the new player dialog is up,
		// OK with no name keeps it open with an empty field, and a typed name with challenge mode
		// starts level 1.
		string output = GameRun.Play(Menu + "show Canvas\nwait 1\nclick ButtonNewPlayerOk\nshow DialogNewPlayer\n" +
			"type Ann\nclick ButtonChallengeMode\nclick ButtonNewPlayerOk", save);
		Assert.Contains("PlayerName \"Welcome\"", Block(output, "show Canvas"));
		Assert.DoesNotContain("DialogNewPlayer", Block(output, "show Canvas"));
		Assert.Contains("InputField input \"\"", Block(output, "show DialogNewPlayer"));
		// The state is read from the manager after the run ends, inside the level the run started.
		Assert.Equal(GAMESTATETYPE.GameStatePlayLevel, StateManager.Instance.GetGameStateSystem().CurrentStateType);
		Assert.Contains("currentLevelID = 1", PlayerFile(save, "Ann"));
		Assert.Contains("gameMode = challenge", PlayerFile(save, "Ann"));

		// a taken name: the message, whose OK returns to the dialog
		output = GameRun.Play(Menu + "click ButtonMainMenuChangePlayer\nclick ButtonChangePlayerNew\ntype Ann\n" +
			"click ButtonNewPlayerOk\nshow DialogMessage/Text\nclick ButtonMessageOk\nshow Canvas", save);
		Assert.Contains("\"A player with this name already exists.\"", Block(output, "show DialogMessage/Text"));
		Assert.Contains("DialogNewPlayer", Block(output, "show Canvas"));
		Assert.DoesNotContain("DialogMessage", Block(output, "show Canvas"));
	}

	[Fact]
	public void ChangePlayerSelectsDeletesAndCreatesUpToEightPlayers()
	{
		string save = GameRun.NewSaveFolder();
		string commands = Menu + "click ButtonMainMenuChangePlayer\n";
		// Eight players are created from the change player dialog; the ninth New brings up the
		// limit message.
		foreach (string name in new[] { "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P8" }) {
			commands += "click ButtonChangePlayerNew\ntype " + name + "\nclick ButtonNewPlayerOk\n";
		}
		commands += "click ButtonChangePlayerNew\nshow DialogMessage/Text\nclick ButtonMessageOk\n" +
			"click Player2\nshow DialogChangePlayer\nclick ButtonChangePlayerDelete\nshow Player2\n" +
			"click Player3\nclick ButtonChangePlayerOk\nshow PlayerName";
		string output = GameRun.Play(commands, save);

		Assert.Contains("no more than 8 players", Block(output, "show DialogMessage/Text"));
		string list = Block(output, "show DialogChangePlayer");
		// The clicked P2 shows at alpha 0.39, while an unselected slot such as P8 shows at 0.
		Assert.Contains("Player2 input \"P2\" sprite changeplayer_slot alpha 0.39", list);
		Assert.Contains("Player8 input \"P8\" sprite changeplayer_slot alpha 0\n", list);
		// After P2 is deleted the names move up, so slot Player2 shows P3, and slot Player3,
		// clicked next, holds P4.
		Assert.Contains("input \"P3\"", Block(output, "show Player2"));
		Assert.False(File.Exists(Path.Combine(save, "player_P2.txt")));
		Assert.Contains("\"Welcome, P4\"", Block(output, "show PlayerName"));

		// A fresh run starts with P4, the last player chosen.
		output = GameRun.Play(Menu + "show PlayerName", save);
		Assert.Contains("\"Welcome, P4\"", Block(output, "show PlayerName"));
	}

	[Fact]
	public void OptionsAreAppliedSavedAndShownAgain()
	{
		string save = SaveWith("Ann", "totalCoins = 0\n");
		// Music 0.3 and sound 0.5 take effect at once: the title music and the click sound play at
		// those volumes. The toggles turn full screen on and the custom cursor off.
		string output = GameRun.Play(Menu + "wait 1\nclick ButtonMainMenuOptions\nslide SliderMusic 0.3\nslide SliderSound 0.5\n" +
			"click ToggleFullScreen\nclick ToggleCustomCursor\nshow SliderMusic\nclick ButtonOptionsBack\nshow Canvas", save);
		string state = Block(output, "show SliderMusic");
		Assert.Contains("cursor: default", state);
		Assert.Contains("fullscreen: True", state);
		Assert.Contains("sound: music_title volume 0.3", state);
		Assert.Contains("sound: ui_button_click volume 0.5", Block(output, "show Canvas"));
		Assert.DoesNotContain("DialogOptions", Block(output, "show Canvas"));
		Assert.Contains("ButtonMainMenuOptions", Block(output, "show Canvas"));

		// A second run shows the saved values in the dialog.
		output = GameRun.Play(Menu + "click ButtonMainMenuOptions\nshow DialogOptions", save);
		string options = Block(output, "show DialogOptions");
		foreach (string line in new[] { "SliderMusic value 0.3", "SliderSound value 0.5", "ToggleFullScreen on",
			"ToggleCustomCursor off", "cursor: default", "fullscreen: True" }) {
			Assert.Contains(line, options);
		}
	}

	[Fact]
	public void GiftShopSellsAffordableGiftsAndCheatKeysChangeCoins()
	{
		// cheater has 120 coins and already owns gift 1. Buy1 is hidden because gift 1 is owned,
		// Buy2 at 100 is affordable, and Buy3 at 150 is not.
		string save = SaveWith("cheater", "totalCoins = 120\ncurrentGifts = 100000000000000\n");
		string output = GameRun.Play(Menu + "click ButtonMainMenuGiftShop\nshow DialogGiftShop\nclick ButtonBuy2\n" +
			"show DialogGiftShop\nkey F6\nshow TextCoins\nkey F7\nshow TextCoins\nclick ButtonGiftShopBack\nshow Canvas", save);
		string shop = Block(output, "show DialogGiftShop");
		Assert.Contains("TextCoins \"120\"", shop);
		Assert.Contains("TextGift3 \"150\"", shop);
		Assert.Contains("Gift1 sprite gift1", shop);
		Assert.DoesNotContain("ButtonBuy1 ", shop);
		Assert.Contains("ButtonBuy2 ", shop);
		Assert.DoesNotContain("ButtonBuy3 ", shop);
		// After buying gift 2, 120 − 100 = 20 coins remain and the second gift flag is set.
		shop = Block(output, "show DialogGiftShop", 1);
		Assert.Contains("TextCoins \"20\"", shop);
		Assert.Contains("Gift2 sprite gift2", shop);
		Assert.DoesNotContain("ButtonBuy2 ", shop);
		Assert.Contains("currentGifts = 110000000000000", PlayerFile(save, "cheater"));
		// F6 adds 5000 coins and F7 brings the count back to 20, which is the value saved.
		Assert.Contains("TextCoins \"5020\"", Block(output, "show TextCoins"));
		Assert.Contains("TextCoins \"20\"", Block(output, "show TextCoins", 1));
		Assert.Contains("totalCoins = 20", PlayerFile(save, "cheater"));
		Assert.DoesNotContain("DialogGiftShop", Block(output, "show Canvas"));
		Assert.Contains("ButtonMainMenuGiftShop", Block(output, "show Canvas"));
	}

	[Fact]
	public void QuitAsksForConfirmation()
	{
		// Cancel returns to the menu. OK ends the run with "quit" as the last output line, so the
		// final show never runs.
		string output = GameRun.Play(Menu + "click ButtonMainMenuQuit\nshow DialogConfirm/Text\nclick ButtonConfirmCancel\nshow Canvas\n" +
			"click ButtonMainMenuQuit\nclick ButtonConfirmOk\nshow");
		Assert.Contains("\"Do you really want to quit the game?\"", Block(output, "show DialogConfirm/Text"));
		Assert.DoesNotContain("DialogConfirm", Block(output, "show Canvas"));
		Assert.Contains("ButtonMainMenuQuit", Block(output, "show Canvas"));
		// Carriage returns are dropped so the check holds with either line ending.
		Assert.EndsWith("> click ButtonConfirmOk\nquit\n", output.Replace("\r", ""));
	}

	[Fact]
	public void ContinueOpensTheMapUpToTheFurthestLevel()
	{
		// At level 5 with progress 1, Continue opens the map, with places and arrows up to picture
		// 3; F5 opens all 30.
		string save = SaveWith("cheater", "currentLevelID = 5\nmaxLevelID = 5\ncurrentProgress = 1\n");
		string output = GameRun.Play(Menu + "click ButtonMainMenuContinue\nshow DialogMap\nkey F5\nshow DialogMap\n" +
			"click ButtonMapMenu\nshow Canvas", save);
		string map = Block(output, "show DialogMap");
		Assert.Contains("Place3 ", map);
		Assert.Contains("Arrow3 ", map);
		Assert.DoesNotContain("Place4 ", map);
		Assert.DoesNotContain("Arrow4 ", map);
		Assert.Contains("Place30 ", Block(output, "show DialogMap", 1));
		Assert.DoesNotContain("DialogMap", Block(output, "show Canvas"));
		Assert.Contains("ButtonMainMenuContinue", Block(output, "show Canvas"));
	}

	[Fact]
	public void MenuMusicPlaysAndButtonsSound()
	{
		string save = SaveWith("Ann", "totalCoins = 0\n");
		// After one second of menu only the title music plays. Hovering adds the hover sound, and
		// a second later the click sound plays without it.
		string output = GameRun.Play(Menu + "wait 1\nshow Main Camera\nhover ButtonMainMenuOptions\nshow Main Camera\n" +
			"wait 1\nclick ButtonMainMenuOptions\nshow Main Camera", save);
		string quiet = Block(output, "show Main Camera");
		Assert.Contains("sound: music_title volume 0.8", quiet);
		Assert.DoesNotContain("sound: ui_", quiet);
		Assert.Contains("sound: ui_button_hover volume 0.8", Block(output, "show Main Camera", 1));
		string click = Block(output, "show Main Camera", 2);
		Assert.Contains("sound: ui_button_click volume 0.8", click);
		Assert.DoesNotContain("ui_button_hover", click);
	}
}
