/*
 * Runs one hidden-object level scene. Start empties the object pool, resolves the UI text fields
 * and builds the level for the player's current level ID. Then every unpaused frame, Update drives
 * the tutorial, input, button refills, the completion check and the counters. Six item buttons
 * show entries from the hiddenObjectList held by LevelManager; tapping a scene HiddenItem marks
 * its entry found, pays coins and saves the player. When every entry is Founded, completion waits
 * three seconds, then writes progress to levelHistory and fills the summary dialog. A level ID
 * maps to a scene piece as (levelID + 1) / 2, so levels 1 and 2 share piece 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainLevelManager : MonoBehaviour
{
	/// <summary>
	/// The six on-screen item buttons, rebuilt by ResetButtonItems; BringNewButtonItem and
	/// IsHiddenObject walk them in this order.
	/// </summary>
	public List<ButtonItem> buttonItemList = new List<ButtonItem>();
	/// <summary>
	/// Set once CheckSuccess passes, so Update stops its work and the completion coroutine is
	/// started only once per level.
	/// </summary>
	public bool bCleared;
	public LevelState levelState;
	public GameObject levelsObject;
	public Text textCoins;
	public Text textTopBox;
	/// <summary>
	/// Items lit by the last super hint; finding any item or cat ends their highlight, and the next
	/// super hint clears the list first.
	/// </summary>
	public List<HiddenItem> superHintHiddenItemList = new List<HiddenItem>();

	/// <summary>
	/// Stays true until the second tutorial message has shown, so ProcessTutorial keeps being
	/// polled from Update until then.
	/// </summary>
	private bool bWaitTutorial = true;
	/// <summary>
	/// Recounted from zero by each CheckSuccess call; UpdateUI reads it later in the same frame.
	/// </summary>
	private int foundedCount = 0;
	/// <summary>
	/// Per-level tallies shown in the completion summary; totalCoins gets the same amounts as they
	/// are earned, and CreateLevel zeroes them.
	/// </summary>
	private int itemCoins = 0;
	private int catCoins = 0;
	private int eagleEyeBonus = 0;
	/// <summary>
	/// Set by either hint button; once set, the eagle-eye bonus is lost at completion.
	/// </summary>
	private bool bUsedHint = false;
	private bool bShowTutorial1 = false;
	private bool bShowTutorial2 = false;
	/// <summary>
	/// Reference time for the tutorial delays; it is reset whenever a tutorial message opens, so
	/// the next delay counts from that moment.
	/// </summary>
	private float fStartTime = 0f;
	// effect
	public GameObject prefabMyFlyParticle = null;

	// Use this for initialization
	void Start()
	{
		UnitySingletonPersistent<ObjectManager>.Instance.Clear();

		if (textCoins == null)
		{
			textCoins = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("TextCoins").GetComponent<Text>();
		}

		if (textTopBox == null)
		{
			textTopBox = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("TopBox/TopBoxText").GetComponent<Text>();
		}

		// The tutorial timer starts only on level 1; on other levels ProcessTutorial returns at
		// once.
		if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 1)
		{
			this.bWaitTutorial = true;
			this.bShowTutorial1 = false;
			this.bShowTutorial2 = false;
			fStartTime = Time.time;
		}

		// The prefab must be loaded before CreateLevel, since found-item particles are taken from
		// the pool using it.
		LoadPrefab();
		CreateLevel();
	}

	// Update is called once per frame
	void Update()
	{
		if (UnitySingletonPersistent<LevelManager>.Instance.bPaused)
		{
			return;
		}

		if (this.bCleared)
		{
			return;
		}

		// Tutorials are polled only while the game state is PlayLevel, so nothing fires again
		// while the tutorial state is showing.
		if (bWaitTutorial && UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
		{
			ProcessTutorial();
		}

		UserInput();

		BringNewButtonItem();

		// CheckSuccess also refreshes foundedCount, which UpdateUI below displays, so these two
		// calls must keep this order.
		if (CheckSuccess())
		{
			bCleared = true;
			StartCoroutine(StartComplete(3f));
		}

		UpdateUI();
	}

	public void ProcessTutorial()
	{
		if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID != 1)
		{
			return;
		}

		// The first message comes two seconds into level 1: it pauses play, joins two localized
		// strings with a blank line, and switches to the tutorial state.
		if (Time.time - fStartTime > 2f && !this.bShowTutorial1)
		{
			UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
			this.bShowTutorial1 = true;
			fStartTime = Time.time;
			UnitySingletonPersistent<UIManager>.Instance.tutorialText = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("tutorial_message1") + "\r\n\r\n";
			UnitySingletonPersistent<UIManager>.Instance.tutorialText += UnitySingletonPersistent<LanguageManager>.Instance.GetValue("tutorial_message2");
			UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateTutorial);
		}

		// The second message needs five seconds since the first, coins at least the priceDict
		// price at key 1, and currentGifts equal to the fixed string. Showing it ends the tutorial
		// polling. Example: if the first message opened at time 10, the second can open from time
		// 15 once the other conditions hold.
		if (Time.time - fStartTime > 5f && UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins >= UnitySingletonPersistent<ConfigManager>.Instance.priceDict[1] && UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts == "000000000000000" && !this.bShowTutorial2)
		{
			UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
			this.bShowTutorial2 = true;
			fStartTime = Time.time;
			this.bWaitTutorial = false;

			UnitySingletonPersistent<UIManager>.Instance.tutorialText = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("tutorial_message3");
			UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateTutorial);
		}
	}

	private IEnumerator StartComplete(float _delaySeconds)
	{
		// Update has already set bCleared before starting this, so LevelComplete runs once after
		// the delay.
		yield return new WaitForSeconds(_delaySeconds);

		LevelComplete();
	}

	public void LevelComplete()
	{
		UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();

		// The bonus is paid only when no hint was pressed this level; otherwise eagleEyeBonus
		// stays 0 and the summary shows 0.
		if (!bUsedHint)
		{
			this.eagleEyeBonus = UnitySingletonPersistent<ConfigManager>.Instance.eagleEyeBonus;
			UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins += UnitySingletonPersistent<ConfigManager>.Instance.eagleEyeBonus;
		}

		// levelHistory holds one character per piece, at index pieceID - 1. Level 3 gives piece 2
		// and index 1, so a '1' there becomes '2'. Characters '0' to '2' step up by one; any other
		// character becomes '4'.
		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		int pieceLevelHistory = currentPieceID - 1;
		char[] charArray = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.levelHistory.ToCharArray();
		if (charArray[pieceLevelHistory] == '0')
		{
			charArray[pieceLevelHistory] = '1';
		}
		else if (charArray[pieceLevelHistory] == '1')
		{
			charArray[pieceLevelHistory] = '2';
		}
		else if (charArray[pieceLevelHistory] == '2')
		{
			charArray[pieceLevelHistory] = '3';
		}
		else
		{
			charArray[pieceLevelHistory] = '4';
		}
		// change back
		UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.levelHistory = new string(charArray);

		// The bonus and the history are saved together before the dialog opens.
		UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(UnitySingletonPersistent<PlayerManager>.Instance.playerName);

		levelState = LevelState.LevelComplete;
		ShowLevelComplete();

		Text textLevelComplete = UnitySingletonPersistent<UIManager>.Instance.dialogLevelComplete.transform.Find("Text").GetComponent<Text>();
		textLevelComplete.text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("score_level_earn") + ": " + itemCoins.ToString() + "\r\n";
		textLevelComplete.text += UnitySingletonPersistent<LanguageManager>.Instance.GetValue("score_cat_bonus") + ": " + catCoins.ToString() + "\r\n";
		textLevelComplete.text += UnitySingletonPersistent<LanguageManager>.Instance.GetValue("score_hint_nouse") + ": " + this.eagleEyeBonus.ToString() + "\r\n\r\n";
		// The total adds only this level's three tallies, not the coins the player held before.
		textLevelComplete.text += UnitySingletonPersistent<LanguageManager>.Instance.GetValue("score_total") + ": " + (itemCoins + catCoins + this.eagleEyeBonus).ToString();
	}

	public void BringNewButtonItem()
	{
		// Only the first button waiting for a new item is served per frame. The loop breaks
		// whether or not an unused entry was found, so other waiting buttons are served in later
		// frames.
		for (int i = 0; i < buttonItemList.Count; i++)
		{
			ButtonItem buttonItem = buttonItemList[i];
			if (buttonItem.bWaitForNewItem)
			{
				bool bGotNew = NewButtonItemFromList(ref buttonItem, ref UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList);
				if (bGotNew)
				{
					buttonItem.StartNewItem();
				}
				break;
			}
		}
	}

	public bool CheckSuccess()
	{
		foundedCount = 0;
		foreach (HiddenObject hiddenObject in UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList)
		{
			if (hiddenObject.HOState == HiddenObjectState.Founded)
			{
				foundedCount++;
			}
		}

		// With an empty hiddenObjectList both counts are 0, so this returns true.
		if (foundedCount == UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList.Count)
		{
			return true;
		}

		return false;
	}

	public void UpdateUI()
	{
		// Resolved again here in case the cached Text was never set or has been destroyed.
		if (textCoins == null)
		{
			textCoins = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("TextCoins").GetComponent<Text>();
		}
		textCoins.text = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins.ToString();

		if (textTopBox == null)
		{
			textTopBox = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("TopBox/TopBoxText").GetComponent<Text>();
		}

		// English gets a fixed "ITEMS" prefix; other languages show only the counter, e.g. "3/10".
		string sTopBox = "ITEMS   ";
		if (UnitySingletonPersistent<ConfigManager>.Instance.Language != LANGUAGETYPE.english)
		{
			sTopBox = string.Empty;
		}
		sTopBox += foundedCount.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList.Count.ToString();
		textTopBox.text = sTopBox;
	}

	public void LoadPrefab()
	{
		// Resources.Load returns null when nothing is at this path, and the as cast also yields
		// null for an asset that is not a GameObject.
		this.prefabMyFlyParticle = Resources.Load("PrefabMyFlyParticle") as GameObject;
	}

	public void CreateParticleSystem(Vector3 startPosition, string particleSystemType)
	{
		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		// A pooled effect is taken for any type string, but only "hint" and "itemfound" position
		// it and start it.
		ExtendGameObject xObject = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(this.prefabMyFlyParticle, OBJECTTYPE.MYFLYPARTICLE);

		if (particleSystemType == "hint")
		{
			Vector3 endPosition = Vector3.zero;
			// choose one to hint
			foreach (ButtonItem buttonItem in buttonItemList)
			{
				// The hint targets the first button still showing an open entry; buttons that are
				// found, new or waiting are skipped.
				if (buttonItem.bFounded || buttonItem.bNewItem || buttonItem.bWaitForNewItem)
				{
					continue;
				}

				// get first ID
				string[] arIDs = this.ParseIDs(buttonItem.IDs);
				// Worked path: IDs "[3][7]" give "[3]" first; dropping "]" and replacing "[" on
				// piece 2 yields "Level2/Level2_id3", a child path under levelsObject.
				string xID = arIDs[0];
				string xID2 = xID.Replace("]", string.Empty).Replace("[", "Level" + currentPieceID.ToString() + "/Level" + currentPieceID.ToString() + "_id");
				HiddenItem xItem = levelsObject.transform.Find(xID2).GetComponent<HiddenItem>();
				endPosition = xItem.transform.position;

				xObject.transform.position = startPosition;
				((MyFlyParticle)xObject.mainBehaviour).StartHintSystem(endPosition);
				break;
			}
		}
		else if (particleSystemType == "itemfound")
		{
			xObject.transform.position = startPosition;
			Vector3 endPosition = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("TextCoins").position;
			// The coin counter's UI position goes through ScreenToWorldPoint to give the flying
			// particle a world-space target.
			endPosition = Camera.main.ScreenToWorldPoint(endPosition);
			((MyFlyParticle)xObject.mainBehaviour).StartItemFoundSystem(endPosition);
		}
	}

	public void CreateLevel()
	{
		// Order matters: the level objects are shown first, then the level data and the hidden
		// object list are built, and only then can ResetButtonItems draw entries from that list.
		UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
		LevelActive(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID);
		UnitySingletonPersistent<LevelManager>.Instance.LoadLevelData(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID);
		UnitySingletonPersistent<LevelManager>.Instance.CreateHiddenObjectList(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID);

		foundedCount = 0;
		itemCoins = 0;
		catCoins = 0;
		eagleEyeBonus = 0;
		bUsedHint = false;
		// Both hint buttons start ready: recharge flags cleared and fill shown full.
		UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge = false;
		UnitySingletonPersistent<LevelManager>.Instance.bSuperHintRecharge = false;
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelHint").GetComponent<Image>().fillAmount = 1f;
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelHint").GetComponent<ButtonRecharge>().EndRecharge();
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelSuperHint").GetComponent<Image>().fillAmount = 1f;
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelSuperHint").GetComponent<ButtonRecharge>().EndRecharge();
		ResetButtonItems();
		// Runs after the piece is active, since it looks up cat objects under that piece.
		ResetCats();

		levelState = LevelState.InLevel;
		UnitySingletonPersistent<SoundManager>.Instance.MusicFadeOut();
		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		UnitySingletonPersistent<SoundManager>.Instance.StopAllAmbience();
		UnitySingletonPersistent<SoundManager>.Instance.PlayAmbience(currentPieceID);
	}

	public void LevelActive(int levelid)
	{
		Camera.main.aspect = 1.7777778f;
		int currentPieceID = (levelid + 1) / 2;
		// Looks up Level1 to Level30 and skips names that are missing. Only the piece for this
		// level is shown and loaded; the rest are hidden and their sprites dropped. Example: level
		// 5 gives piece 3, so only Level3 stays active.
		for (int i = 1; i < 31; i++)
		{
			Transform xTransform = levelsObject.transform.Find("Level" + i.ToString());
			if (xTransform != null)
			{
				if (i == currentPieceID)
				{
					xTransform.gameObject.SetActive(true);
					LoadLevel(xTransform, i);
				}
				else
				{
					xTransform.gameObject.SetActive(false);
					UnloadLevel(xTransform, i);
				}
			}
		}

		UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);
		UnitySingletonPersistent<UIManager>.Instance.dialogMap.SetActive(false);
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(true);
	}

	public void LoadLevel(Transform trans, int levelNumber)
	{
		trans.gameObject.SetActive(true);
		// Sprites come from the Resources folder "Level<n>": the background is "level<n>back", a
		// child named back2 in any letter case gets "level<n>back2", and every other direct child
		// gets "_<childName>_color".
		trans.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Level" + levelNumber.ToString() + "/level" + levelNumber.ToString() + "back");
		foreach (Transform xChildTransform in trans)
		{
			xChildTransform.gameObject.SetActive(true);
			if (xChildTransform.name.ToLower() == "back2")
			{
				xChildTransform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Level" + levelNumber.ToString() + "/level" + levelNumber.ToString() + "back2");
			}
			else
			{
				xChildTransform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Level" + levelNumber.ToString() + "/_" + xChildTransform.name + "_color");
			}
		}
	}

	public void UnloadLevel(Transform trans, int levelNumber)
	{
		trans.gameObject.SetActive(false);
		trans.GetComponent<SpriteRenderer>().sprite = null;
		// Only direct children are cleared, matching what LoadLevel fills.
		foreach (Transform xChildTransform in trans)
		{
			xChildTransform.gameObject.SetActive(false);
			xChildTransform.GetComponent<SpriteRenderer>().sprite = null;
		}
	}

	public void ResetButtonItems()
	{
		this.buttonItemList.Clear();
		// ButtonItem1 to ButtonItem6 are reset, then each claims the next unused entry in list
		// order. If no free entry is left, a button keeps empty IDs, and its label text is left as
		// it was.
		for (int i = 1; i <= 6; i++)
		{
			ButtonItem buttonItem = UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonItem" + i.ToString()).GetComponent<ButtonItem>();
			buttonItem.IDs = string.Empty;
			buttonItem.textObj = buttonItem.transform.Find("Text").GetComponent<Text>();
			buttonItem.transform.localScale = new Vector3(1f, 1f, 1f);
			buttonItem.bFounded = false;
			buttonItem.bNewItem = false;
			buttonItem.bWaitForNewItem = false;
			buttonItem.gameObject.SetActive(true);
			NewButtonItemFromList(ref buttonItem, ref UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList);
			buttonItemList.Add(buttonItem);
		}
	}

	public bool NewButtonItemFromList(ref ButtonItem buttonitem, ref List<HiddenObject> hiddenObjectList)
	{
		for (int i = 0; i < hiddenObjectList.Count; i++)
		{
			HiddenObject hiddenObject = hiddenObjectList[i];

			// Entries are taken in list order. Claiming one moves it from NotInList to InList, so two
			// buttons never show the same entry.
			if (hiddenObject.HOState == HiddenObjectState.NotInList)
			{
				hiddenObject.HOState = HiddenObjectState.InList;
				buttonitem.IDs = hiddenObject.IDs;
				buttonitem.textObj.text = hiddenObject.Text;
				// Counts closing brackets to get how many objects the entry holds: "[3][7]" has
				// length 6, or 4 without "]", so the label becomes "Text (2)". An entry with one
				// ID shows plain text.
				int foundedItemCount = hiddenObject.IDs.Length - hiddenObject.IDs.Replace("]", string.Empty).Length;
				if (foundedItemCount > 1)
				{
					buttonitem.textObj.text = hiddenObject.Text + " (" + foundedItemCount.ToString() + ")";
				}
				return true;
			}
		}

		// False when no NotInList entry remains; the button is then left unchanged.
		return false;
	}

	public void UserInput()
	{
		// Debug keys work only in debug mode or for a player flagged by IsCheatUser: F2 runs
		// LevelComplete at once, while F3 and F4 end the recharge of the hint and the super hint.
		if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode || UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser())
		{
			if (Input.GetKeyUp(KeyCode.F2))
			{
				LevelComplete();
			}
			else if (Input.GetKeyUp(KeyCode.F3))
			{
				UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelHint").GetComponent<ButtonRecharge>().EndRecharge();
			}
			else if (Input.GetKeyUp(KeyCode.F4))
			{
				UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelSuperHint").GetComponent<ButtonRecharge>().EndRecharge();
			}
		}

		MouseUp();
	}

	public void MouseUp()
	{
		// Acts in the frame the left button goes down.
		if (Input.GetMouseButtonDown(0))
		{
			//get mouse position
			Vector3 mousePosition = Input.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay(mousePosition);
			// A 2D ray from the click point's x and y, one unit long and pointing down, picks the
			// collider under the pointer.
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), Vector2.down, 1f);
			if (hit.collider)
			{
				// A collider without a HiddenItem returns null here, and is no hidden object.
				HiddenItem xScript = hit.collider.GetComponent<HiddenItem>();
				if (xScript != null)
				{
					IsHiddenObject(xScript);
				}
			}
		}
	}

	public void IsHiddenObject(HiddenItem item)
	{
		// Taps on an already-found item are ignored, which also keeps a cat from paying twice.
		if (item.bFounded)
		{
			return;
		}

		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		// Turns the object name into a bracketed ID: "Level2_id7" on piece 2 gives "[7]". The
		// brackets keep "[7]" from matching inside "[17]".
		string xID = "[" + item.gameObject.name.Replace("Level" + currentPieceID.ToString() + "_id", string.Empty) + "]";
		// IDs 36 to 38 go to CatFound; the list search below still runs for them.
		if (xID == "[36]" || xID == "[37]" || xID == "[38]")
		{
			// founded the cat
			CatFound(item, xID);
		}

		for (int i = 0; i < UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList.Count; i++)
		{
			HiddenObject hiddenObject = UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList[i];

			// Only an entry now shown on a button can match; NotInList and Founded entries are
			// ignored, and only the first match is handled.
			if (hiddenObject.HOState == HiddenObjectState.InList && hiddenObject.IDs.Contains(xID))
			{
				// play sound
				UnitySingletonPersistent<SoundManager>.Instance.PlayItemFound();
				item.StartFounded();
				CreateParticleSystem(item.transform.position, "itemfound");

				foreach (ButtonItem buttonItem in buttonItemList)
				{
					// If a button's IDs equal this ID exactly, it was the last one left, so the
					// button and the entry are marked found. Otherwise the ID is cut from the
					// button's IDs and the count in its label drops: "[3][7]" minus "[7]" leaves
					// "[3]", shown as plain text.
					if (buttonItem.IDs == xID)
					{
						// founded
						buttonItem.StartFounded();
						hiddenObject.HOState = HiddenObjectState.Founded;
					}
					else if (buttonItem.IDs.Contains(xID))
					{
						// contains xID
						buttonItem.IDs = buttonItem.IDs.Replace(xID, string.Empty);
						int foundedItemCount = buttonItem.IDs.Length - buttonItem.IDs.Replace("]", string.Empty).Length;
						buttonItem.textObj.text = hiddenObject.Text;
						if (foundedItemCount > 1)
						{
							buttonItem.textObj.text = hiddenObject.Text + " (" + foundedItemCount.ToString() + ")";
						}
					}
				}

				foreach (HiddenItem xItem in superHintHiddenItemList)
				{
					xItem.EndSuperHint();
				}

				// Coins go into both the level tally and the player's total, and the player is
				// saved after every find.
				itemCoins += UnitySingletonPersistent<ConfigManager>.Instance.itemFoundBonus;
				UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins += UnitySingletonPersistent<ConfigManager>.Instance.itemFoundBonus;
				UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(UnitySingletonPersistent<PlayerManager>.Instance.playerName);
				break;
			}
		}
	}

	public void CatFound(HiddenItem item, string id)
	{
		// play sound
		UnitySingletonPersistent<SoundManager>.Instance.PlayCatFound();
		item.StartFounded();
		CreateParticleSystem(item.transform.position, "itemfound");

		// ID "[37]" gives cat 2; on piece 2 the save index is (2 - 1) * 3 + 2 - 1 = 4, so
		// currentCats holds three characters per piece.
		int catIndex = Convert.ToInt32(id.Replace("[", string.Empty).Replace("]", string.Empty)) - 35;

		// show the found cat
		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		int currentCatIndex = (currentPieceID - 1) * 3 + catIndex - 1;
		// Shows the panel icon named Cat<n> for this cat number.
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("Cat" + catIndex.ToString()).gameObject.SetActive(true);

		catCoins += UnitySingletonPersistent<ConfigManager>.Instance.catFoundBonus;
		UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins += UnitySingletonPersistent<ConfigManager>.Instance.catFoundBonus;

		char[] charArray = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentCats.ToCharArray();
		charArray[currentCatIndex] = '1';
		UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentCats = new string(charArray);
		UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(UnitySingletonPersistent<PlayerManager>.Instance.playerName);

		foreach (HiddenItem xItem in superHintHiddenItemList)
		{
			xItem.EndSuperHint();
		}
	}

	public void ShowLevelComplete()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(false);
		UnitySingletonPersistent<UIManager>.Instance.dialogLevelComplete.SetActive(true);
	}

	public void ButtonSuperHintClicked()
	{
		// Ignored while the super hint is recharging.
		if (UnitySingletonPersistent<LevelManager>.Instance.bSuperHintRecharge) {
			return;
		}
		superHintHiddenItemList.Clear();
		// change recharge to start
		UnitySingletonPersistent<LevelManager>.Instance.bSuperHintRecharge = true;
		this.bUsedHint = true;
		// hint to find the item
		int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
		// Highlights every remaining ID of every entry shown on a button, not just one, and skips
		// the blank parts from ParseIDs. Paths are built as in CreateParticleSystem.
		foreach (HiddenObject hiddenObject in UnitySingletonPersistent<LevelManager>.Instance.hiddenObjectList)
		{
			if (hiddenObject.HOState == HiddenObjectState.InList)
			{
				string[] arIDs = this.ParseIDs(hiddenObject.IDs);
				foreach (string xID in arIDs)
				{
					if (xID.Trim() != string.Empty)
					{
						string xID2 = xID.Replace("]", string.Empty).Replace("[", "Level" + currentPieceID.ToString() + "/Level" + currentPieceID.ToString() + "_id");
						HiddenItem xItem = levelsObject.transform.Find(xID2).GetComponent<HiddenItem>();
						xItem.StartSuperHint();
						this.superHintHiddenItemList.Add(xItem);
					}
				}
			}
		}
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelSuperHint").GetComponent<ButtonRecharge>().StartRecharge();
	}

	public string[] ParseIDs(string ids)
	{
		// Splitting "[3][7]" on ']' gives "[3", "[7" and "". Only the non-blank parts get "]"
		// back, so the result is "[3]", "[7]", "" with the trailing blank kept, and callers must
		// skip blanks.
		string[] arStr = ids.Split(']');
		for (int i = 0; i < arStr.Length; i++)
		{
			if (arStr[i].Trim() != string.Empty)
			{
				arStr[i] += "]";
			}
		}
		return arStr;
	}

	public void ButtonHintClicked(Vector3 buttonHintPosition)
	{
		if (UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge) {
			return;
		}
		// change recharge to start
		UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge = true;
		// The press counts as hint use even when no button qualifies for the particle.
		this.bUsedHint = true;
		CreateParticleSystem(buttonHintPosition, "hint");
		UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("ButtonLevelHint").GetComponent<ButtonRecharge>().StartRecharge();
	}

	public void ResetCats()
	{
		// found cat or not
		for (int i = 1; i < 4; i++)
		{
			int catID = 35 + i;
			int currentPieceID = (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID + 1) / 2;
			// For each of the piece's three cats, the save index is (pieceID - 1) * 3 + i - 1. A
			// '0' shows the cat in the scene and hides its panel icon; any other character hides
			// the scene cat and shows the icon, so a found cat stays found when the level is
			// replayed.
			int currentCatIndex = (currentPieceID - 1) * 3 + i - 1;
			string xID = "Level" + currentPieceID.ToString() + "/Level" + currentPieceID.ToString() + "_id" + catID.ToString();

			if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentCats[currentCatIndex] == '0')
			{
				levelsObject.transform.Find(xID).gameObject.SetActive(true);
				UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("Cat" + i.ToString()).gameObject.SetActive(false);
			}
			else
			{
				levelsObject.transform.Find(xID).gameObject.SetActive(false);
				UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.transform.Find("Cat" + i.ToString()).gameObject.SetActive(true);
			}
		}
	}
}
