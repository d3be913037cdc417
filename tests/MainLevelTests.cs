/*
 * Drives the hidden-object level through the console player. Each test writes a save folder with
 * SaveAt, plays a command script from the start, and checks the text blocks printed by its show
 * commands, the saved player file, or objects the run left in the scene. Items reads each item's
 * position from the picture's data file, so FindAll can tap every item. ItemColor inspects the
 * picture 3 objects after a run has ended. Level 5 plays picture 3 and level 7 plays picture 4,
 * and completing level 5 moves on to level 6, the jigsaw of picture 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The hidden-object jobs of the "MainLevel" scene, run from the start with console player commands.
/// Most runs play picture 3 (level 5): its list is Crown [1], Pencil [2], Coin [3], Basket [4],
/// Butterfly [5][10], Mushroom [6][8][11], Feather [7], Whistle [9][12]; cats 36..38.
/// </summary>
public class MainLevelTests
{
	// The main menu is up at 5.2 s; Continue enters the player's level.
	const string Continue = "wait 5.2\nclick ButtonMainMenuContinue\nwait 0.1\n";

	/// <summary>
	/// Declared in this class, so calls here bind to it rather than to the SaveAt imported from
	/// GameRun. Unlike that one, it writes every field: the coins, no gifts, both level ids equal,
	/// the progress, the mode, a 30-place history of '0' and 90 cat flags that are all '0' unless
	/// cats is given. The cat flags go three per picture, so picture 3's cats 36, 37 and 38 are
	/// places 6, 7 and 8.
	/// </summary>
	static string SaveAt(int levelID, int progress = 0, int coins = 0, string mode = "casual", string name = "Ann", string cats = null)
	{
		return SaveWith(name, "totalCoins = " + coins +
			"\ncurrentGifts = 000000000000000\ncurrentLevelID = " + levelID + "\nmaxLevelID = " + levelID +
			"\ncurrentProgress = " + progress + "\ngameMode = " + mode + "\nlevelHistory = " + new string('0', 30) +
			"\ncurrentCats = " + (cats ?? new string('0', 90)) + "\n");
	}

	/// <summary>The picture's items from its data file: id to "x y".</summary>
	static Dictionary<int, string> Items(int picture)
	{
		// Matches each "id:N, name:…, x:X, y:Y" entry of the picture's text asset and keeps the
		// coordinates as written, so the value can follow "down " directly; in picture 3 the Crown
		// gives 1 → "480 192". A repeated id would make ToDictionary throw.
		return Regex.Matches(Resources.Load<TextAsset>("Level/level" + picture).text, @"id:(\d+), name:[^,]*, x:(-?\d+), y:(-?\d+)")
			.ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value + " " + m.Groups[3].Value);
	}

	/// <summary>Clicks every item (not the cats) twice, a second apart, so listed entries are found and the rest get listed.</summary>
	static string FindAll(int picture)
	{
		// Ids from 36 up are the cats and are left out, so the cat bonus never comes from FindAll.
		// Each item becomes one line such as "down 480 192".
		string round = string.Concat(Items(picture).Where(i => i.Key < 36).Select(i => "down " + i.Value + "\n"));
		// The second round repeats every tap after one second. In the first round, taps on
		// unlisted entries do nothing; the wait lets the freed buttons refill with those entries,
		// and the second round then finds them.
		return round + "wait 1\n" + round;
	}

	/// <summary>
	/// Only picture 3 objects carry this name. The colour is read from the scene the last run left,
	/// so this is called after GameRun.Play returns.
	/// </summary>
	static Color ItemColor(int id)
	{
		return GameObject.Find("Level3_id" + id).GetComponent<SpriteRenderer>().color;
	}

	[Fact]
	public void EnteringFromTheMapOrContinueShowsThePictureItsListCoinsAndAmbience()
	{
		// With three flags per picture, places 6, 7 and 8 hold cats 36..38, so the '1' at place 7
		// marks cat 37 as found.
		string cats = new string('0', 7) + "1" + new string('0', 82);   // cat 37 of picture 3 found
		// With progress 1, Continue opens the map instead of the level, so Place3 is clicked to
		// enter picture 3.
		string output = GameRun.Play("wait 5.2\nclick ButtonMainMenuContinue\nclick Place3\nwait 0.1\nshow Levels\nshow MainLevelPanel",
			SaveAt(5, progress: 1, coins: 120, cats: cats));
		string levels = Block(output, "show Levels"), panel = Block(output, "show MainLevelPanel");
		// Every placed item shows at its data coordinates; for example "480 192" appears as
		// "Level3_id1 (480, 192)". The found cat 37 is skipped because it is not placed at all.
		foreach (KeyValuePair<int, string> item in Items(3).Where(i => i.Key != 37)) {
			Assert.Contains("Level3_id" + item.Key + " (" + item.Value.Replace(" ", ", ") + ")", levels);
		}
		Assert.DoesNotContain("Level3_id37", levels);
		// No object of picture 1 may be left in the scene.
		Assert.DoesNotContain("Level1", levels);
		Assert.Contains("TextCoins \"120\"", panel);
		// Picture 3 has twelve items but only eight entries: copies share one entry, whose button
		// shows how many copies are still to find.
		Assert.Contains("TopBoxText \"ITEMS   0/8\"", panel);
		Assert.Contains("ButtonItem1 sprite level_item alpha 1\n    Text \"Crown\"", panel);
		Assert.Contains("ButtonItem5 sprite level_item alpha 1\n    Text \"Butterfly (2)\"", panel);
		Assert.Contains("ButtonItem6 sprite level_item alpha 1\n    Text \"Mushroom (3)\"", panel);
		// The found cat 37 is the picture's second, so the Cat2 icon shows and Cat1 does not.
		Assert.Contains("  Cat2 ", panel);
		Assert.DoesNotContain("Cat1", panel);
		Assert.Contains("sound: ambience3 ", panel);

		// Level 7 with progress 0: Continue goes straight into picture 4.
		output = GameRun.Play(Continue + "show Levels\nshow MainLevelPanel", SaveAt(7));
		Assert.Contains("Level4_id1 (-309, 230)", Block(output, "show Levels"));
		Assert.Contains("Text \"Leaf (2)\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("sound: ambience4 ", Block(output, "show MainLevelPanel"));
	}

	[Fact]
	public void ClickingAListedItemFadesItPaysSavesAndRefillsItsButton()
	{
		string save = SaveAt(5);
		string output = GameRun.Play(Continue + "down 480 192\nwait 0.2\nshow Level3_id1\nwait 1\nshow MainLevelPanel\n" +
			"down 0 -300\ndown 487 21\ndown 480 192\nwait 1\nshow MainLevelPanel", save);
		// 0.2 s after the tap the Crown is fading: its alpha prints as 0.1 up to just under 1, so
		// it is neither gone nor untouched.
		Assert.Matches(@"^Level3_id1 \(480, 192\) sprite \S+ alpha 0\.[1-9]", Block(output, "show Level3_id1"));
		string panel = Block(output, "show MainLevelPanel");
		// Each find pays 10 coins, so 0 becomes 10; the twelve items of a full level make 120.
		Assert.Contains("TextCoins \"10\"", panel);
		Assert.Contains("TopBoxText \"ITEMS   1/8\"", panel);
		// The freed first button now names Feather, the first entry that was not listed.
		Assert.Contains("ButtonItem1 sprite level_item alpha 1\n    Text \"Feather\"", panel);
		// a click on nothing, on the unlisted Whistle, on the found Crown: nothing changes
		Assert.Equal(panel.Split("scene:")[0], Block(output, "show MainLevelPanel", 1).Split("scene:")[0]);
		// The coins reach the player file while the level is still running.
		Assert.Contains("totalCoins = 10", PlayerFile(save));
	}

	[Fact]
	public void ATapOnAColliderWithoutAnItemFindsNothing()
	{
		// Runs when Live first asks for a script line, after the Continue commands, so the
		// collider is added to the level that is already loaded. It has no item component, and the
		// tap lands on its centre.
		IEnumerable<string> Script(Func<string> output)
		{
			GameObject plain = new GameObject("Plain");
			plain.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
			plain.transform.position = new Vector3(0, -300, 0);
			yield return "down 0 -300";
		}
		// Standard error is swapped for a writer and restored in finally, even if the run throws.
		// The test passes only if nothing written there contains "Exception".
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try {
			GameRun.Live(Continue, SaveAt(5), Script);
		} finally {
			Console.SetError(stderr);
		}
		Assert.DoesNotContain("Exception", errors.ToString());
	}

	[Fact]
	public void AFoundCatShowsItsIconPaysIsSavedAndStaysFound()
	{
		string save = SaveAt(5);
		// 81 23 is cat 36, the picture's first cat: its Cat1 icon shows, it pays 25 coins and it
		// sets place 6 of the cat flags.
		string output = GameRun.Play(Continue + "down 81 23\nwait 1\nshow MainLevelPanel", save);
		Assert.Contains("  Cat1 ", Block(output, "show MainLevelPanel"));
		Assert.Contains("TextCoins \"25\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("currentCats = 0000001000", PlayerFile(save));

		// A second run on the same save: the found cat is not placed again, while cat 37 still is.
		output = GameRun.Play(Continue + "show Levels\nshow MainLevelPanel", save);
		Assert.DoesNotContain("Level3_id36", Block(output, "show Levels"));
		Assert.Contains("Level3_id37", Block(output, "show Levels"));
		Assert.Contains("  Cat1 ", Block(output, "show MainLevelPanel"));
	}

	[Fact]
	public void HintFliesToAListedItemAndRechargesIgnoringClicks()
	{
		// The hint is clicked at once, and 1.5 s later its particle must be within 81 units of the
		// Crown at 480 192, the first listed item. At 15 s the button shows fill 0.5, and the
		// click made then is ignored; at 30 s it is full again. So the casual recharge takes 30 s
		// (15 / 30 = 0.5).
		string output = GameRun.Play(Continue + "click ButtonLevelHint\nwait 1.5\nshow PrefabMyFlyParticle(Clone)\n" +
			"wait 13.5\nshow ButtonLevelHint\nclick ButtonLevelHint\nwait 15\nshow ButtonLevelHint", SaveAt(5));
		// The first "(x, y)" in the block is the particle's position.
		Match at = Regex.Match(Block(output, "show PrefabMyFlyParticle(Clone)"), @"\((-?\d+), (-?\d+)\)");
		Assert.True(Vector2.Distance(new Vector2(480, 192), new Vector2(int.Parse(at.Groups[1].Value), int.Parse(at.Groups[2].Value))) <= 81, at.Value);
		Assert.Contains("ButtonLevelHint sprite ButtonLevelHint alpha 0.66 fill 0.5\n", Block(output, "show ButtonLevelHint"));
		Assert.Contains("ButtonLevelHint sprite ButtonLevelHint alpha 1\n", Block(output, "show ButtonLevelHint", 1));

		// In challenge mode, 15 s give only fill 0.25, so the recharge takes 60 s.
		output = GameRun.Play(Continue + "click ButtonLevelHint\nwait 15\nshow ButtonLevelHint", SaveAt(5, mode: "challenge"));
		Assert.Contains("fill 0.25\n", Block(output, "show ButtonLevelHint"));
	}

	[Fact]
	public void SuperHintBlinksEveryListedItemUntilTheNextFindAndRecharges()
	{
		// 0.14 s after the super hint, every item of the six listed entries has red at 0.5, while
		// the unlisted Feather (7) and Whistle (9, 12) stay at 1.
		GameRun.Play(Continue + "click ButtonLevelSuperHint\nwait 0.14", SaveAt(5));
		foreach (int id in new[] { 1, 2, 3, 4, 5, 10, 6, 8, 11 }) {
			Assert.Equal(0.5f, ItemColor(id).r, 2);
		}
		foreach (int id in new[] { 7, 9, 12 }) {
			Assert.Equal(1f, ItemColor(id).r);
		}

		// Finding the Crown ends the blinking of the other listed items. About 30 s after the
		// click (0.14 + 29.84), the button is half charged.
		string output = GameRun.Play(Continue + "click ButtonLevelSuperHint\nwait 0.14\ndown 480 192\nwait 29.84\nshow ButtonLevelSuperHint", SaveAt(5));
		foreach (int id in new[] { 2, 3, 4, 5, 10, 6, 8, 11 }) {
			Assert.Equal(1f, ItemColor(id).r);
		}
		Assert.Contains("fill 0.5\n", Block(output, "show ButtonLevelSuperHint"));
	}

	[Fact]
	public void LevelOneTutorialPausesThenShowsTheGiftTipOnceAGiftIsAffordable()
	{
		// Level 1, starting with 40 coins. At 2.1 s the tutorial is up, and a tap at -122 235 pays
		// nothing, so the coins stay 40. After OK and 6 s the dialog is gone, and the same tap
		// then brings up the gift tip.
		string output = GameRun.Play(Continue + "wait 2.1\nshow DialogTutorial/Text\ndown -122 235\nshow TextCoins\n" +
			"click ButtonTutorialOk\nwait 6\nshow Canvas\ndown -122 235\nwait 0.1\nshow DialogTutorial/Text", SaveAt(1, coins: 40));
		Assert.StartsWith("Text \"Find the items named at the bottom", Block(output, "show DialogTutorial/Text"));
		Assert.StartsWith("TextCoins \"40\"", Block(output, "show TextCoins"));
		Assert.DoesNotContain("DialogTutorial", Block(output, "show Canvas"));
		Assert.StartsWith("Text \"You have enough coins for a gift!", Block(output, "show DialogTutorial/Text", 1));
	}

	[Fact]
	public void MenuPausesAndItsResumeOptionsAndMainMenuWork()
	{
		string output = GameRun.Play(Continue + "click ButtonLevelMenu\nshow Canvas\ndown 480 192\nclick ButtonPopMenuResume\nshow Canvas\n" +
			"click ButtonLevelMenu\nclick ButtonPopMenuOptions\nshow Canvas\nclick ButtonOptionsBack\nshow Canvas\n" +
			"click ButtonPopMenuMainmenu\nwait 0.1\nshow Canvas\nwait 1.5\nshow Main Camera", SaveAt(5));
		// The open menu hides the level panel and swallows the tap on the Crown, so after Resume
		// the count is still 0/8.
		Assert.Contains("DialogPopMenu", Block(output, "show Canvas"));
		Assert.DoesNotContain("MainLevelPanel", Block(output, "show Canvas"));
		Assert.Contains("TopBoxText \"ITEMS   0/8\"", Block(output, "show Canvas", 1));
		Assert.DoesNotContain("DialogPopMenu", Block(output, "show Canvas", 1));
		// Options opened from the menu replace it, and Back from them brings the menu back.
		Assert.Contains("DialogOptions", Block(output, "show Canvas", 2));
		Assert.DoesNotContain("DialogPopMenu", Block(output, "show Canvas", 2));
		Assert.Contains("DialogPopMenu", Block(output, "show Canvas", 3));
		Assert.DoesNotContain("DialogOptions", Block(output, "show Canvas", 3));
		// Main Menu loads the Main scene, and the level's ambience stops.
		Assert.Contains("DialogMainMenu", Block(output, "show Canvas", 4));
		Assert.Contains("scene: Main\n", Block(output, "show Canvas", 4));
		Assert.DoesNotContain("ambience", Block(output, "show Canvas", 4));
		// back within the level's one-second fade-out of the title music, which plays on
		Assert.Contains("sound: music_title volume 0.8", Block(output, "show Main Camera"));
	}

	[Fact]
	public void GiftShopFromTheLevelSellsAndBackResumesTheLevel()
	{
		// With 60 coins only gift 1 is offered. Buying it leaves 20, so it costs 40.
		string save = SaveAt(5, coins: 60);
		string output = GameRun.Play(Continue + "click ButtonLevelGiftShop\nshow DialogGiftShop\nclick ButtonBuy1\nclick ButtonGiftShopBack\n" +
			"down 480 192\nwait 0.1\nshow Canvas", save);
		Assert.Contains("ButtonBuy1 ", Block(output, "show DialogGiftShop"));
		Assert.DoesNotContain("ButtonBuy2 ", Block(output, "show DialogGiftShop"));
		Assert.DoesNotContain("DialogGiftShop", Block(output, "show Canvas"));
		Assert.Contains("TextCoins \"20\"", Block(output, "show Canvas"));
		// Gift 1 is the first of the 15 gift flags.
		Assert.Contains("currentGifts = 100000000000000", PlayerFile(save));
		Assert.Contains("totalCoins = 20", PlayerFile(save));
	}

	[Fact]
	public void CompletionReportsTheCoinsSavesTheHistoryAndOkMovesToTheNextLevel()
	{
		string save = SaveAt(5);
		// Cat 36 is found first, then every item. 3.1 s after the last find, the report shows 12 ×
		// 10 = 120 for items, 25 for the cat and 50 for eagle eye, 195 in all.
		string output = GameRun.Play(Continue + "down 81 23\n" + FindAll(3) + "wait 3.1\nshow DialogLevelComplete/Text\n" +
			"click ButtonLevelCompleteOk\nwait 0.1\nshow GameManagerObject", save);
		Assert.StartsWith("Text \"Items found: 120\\nCat bonus: 25\\nEagle eye bonus: 50\\n\\nTotal: 195\"", Block(output, "show DialogLevelComplete/Text"));
		// OK moves on to level 6, the jigsaw of picture 3, and sets the history's third place for
		// picture 3.
		Assert.Contains("scene: Jigsaw3\n", Block(output, "show GameManagerObject"));
		Assert.Contains("levelHistory = 001" + new string('0', 27), PlayerFile(save));
		Assert.Contains("totalCoins = 195", PlayerFile(save));
		Assert.Contains("currentLevelID = 6", PlayerFile(save));
	}

	[Fact]
	public void CheatPlayerKeysEndRechargesAndCompleteTheLevel()
	{
		// The name "cheater" is used as the cheat player here. F3 recharges the hint and F4 the
		// super hint, whose fill is still 0 because no game time has passed since its click. F2
		// completes the level, with no eagle eye bonus because hints were used.
		string save = SaveAt(5, name: "cheater");
		string output = GameRun.Play(Continue + "click ButtonLevelHint\nclick ButtonLevelSuperHint\nkey F3\nshow MainLevelPanel\n" +
			"key F4\nshow MainLevelPanel\nkey F2\nwait 0.1\nshow DialogLevelComplete/Text", save);
		Assert.Contains("ButtonLevelHint sprite ButtonLevelHint alpha 1\n", Block(output, "show MainLevelPanel"));
		Assert.Contains("ButtonLevelSuperHint sprite ButtonLevelSuperHint alpha 0.66 fill 0\n", Block(output, "show MainLevelPanel"));
		Assert.Contains("ButtonLevelSuperHint sprite ButtonLevelSuperHint alpha 1\n", Block(output, "show MainLevelPanel", 1));
		Assert.Contains("Eagle eye bonus: 0", Block(output, "show DialogLevelComplete/Text"));
		Assert.Contains("levelHistory = 001", PlayerFile(save, "cheater"));

		// For an ordinary player the same keys do nothing: the hint keeps recharging and no
		// completion dialog appears.
		output = GameRun.Play(Continue + "click ButtonLevelHint\nkey F3\nkey F2\nwait 0.1\nshow Canvas", SaveAt(5));
		Assert.Contains("ButtonLevelHint sprite ButtonLevelHint alpha 0.66 fill 0", Block(output, "show Canvas"));
		Assert.DoesNotContain("DialogLevelComplete", Block(output, "show Canvas"));
	}

	[Fact]
	public void TokenOneNeverMatchesInsideTwelve()
	{
		// Pencil and Coin found, so Whistle [9][12] is listed beside Crown [1]
		string output = GameRun.Play(Continue + "down -522 226\ndown -124 -96\nwait 1\ndown 480 192\nwait 0.1\nshow MainLevelPanel\n" +
			"down 487 21\nwait 0.1\nshow MainLevelPanel", SaveAt(5));
		// The Crown is tapped while Whistle is listed. The [1] token must not match inside [12],
		// so Whistle keeps both copies and 3/8 counts Pencil, Coin and Crown.
		Assert.Contains("Text \"Whistle (2)\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("TopBoxText \"ITEMS   3/8\"", Block(output, "show MainLevelPanel"));
		// 487 21 is one Whistle copy: the button drops its count, but the entry is not found yet.
		Assert.Contains("Text \"Whistle\"", Block(output, "show MainLevelPanel", 1));
		Assert.Contains("TopBoxText \"ITEMS   3/8\"", Block(output, "show MainLevelPanel", 1));
	}

	[Fact]
	public void CopiesAreCountedDownBeforeTheEntryIsFound()
	{
		// The same Mushroom copy is tapped twice, then the other two copies at 76 222 and 270 27.
		string output = GameRun.Play(Continue + "down -492 -107\ndown -492 -107\nwait 0.1\nshow MainLevelPanel\n" +
			"down 76 222\nwait 0.1\nshow MainLevelPanel\ndown 270 27\nwait 1\nshow MainLevelPanel", SaveAt(5));
		// Two taps on one copy count and pay once: 2 copies are left, the coins are 10, and the
		// entry is not yet found.
		Assert.Contains("ButtonItem6 sprite level_item alpha 1\n    Text \"Mushroom (2)\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("TextCoins \"10\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("TopBoxText \"ITEMS   0/8\"", Block(output, "show MainLevelPanel"));
		Assert.Contains("ButtonItem6 sprite level_item alpha 1\n    Text \"Mushroom\"", Block(output, "show MainLevelPanel", 1));
		// The last copy finds the entry, and Feather takes its button.
		Assert.Contains("ButtonItem6 sprite level_item alpha 1\n    Text \"Feather\"", Block(output, "show MainLevelPanel", 2));
		Assert.Contains("TopBoxText \"ITEMS   1/8\"", Block(output, "show MainLevelPanel", 2));
	}

	[Fact]
	public void EagleEyeBonusIsPaidOnlyWithoutHints()
	{
		string save = SaveAt(5);
		// The super hint was used and no cat was found, so there is no eagle eye bonus and the
		// total is just the 120 for items.
		string output = GameRun.Play(Continue + "click ButtonLevelSuperHint\n" + FindAll(3) + "wait 3.1\nshow DialogLevelComplete/Text", save);
		Assert.StartsWith("Text \"Items found: 120\\nCat bonus: 0\\nEagle eye bonus: 0\\n\\nTotal: 120\"", Block(output, "show DialogLevelComplete/Text"));
		Assert.Contains("totalCoins = 120", PlayerFile(save));
	}
}
