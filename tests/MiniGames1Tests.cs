/*
 * Plays the Differ, Jigsaw1, Jigsaw3 and Match3 mini-games through GameRun and checks what they
 * print, what they save and what their live objects hold. Each run starts from a save placed at a
 * level id by SaveAt. Start continues from the main menu, and the test's own commands follow it.
 * Output is cut at each "> show", so shows[n] is the text of the n-th show and shows[0] is
 * whatever came before the first one. Live scripts are iterators that run between commands, so
 * they can look up game objects and the output so far before choosing their next command. Settled
 * and Settle share the static wasFull to tell whether the Match3 board has come to rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The "Differ", "Jigsaw1", "Jigsaw3" and "Match3" mini-games, played from the start with console commands.
/// </summary>
public class MiniGames1Tests
{
	/// <summary>
	/// Every test's commands are appended to this, so their waits and clicks count from just after
	/// the continue click and its 0.1 s wait.
	/// </summary>
	const string Start = "wait 7\nclick ButtonMainMenuContinue\nwait 0.1\n";

	/// <summary>
	/// Plays the start at the level id with commands picked as the run goes: between two commands the script
	/// may read the output so far and the game's objects.
	/// </summary>
	static string Live(int levelID, Func<Func<string>, IEnumerable<string>> script)
	{
		// The script receives a function that returns the output printed so far, so it can read
		// one show before it yields its next command.
		return GameRun.Live(Start, SaveAt(levelID), script);
	}

	static string LastShow(string output)
	{
		// Substring from the last "> show" keeps only the final show's text; with no show in the
		// output LastIndexOf gives -1 and Substring throws.
		return output.Substring(output.LastIndexOf("> show"));
	}

	// ---------------- every mini-game: the panel, the pause menu, the cheat player

	[Theory]
	[InlineData(2, "Differ", "Find the differences")]
	[InlineData(4, "Puzzle", "Drag the pieces")]
	[InlineData(6, "Puzzle", "Fill the board")]
	[InlineData(8, "Puzzle", "Swap neighbouring")]
	public void PanelCountsDownSkipCompletesAndContinueSavesTheNextLevel(int id, string panel, string description)
	{
		// The save path is kept so PlayerFile can read back what the Continue click wrote into it.
		string save = SaveAt(id);
		// Four shows: at 1 s the countdown runs, after 29.5 s more the skip button has appeared,
		// after Skip the continue button is up, and after Continue the whole Main scene is
		// printed.
		string output = GameRun.Play(Start + "wait 1\nshow Canvas\nwait 29.5\nshow Canvas\nclick " + panel + "ButtonSkip\nshow Canvas\n"
			+ "click " + panel + "ButtonContinue\nwait 0.1\nshow\n", save);
		string[] shows = Regex.Split(output, "> show");
		// The skip time comes from the config, so the expected timer text follows it; the cast to
		// int drops any fraction.
		int skipTime = (int)UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();
		// One second into the countdown the timer reads skipTime - 1, e.g. "29" for a skip time of
		// 30.
		Assert.Contains("TextTimer \"" + (skipTime - 1) + "\"", shows[1]);
		Assert.Contains("Description \"" + description, shows[1]);
		Assert.DoesNotContain(panel + "ButtonSkip", shows[1]);
		Assert.Contains(panel + "ButtonSkip", shows[2]);
		Assert.DoesNotContain("TextTimer", shows[2]);
		Assert.Contains(panel + "ButtonContinue", shows[3]);
		foreach (string gone in new[] { "ButtonSkip", "ButtonMenu", "Description", "TextTimer" }) {
			Assert.DoesNotContain(gone, shows[3]);
		}
		Assert.Contains("scene: Main", shows[4]);
		// Integer division picks the place shown on the map: ids 2, 4, 6 and 8 give Place2,
		// Place3, Place4 and Place5. The trailing space keeps "Place2 " from matching "Place20".
		Assert.Contains("Place" + (id + 2) / 2 + " ", shows[4]);
		string saved = PlayerFile(save);
		// Continue saves the next level id with its progress reset to 1.
		Assert.Contains("currentLevelID = " + (id + 1), saved);
		Assert.Contains("currentProgress = 1", saved);
	}

	[Theory]
	[InlineData(2, "DifferButtonMenu", "DifferLevelPanel")]
	[InlineData(6, "PuzzleButtonMenu", "PuzzleLevelPanel")]
	public void MenuPausesIntoThePauseMenu(int id, string menu, string panel)
	{
		// Pause after 1 s, stay paused 5 s, open Options and go back, resume, then pause again and
		// leave through Main menu.
		string output = GameRun.Play(Start + "wait 1\nclick " + menu + "\nwait 5\nshow Canvas\nclick ButtonPopMenuOptions\nshow Canvas\n"
			+ "click ButtonOptionsBack\nclick ButtonPopMenuResume\nshow Canvas\nclick " + menu + "\nclick ButtonPopMenuMainmenu\nwait 0.1\nshow\n", SaveAt(id));
		string[] shows = Regex.Split(output, "> show");
		Assert.Contains("ButtonPopMenuResume", shows[1]);
		Assert.DoesNotContain(panel, shows[1]);
		Assert.Contains("DialogOptions", shows[2]);
		Assert.Contains(panel, shows[3]);
		// Six seconds have passed since the level began, yet the timer still reads 29, so the 5 s
		// spent paused did not count.
		Assert.Contains("TextTimer \"29\"", shows[3]);
		Assert.DoesNotContain("DialogPopMenu", shows[3]);
		Assert.Contains("scene: Main", shows[4]);
		Assert.Contains("ButtonMainMenuContinue", shows[4]);
	}

	[Theory]
	[InlineData(2, "F2", "Differ")]
	[InlineData(4, "F12", "Puzzle")]
	[InlineData(6, "F2", "Puzzle")]
	[InlineData(8, "F2", "Puzzle")]
	public void CheatPlayerKeyCompletesTheGame(int id, string key, string panel)
	{
		// The cheat works only when the save's player name equals this configured name; id 4 uses
		// F12 and the other levels use F2.
		string cheater = UnitySingletonPersistent<ConfigManager>.Instance.cheatPlayer;
		string output = GameRun.Play(Start + "key " + key + "\nwait 0.1\nshow Canvas\n", SaveAt(id, cheater));
		Assert.Contains(panel + "ButtonContinue", LastShow(output));
		Assert.DoesNotContain(panel + "ButtonMenu", LastShow(output));
		// The same key pressed with SaveAt's default player leaves the game unfinished.
		output = GameRun.Play(Start + "key " + key + "\nwait 0.1\nshow Canvas\n", SaveAt(id));
		Assert.DoesNotContain(panel + "ButtonContinue", LastShow(output));
	}

	// ---------------- Differ

	[Fact]
	public void DifferenceClickedMarksItAndItsMirrorAndLowersTheCount()
	{
		// The second click is the mirror of the first: the left picture sits 523 units to the
		// left, so 73 - 523 = -450. After the first click the count and the markers are already
		// final, and the second click changes neither.
		string output = GameRun.Play(Start + "down 73 260\nup 73 260\nshow\ndown -450 260\nup -450 260\nshow\n", SaveAt(2));
		string[] shows = Regex.Split(output, "> show");
		// Skip(1) drops the text printed before the first show.
		foreach (string show in shows.Skip(1)) {
			Assert.Contains("Find the differences between the two pictures (9)", show);
			// One found difference gives exactly two markers, one in each picture.
			Assert.Equal(2, Regex.Matches(show, @"PrefabChecked\(Clone\)").Count);
			Assert.Contains(@"PrefabChecked(Clone) (73, 260)", show);
			Assert.Contains(@"PrefabChecked(Clone) (-450, 260)", show);
		}
	}

	[Fact]
	public void DifferHintSendsAParticleToAnUnfoundDifferenceAndRecharges()
	{
		// One difference is found, then Hint is clicked twice in a row, and the button is shown
		// just after the hints and again 3 s later.
		string output = GameRun.Play(Start + "down 73 260\nup 73 260\nclick DifferButtonHint\nshow DifferButtonHint\nclick DifferButtonHint\n"
			+ "wait 3\nshow DifferButtonHint\n", SaveAt(2));
		// The first unfound difference is the left item of pair 2, at (-330, 120).
		Vector3 particle = GameObject.Find("PrefabMyFlyParticle(Clone)").transform.position;
		// The particle only has to land within 80 units of the target, since it may still be
		// flying.
		Assert.True(Vector3.Distance(particle, new Vector3(-330, 120, 0)) < 80, particle.ToString());
		// Exactly one fly particle is in the pool, so the second Hint click, made while the hint
		// was recharging, sent nothing.
		Assert.Single(UnitySingletonPersistent<ObjectManager>.Instance.pooledExtendObjects, e => e.objectType == OBJECTTYPE.MYFLYPARTICLE);
		// Just after use the button is dimmed to alpha 0.66 and its fill starts at 0.
		Assert.Contains("alpha 0.66 fill 0\n", output);
		float recharge = UnitySingletonPersistent<ConfigManager>.Instance.casualHintRechargeTime;
		// The fill is the elapsed time over the recharge time, printed with at most two decimals
		// in invariant culture, e.g. a recharge of 10 gives 3.1 / 10 = "fill 0.31".
		Assert.Contains("fill " + (3.1f / recharge).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), LastShow(output));
		// A fresh run waits one second longer than the recharge, after which the button shows full
		// alpha and no fill.
		output = GameRun.Play(Start + "click DifferButtonHint\nwait " + (recharge + 1) + "\nshow DifferButtonHint\n", SaveAt(2));
		Assert.Contains("DifferButtonHint sprite DifferButtonHint alpha 1\n", LastShow(output));
	}

	[Fact]
	public void AimCursorMirrorsThePointer()
	{
		// The cursor appears in the other picture, 523 units across: (200, 100) gives (-323, 100)
		// and (-300, -50) gives (223, -50). At x = 600 the pointer is over neither picture and no
		// cursor is shown.
		string output = GameRun.Play(Start + "move 200 100\nshow AimCursor\nmove -300 -50\nshow AimCursor\nmove 600 0\nshow\n", SaveAt(2));
		string[] shows = Regex.Split(output, "> show");
		Assert.Contains("AimCursor (-323, 100)", shows[1]);
		Assert.Contains("AimCursor (223, -50)", shows[2]);
		Assert.DoesNotContain("AimCursor", shows[3]);
	}

	[Fact]
	public void AllTenDifferencesFoundCompletesTheDiffer()
	{
		// Flat x, y pairs for the ten differences on the right picture; the loop steps through
		// them by two.
		int[] rights = { 73, 260, 193, 120, 313, 300, 423, 180, 103, -40, 263, -120, 403, -20, 143, -260, 323, -300, 453, -220 };
		string clicks = "";
		for (int i = 0; i < 20; i += 2) {
			clicks += "down " + rights[i] + " " + rights[i + 1] + "\nup " + rights[i] + " " + rights[i + 1] + "\n";
		}
		// Clicking all ten differences on the right picture finishes the game, even though none of
		// them is clicked on the left.
		string show = LastShow(GameRun.Play(Start + clicks + "show Canvas\n", SaveAt(2)));
		Assert.Contains("DifferButtonContinue", show);
		Assert.DoesNotContain("DifferButtonHint", show);
	}

	[Fact]
	public void EachDifferLevelShowsItsOwnBackground()
	{
		// The level with id 18 shows the Level2Background only, so each Differ level keeps just
		// its own background.
		string show = LastShow(GameRun.Play(Start + "show\n", SaveAt(18)));
		Assert.Contains("Level2Background (0, 0) sprite differ_level2_background", show);
		Assert.DoesNotContain("Level1Background", show);
		Assert.DoesNotContain("Level3Background", show);
	}

	// ---------------- Jigsaw1

	static readonly Regex piece = new Regex(@"Prefab(Gray|Color)Piece\(Clone\) \((-?\d+), (-?\d+)\) sprite Level1id(\d+)_");

	/// <summary>
	/// Where each piece of Jigsaw1 level 1 shows, e.g. "Gray2" or "Color2" to (x, y).
	/// </summary>
	static Dictionary<string, Vector2> Pieces(string show)
	{
		// Groups: 1 is Gray or Color, 2 and 3 are x and y, 4 is the piece id, so the keys look
		// like "Gray2". ToDictionary throws if two pieces of the same kind and id are printed, and
		// a piece that is no longer printed has no key.
		return piece.Matches(show).ToDictionary(m => m.Groups[1].Value + m.Groups[4].Value,
			m => new Vector2(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)));
	}

	static string At(string command, Vector2 point)
	{
		// Invariant formatting keeps "." as the decimal point whatever the machine's culture.
		return FormattableString.Invariant($"{command} {point.x} {point.y}");
	}

	static IEnumerable<string> Drag(Vector2 from, Vector2 to)
	{
		// A drag is down at the start, one move to the end, and up at the end.
		return new[] { At("down", from), At("move", to), At("up", to) };
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Positions count as equal within 0.01 units.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	[Fact]
	public void ColourPieceDroppedNearItsOutlineIsPlacedElsewhereStays()
	{
		// The first show is yielded before output() is called, so Pieces reads the positions
		// printed by that show.
		IEnumerable<string> Script(Func<string> output)
		{
			yield return "show";
			Dictionary<string, Vector2> at = Pieces(LastShow(output()));
			// Color1 is dropped about 12.8 units from its outline, with an offset of (8, -10).
			// Color2 is dropped 16 units off, with an offset of (16, 0).
			foreach (string c in Drag(at["Color1"], at["Gray1"] + new Vector2(8, -10))) yield return c;
			foreach (string c in Drag(at["Color2"], at["Gray2"] + new Vector2(16, 0))) yield return c;
			yield return "show";
		}
		string output = Live(4, Script);
		Dictionary<string, Vector2> first = Pieces(Regex.Split(output, "> show")[1]);
		Dictionary<string, Vector2> last = Pieces(LastShow(output));
		// The placed pair is no longer printed at all.
		Assert.False(last.ContainsKey("Gray1") || last.ContainsKey("Color1"));
		Assert.Equal(first["Gray2"], last["Gray2"]);
		// The piece dropped too far rests exactly where it was let go.
		Assert.Equal(first["Gray2"] + new Vector2(16, 0), last["Color2"]);
	}

	[Fact]
	public void AllPiecesPlacedCompletesJigsaw1()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			yield return "show";
			Dictionary<string, Vector2> at = Pieces(LastShow(output()));
			// A point where colour pieces overlap picks the one made first, so they go in id order.
			for (int id = 1; id <= 6; id++) {
				// Each colour piece is dragged exactly onto its gray outline.
				foreach (string c in Drag(at["Color" + id], at["Gray" + id])) yield return c;
			}
			yield return "show Canvas";
		}
		string show = LastShow(Live(4, Script));
		Assert.Contains("PuzzleButtonContinue", show);
		Assert.DoesNotContain("PuzzleButtonMenu", show);
	}

	// ---------------- Jigsaw3: level 1 holds the blocks Retangle, Horizon2, Corner, Horizon1

	static Transform Block(string name)
	{
		// GameObject.Find returns null when no clone has this name, and .transform then throws.
		return GameObject.Find("PrefabBlock" + name + "(Clone)").transform;
	}

	static Vector3 Slot(int x, int y)
	{
		// Slot positions come from the live manager's MapChecker grid, indexed [x, y].
		return Manager<Jigsaw3GameManager>().MapChecker[x, y].transform.position;
	}

	/// <summary>
	/// Lays the randomly scattered blocks apart, left and right of the grid, so that each is picked up
	/// by its first cell.
	/// </summary>
	static void LayOut()
	{
		// The left blocks sit at x = -480 and the right ones at x = 400, rows 250 units apart, so
		// no drag picks up the wrong block.
		Block("Retangle").position = new Vector3(-480, 100, 0);
		Block("Horizon2").position = new Vector3(-480, -150, 0);
		Block("Corner").position = new Vector3(400, 100, 0);
		Block("Horizon1").position = new Vector3(400, -150, 0);
	}

	/// <summary>
	/// Drags the block by its first cell to the slot, moved by the offset.
	/// </summary>
	static IEnumerable<string> DragBlock(string name, int x, int y, float dx = 0, float dy = 0)
	{
		// The drag starts at the block's own position, which is its first cell, and ends at the
		// slot's centre plus the offset.
		return Drag(Block(name).position, Slot(x, y) + new Vector3(dx, dy, 0));
	}

	[Fact]
	public void Jigsaw3LevelReaderReadsSlotsAndBlocks()
	{
		bool[,] slots = new bool[8, 8];
		List<BLOCKTYPE> types = new List<BLOCKTYPE>();
		// A bare manager component reads level 1 straight into the given arrays, without the game
		// running.
		new GameObject().AddComponent<Jigsaw3GameManager>().ReadJigsaw3Level(1, ref slots, ref types);
		// The block types come back in the order the level lists them.
		Assert.Equal(new[] { BLOCKTYPE.Retangle, BLOCKTYPE.Horizon2, BLOCKTYPE.Corner, BLOCKTYPE.Horizon1 }, types);
		// Fourteen of the 64 cells are slots.
		Assert.Equal(14, slots.Cast<bool>().Count(s => s));
		// slots3 = 00111100: row y = 3, read by x.
		Assert.True(slots[2, 3] && slots[5, 3] && !slots[1, 3] && !slots[6, 3] && slots[6, 4]);
	}

	[Fact]
	public void BlockDroppedOnFreeSlotsSnapsAndColoursOffSlotItIsRefused()
	{
		// Captured during the script and checked after the run ends.
		Vector3 dropped = Vector3.zero;
		IEnumerable<string> Script(Func<string> output)
		{
			LayOut();
			// (6, 3) is no slot.
			foreach (string c in DragBlock("Horizon1", 5, 3, 10, -8)) yield return c;
			dropped = Block("Horizon1").position;
			foreach (string c in DragBlock("Horizon1", 5, 5, 10, -8)) yield return c;
		}
		Live(6, Script);
		// A refused block stays exactly where it was let go, offset included.
		Near(Slot(5, 3) + new Vector3(10, -8, 0), dropped);
		Jigsaw3GameManager manager = Manager<Jigsaw3GameManager>();
		// An accepted block snaps onto the slot and the offset is dropped; its second cell lands
		// on the slot to the right.
		Near(Slot(5, 5), Block("Horizon1").position);
		Near(Slot(6, 5), Block("Horizon1").GetChild(1).position);
		Assert.True(manager.MapChecker[5, 5].isFilled && manager.MapChecker[6, 5].isFilled);
		Assert.False(manager.MapChecker[5, 3].isFilled);
		// The cells of a placed block are tinted (255, 225, 225).
		Assert.Equal((Color)new Color32(255, 225, 225, 255), Block("Horizon1").GetChild(1).GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void BlockPickedUpFreesItsSlots()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			LayOut();
			foreach (string c in DragBlock("Horizon1", 5, 5)) yield return c;
			// The block is grabbed by its second cell this time and pulled 300 units right, which
			// frees both slots and turns the cell back to white.
			foreach (string c in Drag(Slot(6, 5), Slot(6, 5) + new Vector3(300, 0, 0))) yield return c;
		}
		Live(6, Script);
		Assert.False(Manager<Jigsaw3GameManager>().MapChecker[6, 5].isFilled);
		Assert.Equal(Color.white, Block("Horizon1").GetChild(1).GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void ClickOrRightClickRotatesABlock()
	{
		Vector3 afterClick = Vector3.zero;
		IEnumerable<string> Script(Func<string> output)
		{
			LayOut();
			// Down and up at the same point with no move counts as a click, and a click turns the
			// block.
			yield return At("down", Block("Corner").position);
			yield return At("up", Block("Corner").position);
			// The second cell's offset from the first is read after the click and before the right
			// click.
			afterClick = Block("Corner").GetChild(1).position - Block("Corner").position;
			// A wait follows the right click before the final reading is made after the run.
			yield return At("rclick", Block("Corner").position);
			yield return "wait 0.02";
		}
		Live(6, Script);
		// The second cell starts at (68, 0) from the first; each turn is 90 degrees clockwise.
		Near(new Vector3(0, -68, 0), afterClick);
		Near(new Vector3(-68, 0, 0), Block("Corner").GetChild(1).position - Block("Corner").position);
		Assert.Equal(3, Block("Corner").GetComponent<Jigsaw3Block>().rotateType);
	}

	[Fact]
	public void AllSlotsFilledCompletesJigsaw3()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			LayOut();
			// Retangle goes to (2, 3) and Horizon2 to (2, 5). Corner is turned once so that its
			// cells fit, then goes to (5, 4). Horizon1 goes to (5, 5) last.
			foreach (string c in DragBlock("Retangle", 2, 3)) yield return c;
			foreach (string c in DragBlock("Horizon2", 2, 5)) yield return c;
			yield return At("rclick", Block("Corner").position);
			yield return "wait 0.02";
			foreach (string c in DragBlock("Corner", 5, 4)) yield return c;
			// This show comes before the last block is placed, so it must not contain Continue.
			yield return "show Canvas";
			foreach (string c in DragBlock("Horizon1", 5, 5)) yield return c;
			yield return "show Canvas";
		}
		string[] shows = Regex.Split(Live(6, Script), "> show");
		Assert.DoesNotContain("PuzzleButtonContinue", shows[1]);
		Assert.Contains("PuzzleButtonContinue", shows[2]);
	}

	// ---------------- Match3: the board is 14 x 8 squares, (0, 0) at the bottom left

	static Checker Square(int x, int y)
	{
		return Manager<GameManager>().MapChecker[x, y];
	}

	static bool Full()
	{
		// A square counts only if it holds a candy and that candy is Fixed, not moving.
		return Manager<GameManager>().MapChecker.Cast<Checker>().All(c => c.CheckerState == CHECKERSTATE.Candy && c.candy.CandyMove == CANDYMOVE.Fixed);
	}

	/// <summary>
	/// Whether the previous frame was Full. Settle resets it, and each Settled call updates it.
	/// </summary>
	static bool wasFull;

	/// <summary>
	/// Whether every square has held a settled tile for two frames (a line of three that has just come
	/// to rest goes in the frame after).
	/// </summary>
	static bool Settled()
	{
		// Two full frames in a row are required; Full() is evaluated again for the next call.
		bool settled = wasFull && Full();
		wasFull = Full();
		return settled;
	}

	/// <summary>
	/// Runs frames until every square holds a settled tile; new tiles falling into column i get the type
	/// newTypes[i] when given (else they keep their random type).
	/// </summary>
	static IEnumerable<string> Settle(params CANDYTYPE[] newTypes)
	{
		// Reset so a full board left from an earlier Settle does not count as the first full
		// frame.
		wasFull = false;
		// Settled is checked before each wait, and the loop gives up after 1500 frames of 0.02 s,
		// about 30 s, without failing.
		for (int frame = 0; frame < 1500 && !Settled(); frame++) {
			// The types are set again every frame, so replacement candies keep the given type
			// until they land. Only columns below newTypes.Length are changed.
			foreach (ExtendGameObject e in UnitySingletonPersistent<ObjectManager>.Instance.pooledExtendObjects) {
				Candy candy = e.mainBehaviour as Candy;
				if (candy != null && candy.IsReplacement && candy.ReplacementIndexX < newTypes.Length) {
					candy.CandyType = newTypes[candy.ReplacementIndexX];
				}
			}
			yield return "wait 0.02";
		}
	}

	/// <summary>
	/// Settles the random board, then gives it types with no three in a line, changed at the given squares.
	/// </summary>
	static IEnumerable<string> Board(CANDYTYPE type, params int[] squares)
	{
		foreach (string c in Settle()) yield return c;
		foreach (Checker square in Manager<GameManager>().MapChecker) {
			// The type is (x + 2y) % 5 + 1, a value from 1 to 5. Row neighbours differ by 1 mod 5
			// and column neighbours by 2 mod 5, so no two neighbours match: (0, 0) gives 1, (1, 0)
			// gives 2 and (0, 1) gives 3.
			square.candy.CandyType = (CANDYTYPE)((square.IndexX + 2 * square.IndexY) % 5 + 1);
		}
		// The squares come in x, y pairs, and each listed square is given the type.
		for (int i = 0; i < squares.Length; i += 2) {
			Square(squares[i], squares[i + 1]).candy.CandyType = type;
		}
	}

	static IEnumerable<string> Click(int x, int y)
	{
		// A click on one square and then on its neighbour swaps them.
		Vector3 at = Square(x, y).transform.position;
		return new[] { At("down", at), At("up", at) };
	}

	[Fact]
	public void ClickSwapMatchVanishesStepsColourDropsAndRefills()
	{
		Candy[] matched = null, above = null;
		Candy swapped = null;
		bool vanished = false;
		IEnumerable<string> Script(Func<string> output)
		{
			// Rabbits at (0, 0), (1, 0) and (2, 1), with the bottom row's first four squares
			// coloured Blue.
			foreach (string c in Board(CANDYTYPE.CandyRabbit, 0, 0, 1, 0, 2, 1)) yield return c;
			for (int x = 0; x < 4; x++) {
				Square(x, 0).CheckerColor = MYCOLOR.Blue;
			}
			matched = new[] { Square(0, 0).candy, Square(1, 0).candy, Square(2, 1).candy };
			// (0, 1) and (1, 1) should fall into row 0, and the top candy of column 0 should fall
			// one row to (0, 6).
			above = new[] { Square(0, 1).candy, Square(1, 1).candy, Square(0, 7).candy };
			swapped = Square(2, 0).candy;
			// (2, 1) and (2, 0) swap: three rabbits in the bottom row.
			foreach (string c in Click(2, 1).Concat(Click(2, 0))) yield return c;
			// After 0.25 s the three matched candies must already be deactivated.
			yield return "wait 0.25";
			vanished = matched.All(m => !m.gameObject.activeSelf);
			// The refill gives columns 0 to 2 rabbit, dog and rabbit, so the new top row holds no
			// three in a line and the board can settle.
			foreach (string c in Settle(CANDYTYPE.CandyRabbit, CANDYTYPE.CandyDog, CANDYTYPE.CandyRabbit)) yield return c;
		}
		Live(8, Script);
		Assert.True(vanished);
		Assert.True(Full());
		// The three cleared squares moved from Blue to White, while (3, 0), not in the match,
		// stays Blue.
		Assert.Equal(new[] { MYCOLOR.White, MYCOLOR.White, MYCOLOR.White, MYCOLOR.Blue }, Enumerable.Range(0, 4).Select(x => Square(x, 0).CheckerColor));
		Assert.Same(above[0], Square(0, 0).candy);
		Assert.Same(above[1], Square(1, 0).candy);
		// The candy that came from (2, 0) went up to (2, 1) in the swap and fell back into (2, 0)
		// once the match cleared.
		Assert.Same(swapped, Square(2, 0).candy);
		Assert.Same(above[2], Square(0, 6).candy);
		Near(Square(0, 0).transform.position, above[0].transform.position);
		// The top row holds exactly the types forced by Settle.
		Assert.Equal(new[] { CANDYTYPE.CandyRabbit, CANDYTYPE.CandyDog, CANDYTYPE.CandyRabbit }, Enumerable.Range(0, 3).Select(x => Square(x, 7).candy.CandyType));
	}

	[Fact]
	public void DragSwapMakesAColumnMatchVanish()
	{
		Candy[] matched = null;
		Candy other = null, top = null, topAfter = null;
		IEnumerable<string> Script(Func<string> output)
		{
			// Rabbits at (4, 3), (5, 4) and (5, 5): moving (4, 3) to (5, 3) makes three in column
			// 5.
			foreach (string c in Board(CANDYTYPE.CandyRabbit, 4, 3, 5, 4, 5, 5)) yield return c;
			// a press just above the board, dragged down onto its top row, swaps nothing
			top = Square(5, 7).candy;
			// The press starts 72 units above the top row, off the board, so the drag onto (5, 7)
			// swaps nothing.
			foreach (string c in Drag(Square(5, 7).transform.position + new Vector3(0, 72, 0), Square(5, 7).transform.position)) yield return c;
			topAfter = Square(5, 7).candy;
			matched = new[] { Square(4, 3).candy, Square(5, 4).candy, Square(5, 5).candy };
			other = Square(5, 3).candy;
			foreach (string c in Drag(Square(4, 3).transform.position, Square(5, 3).transform.position)) yield return c;
			yield return "wait 0.3";
		}
		Live(8, Script);
		Assert.All(matched, m => Assert.False(m.gameObject.activeSelf));
		// The candy that was at (5, 3) moves to (4, 3).
		Assert.Same(other, Square(4, 3).candy);
		Assert.Same(top, topAfter);
	}

	[Fact]
	public void SwapWithoutMatchSwapsBack()
	{
		Candy a = null, b = null;
		float midway = 0;
		CHECKERSTATE[] back = null;
		IEnumerable<string> Script(Func<string> output)
		{
			// CANDYTYPE.None with no squares leaves the plain pattern, so this swap makes no
			// match.
			foreach (string c in Board(CANDYTYPE.None)) yield return c;
			a = Square(5, 3).candy;
			b = Square(6, 3).candy;
			foreach (string c in Click(5, 3).Concat(Click(6, 3))) yield return c;
			yield return "wait 0.1";
			// 0.1 s in, candy a is more than 20 units right of its square, moving toward (6, 3).
			midway = a.transform.position.x - Square(5, 3).transform.position.x;
			yield return "wait 0.14";
			// After another 0.14 s both squares are Animated, on the way back.
			back = new[] { Square(5, 3).CheckerState, Square(6, 3).CheckerState };
			yield return "wait 0.36";
		}
		Live(8, Script);
		Assert.True(midway > 20, midway.ToString());
		Assert.Equal(new[] { CHECKERSTATE.Animated, CHECKERSTATE.Animated }, back);
		// After 0.6 s in all, both candies are home again and still active.
		Assert.Same(a, Square(5, 3).candy);
		Assert.Same(b, Square(6, 3).candy);
		Near(Square(5, 3).transform.position, a.transform.position);
		Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);
	}

	[Fact]
	public void SwapAboveAClearingSquareEndsOnItsSquaresAndThenDrops()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			// Three rabbits already lie in the bottom row, so they start clearing after the
			// settle, before the swap in the row above.
			foreach (string c in Board(CANDYTYPE.CandyRabbit, 0, 0, 1, 0, 2, 0)) yield return c;
			yield return "wait 0.02";
			// (2, 1) and (3, 1) swap while (2, 0) below the first is still clearing
			foreach (string c in Click(2, 1).Concat(Click(3, 1))) yield return c;
			foreach (string c in Settle()) yield return c;
		}
		Live(8, Script);
		// The board still fills completely once the cleared squares below the swapped pair are
		// refilled.
		Assert.True(Full());
	}

	[Fact]
	public void MatchesOfThreeOrMoreAreFoundInRowsAndColumns()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			// the row of four crosses a column of three at (6, 6)
			foreach (string c in Board(CANDYTYPE.CandyRabbit, 3, 6, 4, 6, 5, 6, 6, 6, 6, 5, 6, 7)) yield return c;
			// Snails in column 9 from y = 2 to 4 make a separate vertical three.
			for (int y = 2; y < 5; y++) {
				Square(9, y).candy.CandyType = CANDYTYPE.CandySnail;
			}
			Square(6, 6).CheckerColor = MYCOLOR.Red;
			// One frame is enough for the matches to start clearing.
			yield return "wait 0.02";
		}
		Live(8, Script);
		// Every square no longer holding a candy, as "x,y", sorted so the comparison ignores the
		// order of the grid.
		string[] cleared = Manager<GameManager>().MapChecker.Cast<Checker>().Where(c => c.CheckerState != CHECKERSTATE.Candy)
			.Select(c => c.IndexX + "," + c.IndexY).OrderBy(s => s).ToArray();
		// Both crossing lines clear, (6, 6) only once, and so does the separate snail column.
		Assert.Equal(new[] { "3,6", "4,6", "5,6", "6,5", "6,6", "6,7", "9,2", "9,3", "9,4" }, cleared);
		// The shared square's colour changes once, from Red to Yellow.
		Assert.Equal(MYCOLOR.Yellow, Square(6, 6).CheckerColor);
	}

	[Fact]
	public void BoardClearedToWhiteCompletesMatch3()
	{
		IEnumerable<string> Script(Func<string> output)
		{
			// The board is settled first so that the square colours are set on a finished board.
			foreach (string c in Settle()) yield return c;
			foreach (Checker square in Manager<GameManager>().MapChecker) {
				square.CheckerColor = MYCOLOR.White;
			}
			// One square left Blue keeps the game going; turning it White too completes it within
			// a frame.
			Square(13, 7).CheckerColor = MYCOLOR.Blue;
			yield return "wait 0.1";
			yield return "show Canvas";
			Square(13, 7).CheckerColor = MYCOLOR.White;
			yield return "wait 0.02";
			yield return "show Canvas";
		}
		string[] shows = Regex.Split(Live(8, Script), "> show");
		Assert.DoesNotContain("PuzzleButtonContinue", shows[1]);
		Assert.Contains("PuzzleButtonContinue", shows[2]);
		Assert.DoesNotContain("PuzzleButtonMenu", shows[2]);
	}
}
