/*
 * Plays the Pair, JigsawCircle, Untangle and Word mini-games and the last level through GameRun,
 * checking the printed shows, the save file and the managers' live state. Scripts are iterators
 * handed to Live, so their bodies run only once the game has started, and objects looked up inside
 * them belong to the running level. Manager<T>() and reflection reach the level's state, which is
 * captured into locals and checked after the run. Shows drops the text before the first show, so
 * shows[0] here is the first show. Two tests build bare components to call the level readers and
 * the segment test directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The "Pair", "JigsawCircle", "Untangle" and "Word" mini-games and the end of the game, played from the
/// start with console commands.
/// </summary>
public class MiniGames2Tests
{
	/// <summary>
	/// These levels get a 10 s wait before Continue and 0.5 s after it.
	/// </summary>
	const string Start = "wait 10\nclick ButtonMainMenuContinue\nwait 0.5\n";

	/// <summary>
	/// Plays the start at the level id with commands made as the run goes, so that they can follow the game's state.
	/// </summary>
	static string Live(int levelID, IEnumerable<string> script)
	{
		// The output function is ignored: because the enumerable is lazy, the script still runs
		// between commands.
		return GameRun.Live(Start, SaveAt(levelID), output => script);
	}

	static string[] Shows(string output)
	{
		// Skip(1) drops the text before the first show, so shows[0] is the first show.
		return Regex.Split(output, "> show").Skip(1).ToArray();
	}

	static IEnumerable<string> Click(Vector3 p)
	{
		// A click is down and up at the same point.
		yield return "down " + p.x + " " + p.y;
		yield return "up " + p.x + " " + p.y;
	}

	static IEnumerable<string> Drag(Vector3 from, Vector3 to)
	{
		yield return "down " + from.x + " " + from.y;
		yield return "move " + to.x + " " + to.y;
		yield return "up " + to.x + " " + to.y;
	}

	static string At(Vector3 p)
	{
		// Rounds each coordinate half away from zero into the "(x, y)" form that shows print, e.g.
		// (12.5, -3.5) becomes "(13, -4)".
		return "(" + Math.Round(p.x, MidpointRounding.AwayFromZero) + ", " + Math.Round(p.y, MidpointRounding.AwayFromZero) + ")";
	}

	// ---------------- every mini-game: the panel, the pause menu, the cheat player

	[Theory]
	[InlineData(10, "Turn over two tiles")]
	[InlineData(12, "Turn the rings")]
	[InlineData(14, "Move the knots")]
	[InlineData(16, "Find the hidden words")]
	public void PanelCountsDownMenuPausesSkipCompletesAndContinueGoesOn(int id, string description)
	{
		string save = SaveAt(id);
		// Shows come at 0.6 s, at 29.6 s, during a 2 s pause, after Resume and Skip, and in the
		// Main scene after Continue.
		string output = GameRun.Play(Start + "wait 0.6\nshow Canvas\nwait 29\nshow Canvas\nclick PuzzleButtonMenu\nwait 2\nshow Canvas\n"
			+ "click ButtonPopMenuResume\nclick PuzzleButtonSkip\nshow Canvas\nclick PuzzleButtonContinue\nwait 0.1\nshow\n", save);
		string[] shows = Shows(output);
		Assert.Contains("TextTimer \"29\"", shows[0]);
		Assert.Contains("Description \"" + description, shows[0]);
		Assert.DoesNotContain("PuzzleButtonSkip", shows[0]);
		Assert.Contains("PuzzleButtonSkip", shows[1]);
		Assert.DoesNotContain("TextTimer", shows[1]);
		// While paused, the pop menu is shown and the level panel is not.
		Assert.Contains("ButtonPopMenuResume", shows[2]);
		Assert.DoesNotContain("PuzzleLevelPanel", shows[2]);
		Assert.Contains("PuzzleButtonContinue", shows[3]);
		foreach (string gone in new[] { "PuzzleButtonSkip", "PuzzleButtonMenu", "Description", "TextTimer" }) {
			Assert.DoesNotContain(gone, shows[3]);
		}
		Assert.Contains("scene: Main", shows[4]);
		// Integer division maps ids 10, 12, 14 and 16 to Place6, Place7, Place8 and Place9, and
		// the trailing space keeps Place6 from matching Place60.
		Assert.Contains("Place" + (id / 2 + 1) + " ", shows[4]);
		string player = PlayerFile(save);
		Assert.Contains("currentLevelID = " + (id + 1), player);
		Assert.Contains("currentProgress = 1", player);
	}

	[Theory]
	[InlineData(26, "cheater", true)]
	[InlineData(44, "cheater", true)]
	[InlineData(46, "cheater", true)]
	[InlineData(48, "cheater", true)]
	[InlineData(48, "Ann", false)]
	public void F2CompletesTheGameForTheCheatPlayerOnly(int id, string name, bool completes)
	{
		// The show follows F2 with no wait, and Continue must already be there for the cheat
		// player and absent for any other name.
		string output = GameRun.Play(Start + "key F2\nshow Canvas\n", SaveAt(id, name));
		Assert.Equal(completes, Shows(output)[0].Contains("PuzzleButtonContinue"));
	}

	// ---------------- Pair

	static List<PairItem> PairItems()
	{
		// The private field pairItemDict is read by reflection; GetField gives null if it is
		// absent, and GetValue then throws.
		FieldInfo dict = typeof(PairGameManager).GetField("pairItemDict", BindingFlags.NonPublic | BindingFlags.Instance);
		// The items are sorted by index, so items[i] follows the level's own numbering.
		return ((IDictionary)dict.GetValue(Manager<PairGameManager>())).Values.Cast<PairItem>().OrderBy(item => item.index).ToList();
	}

	[Fact]
	public void PairFlipsCoversKeepsEqualPicturesOpenAndAllPairsComplete()
	{
		List<PairItem> items = null;
		IEnumerable<string> Script()
		{
			items = PairItems();
			// All 24 tiles are clicked in index order, 0.5 s apart, with a show after each of the
			// first two. Tiles 0 and 1 turn out to be a pair, as the asserts below rely on.
			for (int i = 0; i < 24; i++) {
				foreach (string line in Click(items[i].transform.position)) yield return line;
				yield return "wait 0.5";
				if (i < 2) yield return "show";
			}
			yield return "show";
		}
		string[] shows = Shows(Live(26, Script()));
		Vector3 first = items[0].transform.position, second = items[1].transform.position;
		Assert.Contains("Background (0, 0) sprite PairBackground2", shows[0]);
		// After one click only the first tile is open and its twin is still covered.
		Assert.Contains(At(first) + " sprite Level2ID1 alpha 1", shows[0]);
		Assert.Contains(At(second) + " sprite Level2Cover alpha 1", shows[0]);
		Assert.DoesNotContain("PuzzleButtonContinue", shows[1]);
		Assert.Contains(At(first) + " sprite Level2ID1 alpha 1", shows[2]);
		Assert.Contains(At(second) + " sprite Level2ID1 alpha 1", shows[2]);
		Assert.Contains("PuzzleButtonContinue", shows[2]);
		// Once all tiles have been clicked, all 24 pictures are open.
		Assert.Equal(24, Regex.Matches(shows[2], "sprite Level2ID").Count);
	}

	[Fact]
	public void PairMismatchShowsBothForHalfASecondThenClosesThem()
	{
		List<PairItem> items = null;
		IEnumerable<string> Script()
		{
			items = PairItems();
			foreach (string line in Click(items[0].transform.position)) yield return line;
			yield return "wait 0.5";
			// Tile 2 holds a different picture from tile 0, so this second click is a mismatch.
			foreach (string line in Click(items[2].transform.position)) yield return line;
			yield return "wait 0.6";
			yield return "show";
			// The first show comes 0.6 s after the mismatch, with both still open; 0.8 s later
			// both are covered again.
			yield return "wait 0.8";
			yield return "show";
			foreach (string line in Click(items[1].transform.position)) yield return line;
			yield return "wait 0.5";
			yield return "show";
		}
		string[] shows = Shows(Live(10, Script()));
		string first = At(items[0].transform.position), other = At(items[2].transform.position), twin = At(items[1].transform.position);
		Assert.Contains(first + " sprite Level1ID1 alpha 1", shows[0]);
		Assert.Contains(other + " sprite Level1ID2 alpha 1", shows[0]);
		Assert.Contains(first + " sprite Level1Cover alpha 1", shows[1]);
		Assert.Contains(other + " sprite Level1Cover alpha 1", shows[1]);
		// closed, the pair is chosen anew: its twin alone opens as the first of two
		Assert.Contains(twin + " sprite Level1ID1 alpha 1", shows[2]);
		Assert.Contains(first + " sprite Level1Cover alpha 1", shows[2]);
	}

	// ---------------- JigsawCircle

	/// <summary>
	/// The turn from angle b to angle a in degrees, between -180 and 180.
	/// </summary>
	static float Turn(float a, float b)
	{
		// C# % keeps the sign of the dividend, so 540 is added to make the value positive before
		// centring. E.g. a = 10, b = 350: -340 % 360 = -340, +540 = 200, % 360 = 200, -180 = 20.
		return ((a - b) % 360 + 540) % 360 - 180;
	}

	[Fact]
	public void JigsawCircleCutsTheLevelBackgroundIntoTurnedTilesThatClicksTurnUpright()
	{
		JigsawCircleGameManager manager = null;
		List<int> angles = null;
		int afterOneClick = -1;
		float turnAfterOneClick = -1;
		IEnumerable<string> Script()
		{
			manager = Manager<JigsawCircleGameManager>();
			// The starting angles are copied before any click changes them.
			angles = manager.pieceObjectList.Select(piece => piece.angle).ToList();
			JigsawCirclePiece first = manager.pieceObjectList[0];
			foreach (string line in Click(first.transform.position)) yield return line;
			// One click raises the angle by one, mod 4, and the piece's z rotation becomes -90
			// degrees times the angle.
			afterOneClick = first.angle;
			turnAfterOneClick = first.transform.eulerAngles.z;
			foreach (JigsawCirclePiece piece in manager.pieceObjectList) {
				// Each piece is clicked at most four times until its angle is 0. A show comes
				// before every click, so the second-to-last show is taken before the final click.
				for (int n = 0; n < 4 && piece.angle != 0; n++) {
					yield return "show Canvas";
					foreach (string line in Click(piece.transform.position)) yield return line;
				}
			}
			yield return "show Canvas";
		}
		string[] shows = Shows(Live(44, Script()));
		Assert.Equal("jigsawcircle_background3", manager.BackgroundObject.GetComponent<SpriteRenderer>().sprite.name);
		// There are 35 pieces, and each starts at angle 1 to 3, never upright.
		Assert.Equal(35, angles.Count);
		Assert.All(angles, angle => Assert.InRange(angle, 1, 3));
		Assert.Equal((angles[0] + 1) % 4, afterOneClick);
		Assert.Equal(0, Turn(turnAfterOneClick, -90 * afterOneClick), 0.01f);
		Assert.All(manager.pieceObjectList, piece => {
			// Each piece's sprite texture is 120 pixels wide, cut from the level background.
			Assert.Equal(120, piece.sr.sprite.texture.width);
			Assert.Equal(0, Turn(piece.transform.eulerAngles.z, 0), 0.01f);
		});
		Assert.DoesNotContain("PuzzleButtonContinue", shows[shows.Length - 2]);
		Assert.Contains("PuzzleButtonContinue", shows[shows.Length - 1]);
	}

	// ---------------- Untangle

	// A layout of the ten points without crossing ropes, and a place for point 0 where its ropes 3 and 4 cross ropes 6, 11, 12 and 13.
	static readonly Vector3[] Untangled = {
		new Vector3(-400, -100), new Vector3(-400, 200), new Vector3(300, 300), new Vector3(200, -100), new Vector3(200, 100),
		new Vector3(-200, 200), new Vector3(400, -200), new Vector3(100, -100), new Vector3(-400, 0), new Vector3(0, 0) };
	/// <summary>
	/// Point 0 is moved here so that its ropes cross others.
	/// </summary>
	static readonly Vector3 Crossing = new Vector3(0, 250);

	[Fact]
	public void UntangleColoursCrossingRopesRedAndCompletesWhenNoneCrossAndNothingIsHeld()
	{
		UntangleGameManager manager = null;
		Vector3 ropeWhileHeld = Vector3.zero;
		float ropeLength = 0;
		IEnumerable<string> Script()
		{
			manager = Manager<UntangleGameManager>();
			GameObject[] points = manager.ButtonArray;
			// point 0 aside first, then 5, 4 and 6, so that rope 12 (5-4) crosses rope 3 (0-6) from then on;
			// each point is gripped on its side away from the nearest other one, which may overlap it
			Vector3[] goal = Untangled.Select((p, n) => n == 0 ? Crossing : p).ToArray();
			foreach (int i in new[] { 0, 5, 4, 6, 1, 2, 3, 7, 8, 9 }) {
				Vector3 at = points[i].transform.position;
				// The other point nearest to the one being dragged, whose sprite may overlap it.
				Vector3 near = points.Where(p => p != points[i]).Select(p => p.transform.position).OrderBy(p => Vector3.Distance(p, at)).First();
				// The press lands 11 units from the point's centre, on the side away from that
				// neighbour; e.g. at (0, 0) with its nearest point at (10, 0), the press lands at
				// (-11, 0).
				foreach (string line in Drag(at + (at - near).normalized * 11, goal[i])) yield return line;
			}
			// The first show comes with point 0 at the crossing place, so the game is not
			// complete.
			yield return "show Canvas";
			// Point 0 is pressed and held: the second show has 6 red ropes and 9 green ones, 15 in
			// all.
			yield return "down " + Crossing.x + " " + Crossing.y;
			yield return "wait 0.1";
			yield return "show";
			// Still held at its untangled place, point 0 makes all 15 ropes green, but nothing
			// completes while it is held.
			yield return "move " + Untangled[0].x + " " + Untangled[0].y;
			yield return "wait 0.1";
			yield return "show";
			// While point 0 is held, rope 3 is centred between point 0 and point 6, and its sprite
			// width equals their distance.
			ropeWhileHeld = manager.RopeArray[3].transform.position;
			ropeLength = manager.RopeArray[3].sr.size.x;
			// Releasing the point completes the game in the last show.
			yield return "up " + Untangled[0].x + " " + Untangled[0].y;
			yield return "wait 0.1";
			yield return "show";
		}
		string[] shows = Shows(Live(14, Script()));
		Assert.DoesNotContain("PuzzleButtonContinue", shows[0]);
		Assert.Equal(6, Regex.Matches(shows[1], "sprite untangle_rope_red").Count);
		Assert.Equal(9, Regex.Matches(shows[1], "sprite untangle_rope_green").Count);
		// The rope from the crossing place to point 6 is centred at their midpoint and red, with
		// any rotation.
		Assert.Matches(Regex.Escape(At((Crossing + Untangled[6]) / 2)) + @" rot \d+ sprite untangle_rope_red", shows[1]);
		Assert.Matches(Regex.Escape(At((Untangled[5] + Untangled[4]) / 2)) + @" rot \d+ sprite untangle_rope_red", shows[1]);
		Assert.Equal(15, Regex.Matches(shows[2], "sprite untangle_rope_green").Count);
		Assert.DoesNotContain("PuzzleButtonContinue", shows[2]);
		Assert.Equal(0, Vector3.Distance((Untangled[0] + Untangled[6]) / 2, ropeWhileHeld), 0.01f);
		Assert.Equal(Vector3.Distance(Untangled[0], Untangled[6]), ropeLength, 0.01f);
		Assert.Contains("PuzzleButtonContinue", shows[3]);
	}

	[Fact]
	public void SegmentsCrossOnlyWhenBothMeetInsideTheirLengths()
	{
		UntangleGameManager rules = new GameObject().AddComponent<UntangleGameManager>();
		// The diagonals of a 10 by 10 square cross at (5, 5).
		Assert.True(rules.FasterLineSegmentIntersection(new Vector2(0, 0), new Vector2(10, 10), new Vector2(0, 10), new Vector2(10, 0)));
		// The first segment ends at (4, 4), short of where the other diagonal passes.
		Assert.False(rules.FasterLineSegmentIntersection(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 10), new Vector2(10, 0)));
		// Parallel segments never cross.
		Assert.False(rules.FasterLineSegmentIntersection(new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 5), new Vector2(10, 5)));
	}

	// ---------------- Word

	/// <summary>
	/// The first and last cell (column, row) where the word reads straight in one of the eight directions, or null.
	/// </summary>
	static int[] Find(Func<int, int, char> letter, string word)
	{
		// Scans every start cell of the 12 by 12 grid and all eight directions, returning the
		// first match in that order. The standing-still direction is skipped, and the end cell is
		// checked before any letter is read, so no lookup leaves the grid.
		for (int c = 0; c < 12; c++)
			for (int r = 0; r < 12; r++)
				for (int dc = -1; dc <= 1; dc++)
					for (int dr = -1; dr <= 1; dr++) {
						// The end cell lies length - 1 steps away; e.g. a five-letter word from
						// (2, 3) going (1, -1) would end at (6, -1) and is rejected.
						int c1 = c + dc * (word.Length - 1), r1 = r + dr * (word.Length - 1);
						if ((dc != 0 || dr != 0) && c1 >= 0 && c1 < 12 && r1 >= 0 && r1 < 12
							&& Enumerable.Range(0, word.Length).All(i => letter(c + dc * i, r + dr * i) == word[i]))
							return new[] { c, r, c1, r1 };
					}
		return null;
	}

	[Fact]
	public void WordDragsCrossOffListedWordsKeepTheirLettersLitAndAllWordsComplete()
	{
		WordGameManager manager = null;
		IEnumerable<string> Script()
		{
			manager = Manager<WordGameManager>();
			// The grid is indexed [column, row], and row 11 is the top row.
			WordChar[,] map = manager.MapChar;
			// the top row's first five letters, no word: lit only while held
			foreach (string line in Drag(map[0, 11].transform.position, map[4, 11].transform.position).Take(2)) yield return line;
			yield return "show";
			yield return "up " + map[4, 11].transform.position.x + " " + map[4, 11].transform.position.y;
			yield return "show";
			foreach (WordWord word in manager.wordObjectList) {
				// The grid holds capitals, so the word is upper-cased before the search; if no
				// cell is found, cells is null and indexing it throws.
				int[] cells = Find((c, r) => map[c, r].charText, word.wordText.ToUpper());
				foreach (string line in Drag(map[cells[0], cells[1]].transform.position, map[cells[2], cells[3]].transform.position)) yield return line;
				yield return "wait 0.1";
				yield return "show";
			}
			// The last show comes 1.5 s after the last word, and only it may hold Continue.
			yield return "wait 1.5";
			yield return "show Canvas";
		}
		string[] shows = Shows(Live(16, Script()));
		Assert.Equal(5, Regex.Matches(shows[0], "_light alpha").Count);
		Assert.DoesNotMatch("_light alpha", shows[1]);
		// The first listed word is expected to be apple: its crossed-out sprite shows, and only
		// one word is crossed out so far.
		Assert.Contains("sprite word_apple_delete", shows[2]);
		Assert.Single(Regex.Matches(shows[2], "_delete alpha"));
		// The found word's five letters stay lit after release.
		Assert.Equal(5, Regex.Matches(shows[2], "_light alpha").Count);
		Assert.Equal(manager.wordObjectList.Count, Regex.Matches(shows[shows.Length - 2], "_delete alpha").Count);
		Assert.DoesNotContain("PuzzleButtonContinue", shows[shows.Length - 2]);
		Assert.Contains("PuzzleButtonContinue", shows[shows.Length - 1]);
	}

	[Fact]
	public void WordLevelFilesReadAsTwelveRowsOfCapitalsHidingEveryListedWord()
	{
		WordGameManager reader = new GameObject().AddComponent<WordGameManager>();
		// Sprites are loaded first so that ChangeWordSprite has sprites to pick from.
		reader.LoadSprite();
		WordWord shown = new GameObject().AddComponent<WordWord>();
		// The renderer is attached by hand so that ChangeWordSprite has one to set.
		shown.sr = shown.gameObject.AddComponent<SpriteRenderer>();
		for (int level = 1; level <= 3; level++) {
			char[,] grid = new char[12, 12];
			List<string> words = new List<string>();
			// The reader fills the 12 by 12 grid and the word list for each of levels 1 to 3.
			reader.ReadWordLevel(level, ref grid, ref words);
			Assert.All(grid.Cast<char>(), letter => Assert.InRange(letter, 'A', 'Z'));
			Assert.InRange(words.Count, 8, 12);
			foreach (string word in words) {
				// Spaces are dropped, so a listed phrase is searched as one run of letters and
				// gets its sprite name from the lower-case text.
				string text = word.Replace(" ", "").ToLower();
				Assert.NotNull(Find((c, r) => grid[c, r], text.ToUpper()));
				reader.ChangeWordSprite(shown, text, true);
				Assert.Equal("word_" + text + "_delete", shown.sr.sprite.name);
			}
		}
	}

	// ---------------- the end of the game

	[Theory]
	[InlineData(false, "Thank you for playing!")]
	[InlineData(true, "Thanks for playing, please send your suggestion")]
	public void CompletingTheLastLevelShowsThankYouWhoseOkReturnsToTheMainMenu(bool survey, string text)
	{
		// The extra save line is "isSurvey = True" or "isSurvey = False", from bool.ToString.
		string save = SaveAt(60, "cheater", "isSurvey = " + survey + "\n");
		// Shows: the level, the Main scene with its dialog after Continue, and the Canvas after
		// OK.
		string output = GameRun.Play(Start + "show\nkey F2\nwait 0.1\nclick PuzzleButtonContinue\nwait 0.5\nshow\nclick ButtonThankYouOk\nwait 0.5\nshow Canvas\n", save);
		string[] shows = Shows(output);
		Assert.Contains("Background (0, 0) sprite jigsawcircle_background4", shows[0]);
		Assert.Contains("scene: Main", shows[1]);
		Assert.Contains("Text \"" + text, shows[1]);
		Assert.Contains("ButtonThankYouOk", shows[1]);
		Assert.Contains("ButtonMainMenuContinue", shows[2]);
		Assert.DoesNotContain("DialogThankYou", shows[2]);
		string player = PlayerFile(save, "cheater");
		// Completing the last level keeps the level id at 60 and sets progress to 1.
		Assert.Contains("currentLevelID = 60", player);
		Assert.Contains("currentProgress = 1", player);
	}
}
