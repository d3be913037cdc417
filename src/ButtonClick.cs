/*
 * Handles every named button in the game's menus, dialogs and level screens from one MonoBehaviour
 * that picks its action by the GameObject's name. Start hooks OnClick to the Button, loads two
 * mode-button sprites and caches whichever per-game manager components sit on the object named
 * "GameManagerObject". OnClick first drops level-only buttons outside the play state, plays the
 * click sound, and then calls the matching handler. Most handlers write a "...From" string on the
 * UIManager before opening a shared dialog, and the matching Back, Ok or Resume handler reads that
 * string to decide where to return. Level progress (currentLevelID, currentProgress, maxLevelID),
 * coins and owned gifts are changed here and saved through PlayerManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonClick : MonoBehaviour
{
	/// <summary>
	/// Per-scene game managers. Each scene is expected to have one of these on "GameManagerObject",
	/// so after a lookup most of these fields stay null.
	/// </summary>
	private MainLevelManager		mainLevelManager;
	private DifferManager			differManager;
	private Jigsaw1GameManager		jigsaw1Manager;
	private Jigsaw3GameManager		jigsaw3Manager;
	private JigsawCircleGameManager	jigsawCircleManager;
	private GameManager				match3Manager;
	private PairGameManager			pairManager;
	private UntangleGameManager		untangleManager;
	private WordGameManager			wordManager;
	/// <summary>
	/// Sprites used for the mode buttons in place of the UIManager's own sprites when the language
	/// is not English.
	/// </summary>
	private Sprite					modeButtonGrey;
	private Sprite					modeButtonLight;
	
	// Use this for initialization
	void Start ()
	{
		// The listener is added in code rather than in the Inspector, so every button that carries
		// this component is routed through OnClick.
		GetComponent<Button>().onClick.AddListener(OnClick);
		modeButtonGrey = (Sprite)Resources.Load<Sprite>("newplayer_mode_grey");
		modeButtonLight = (Sprite)Resources.Load<Sprite>("newplayer_mode_light");
		// Caches the manager of whichever scene holds this button. Hint, skip and super-hint
		// handlers look the managers up again if the cached reference is null.
		LinkManagerObject();
    }

	public void LinkManagerObject()
	{
		// Every reference is cleared first, so a lookup in a scene without "GameManagerObject"
		// leaves all of them null rather than keeping ones found earlier.
		mainLevelManager = null;
		differManager = null;
		jigsaw1Manager = null;
		jigsaw3Manager = null;
		jigsawCircleManager = null;
		match3Manager = null;
		pairManager = null;
		untangleManager = null;
		wordManager = null;
		
		GameObject go = GameObject.Find("GameManagerObject");
		if (go != null)
		{
			// GetComponent gives null for components the object lacks, so only the managers
			// actually attached here end up non-null.
			mainLevelManager = go.GetComponent<MainLevelManager>();
			differManager = go.GetComponent<DifferManager>();
			jigsaw1Manager = go.GetComponent<Jigsaw1GameManager>();
			jigsaw3Manager = go.GetComponent<Jigsaw3GameManager>();
			jigsawCircleManager = go.GetComponent<JigsawCircleGameManager>();
			match3Manager = go.GetComponent<GameManager>();
			pairManager = go.GetComponent<PairGameManager>();
			untangleManager = go.GetComponent<UntangleGameManager>();
			wordManager = go.GetComponent<WordGameManager>();
		}
	}
	
	/// <summary>
	/// Dispatches on gameObject.name, so renaming a button in a scene silently cuts it off from its
	/// handler. A name that matches no branch still plays the click sound and then does nothing.
	/// </summary>
	public void OnClick()
	{	
		// The four in-level buttons on the level panel are ignored unless the state system is in
		// GameStatePlayLevel, for example while the tutorial, pop menu or gift shop has replaced
		// that state.
		if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType !=
			GAMESTATETYPE.GameStatePlayLevel)
		{
			if ((gameObject.name == "ButtonLevelGiftShop") || (gameObject.name == "ButtonLevelMenu") ||
				(gameObject.name == "ButtonLevelHint") || (gameObject.name == "ButtonLevelSuperHint"))
				return;
		}
		
		// The three hint buttons skip the generic click sound. Every other name, including
		// unmatched ones, plays it before dispatch.
		if ((gameObject.name != "DifferButtonHint") && (gameObject.name != "ButtonLevelSuperHint") &&
			(gameObject.name != "ButtonLevelHint"))
		{
			UnitySingletonPersistent<SoundManager>.Instance.PlayButtonClick();
		}
		
		if(gameObject.name == "ButtonMainMenuChangePlayer")
			ClickButtonChangePlayer();
		else if (gameObject.name == "ButtonChangePlayerOk")
			ClickButtonChangePlayerOk();
		else if (gameObject.name == "ButtonChangePlayerNew")
			ClickButtonChangePlayerNew();
		else if (gameObject.name == "ButtonChangePlayerDelete")
			ClickButtonChangePlayerDelete();
		else if (gameObject.name == "ButtonMainMenuOptions")
			ClickButtonMainMenuOptions();
		else if (gameObject.name == "ButtonOptionsBack")
			ClickButtonOptionsBack();
		else if (gameObject.name == "ButtonCasualMode")
			ClickButtonCasualMode();
		else if (gameObject.name == "ButtonChallengeMode")
			ClickButtonChallengeMode();
		else if (gameObject.name == "ButtonNewPlayerOk")
			ClickButtonNewPlayerOk();
		else if (gameObject.name == "ButtonMainMenuGiftShop")
			ClickButtonMainMenuGiftShop();
		else if (gameObject.name == "ButtonGiftShopBack")
			ClickButtonGiftShopBack();
		else if (gameObject.name == "ButtonMainMenuQuit")
			ClickButtonMainMenuQuit();
		else if (gameObject.name == "ButtonConfirmCancel")
			ClickButtonConfirmCancel();
		else if (gameObject.name == "ButtonConfirmOk")
			ClickButtonConfirmOk();
		else if (gameObject.name == "ButtonMessageOk")
			ClickButtonMessageOk();
		else if (gameObject.name == "ButtonTutorialOk")
			ClickButtonTutorialOk();
		else if (gameObject.name == "ButtonMainMenuContinue")
			ClickButtonMainMenuContinue();
		else if (gameObject.name == "ButtonLevelCompleteOk")
			ClickButtonLevelCompleteOk();
		else if (gameObject.name == "ButtonThankYouOk")
			ClickButtonThankYouOk();
		else if (gameObject.name == "DifferButtonHint")
			ClickDifferButtonHint();
		else if (gameObject.name == "DifferButtonSkip")
			ClickDifferButtonSkip();
		else if (gameObject.name == "DifferButtonContinue")
			ClickDifferButtonContinue();
		else if (gameObject.name == "DifferButtonMenu")
			ClickDifferButtonMenu();
		else if (gameObject.name == "PuzzleButtonSkip")
			ClickPuzzleButtonSkip();
		else if (gameObject.name == "PuzzleButtonContinue")
			ClickPuzzleButtonContinue();
		else if (gameObject.name == "PuzzleButtonMenu")
			ClickPuzzleButtonMenu();
		else if (gameObject.name == "ButtonPopMenuResume")
			ClickPopMenuResume();
		else if (gameObject.name == "ButtonPopMenuOptions")
			ClickPopMenuOptions();
		else if (gameObject.name == "ButtonPopMenuMainmenu")
			ClickPopMenuMainmenu();
		else if (gameObject.name == "ButtonMapMenu")
			ClickButtonMapMenu();
		else if (gameObject.name == "ButtonLevelSuperHint")
			ClickButtonLevelSuperHint();
		else if (gameObject.name == "ButtonLevelHint")
			ClickButtonLevelHint();
		else if (gameObject.name == "ButtonLevelMenu")
			ClickButtonLevelMenu();
		else if (gameObject.name == "ButtonLevelGiftShop")
			ClickButtonLevelGiftShop();
		else if (gameObject.name == "ButtonBuy1")
			ClickButtonBuy(1);
		else if (gameObject.name == "ButtonBuy2")
			ClickButtonBuy(2);
		else if (gameObject.name == "ButtonBuy3")
			ClickButtonBuy(3);
		else if (gameObject.name == "ButtonBuy4")
			ClickButtonBuy(4);
		else if (gameObject.name == "ButtonBuy5")
			ClickButtonBuy(5);
		else if (gameObject.name == "ButtonBuy6")
			ClickButtonBuy(6);
		else if (gameObject.name == "ButtonBuy7")
			ClickButtonBuy(7);
		else if (gameObject.name == "ButtonBuy8")
			ClickButtonBuy(8);
		else if (gameObject.name == "ButtonBuy9")
			ClickButtonBuy(9);
		else if (gameObject.name == "ButtonBuy10")
			ClickButtonBuy(10);
		else if (gameObject.name == "ButtonBuy11")
			ClickButtonBuy(11);
		else if (gameObject.name == "ButtonBuy12")
			ClickButtonBuy(12);
		else if (gameObject.name == "ButtonBuy13")
			ClickButtonBuy(13);
		else if (gameObject.name == "ButtonBuy14")
			ClickButtonBuy(14);
		else if (gameObject.name == "ButtonBuy15")
			ClickButtonBuy(15);
	}
	
    /// <summary>
    /// Switches to the player-selection state. Leaving it with Ok returns to the main menu.
    /// </summary>
    public void ClickButtonChangePlayer()
	{		
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
			GAMESTATETYPE.GameStateChangePlayer);
	}

	public void ClickButtonChangePlayerOk()
	{
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
			GAMESTATETYPE.GameStateMainMenu);
	}

    public void ClickButtonChangePlayerNew()
	{
        // At most 8 players are allowed. With 8 or more in userList a message is shown instead,
        // and messageFrom "ChangePlayer" makes ClickButtonMessageOk go back to the player list.
        if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Count >= 8)
        {
            UnitySingletonPersistent<UIManager>.Instance.messageFrom = "ChangePlayer";
            UnitySingletonPersistent<UIManager>.Instance.messageText =
                UnitySingletonPersistent<LanguageManager>.Instance.GetValue("message_player_number");
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateShowMessage);
            return;
        }

        // Marks the new-player dialog as opened from the player list, so ClickButtonNewPlayerOk
        // returns there after creating the player.
        UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayerFrom = "ChangePlayer";
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
			GAMESTATETYPE.GameStateNewPlayer);
	}

	public void ClickButtonChangePlayerDelete()
	{
        // Deletes whichever player is current by name, then rebuilds the list box so the removed
        // entry disappears.
        UnitySingletonPersistent<PlayerManager>.Instance.DeletePlayer(
            UnitySingletonPersistent<PlayerManager>.Instance.playerName);
        UnitySingletonPersistent<UIManager>.Instance.RefreshPlayerListbox();
    }

	public void ClickButtonMainMenuOptions()
	{
        // Records the origin so that ClickButtonOptionsBack goes back to the main menu state. The
        // pop menu sets "PopMenu" instead.
        UnitySingletonPersistent<UIManager>.Instance.dialogOptionsFrom = "MainMenu";
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
			GAMESTATETYPE.GameStateOptions);
	}
	
	public void ClickButtonOptionsBack()
	{
        // Any other origin value makes Back do nothing.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogOptionsFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.dialogOptionsFrom == "PopMenu")
        {
            // From the in-level pop menu, Back only swaps the dialogs back without changing state.
            // ClickPopMenuOptions hid the pop menu before options opened.
            UnitySingletonPersistent<UIManager>.Instance.dialogOptions.SetActive(false);
            UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Highlights Casual and greys Challenge in the new-player dialog, and stores the choice, which
    /// ClickButtonNewPlayerOk copies into the new player.
    /// </summary>
    public void ClickButtonCasualMode()
	{
        Image imageCasual =
            (Image)UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find(
            "ButtonCasualMode").GetComponent<Image>();
        Image imageChallenge =
            (Image)UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find(
            "ButtonChallengeMode").GetComponent<Image>();

        // These UIManager sprites apply for English. For other languages they are replaced just
        // below by the generic light and grey sprites loaded in Start.
        imageCasual.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteCasualLight;
        imageChallenge.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteChallengeGray;

        if (UnitySingletonPersistent<ConfigManager>.Instance.Language !=
            LANGUAGETYPE.english)
        {
            imageCasual.sprite = (Sprite)modeButtonLight;
            imageChallenge.sprite = (Sprite)modeButtonGrey;
        }

        // Plain string kept on the UIManager until the new player is created.
        UnitySingletonPersistent<UIManager>.Instance.selectedGameMode = "casual";
	}

	/// <summary>
	/// Mirror of ClickButtonCasualMode: greys Casual, highlights Challenge and stores "challenge".
	/// </summary>
	public void ClickButtonChallengeMode()
	{
        Image imageCasual =
            (Image)UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find(
            "ButtonCasualMode").GetComponent<Image>();
        Image imageChallenge =
            (Image)UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find(
            "ButtonChallengeMode").GetComponent<Image>();

        imageCasual.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteCasualGray;
        imageChallenge.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteChallengeLight;

        if (UnitySingletonPersistent<ConfigManager>.Instance.Language !=
            LANGUAGETYPE.english)
        {
            // Non-English languages use the generic sprites, with light and grey swapped relative
            // to the casual case.
            imageCasual.sprite = (Sprite)modeButtonGrey;
            imageChallenge.sprite = (Sprite)modeButtonLight;
        }

        UnitySingletonPersistent<UIManager>.Instance.selectedGameMode = "challenge";
    }

	/// <summary>
	/// Creates a player from the trimmed name in the dialog's InputField, assigns the selected
	/// mode, saves the player, and then returns to whichever screen opened the dialog.
	/// </summary>
	public void ClickButtonNewPlayerOk()
	{
        InputField inputField =
            (InputField)UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find(
            "InputField").GetComponent<InputField>();
        // A blank or whitespace-only name is ignored and the dialog stays open with no message.
        if (inputField.text.Trim() == string.Empty)
            return;
        // A name already in userList shows the exists message. messageFrom "NewPlayer" makes Ok
        // reopen this dialog so the name can be changed.
        if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(inputField.text.Trim()))
        {
            UnitySingletonPersistent<UIManager>.Instance.messageText =
                UnitySingletonPersistent<LanguageManager>.Instance.GetValue("message_player_exist");
            UnitySingletonPersistent<UIManager>.Instance.messageFrom = "NewPlayer";
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateShowMessage);
            return;
        }
        
		// Order matters here: the player is created first, so currentPlayer already refers to the
		// new player when the mode is set and the data is saved.
		UnitySingletonPersistent<PlayerManager>.Instance.CreateNewPlayer(inputField.text.Trim());
        UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.gameMode =
            UnitySingletonPersistent<UIManager>.Instance.selectedGameMode;
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(
            UnitySingletonPersistent<PlayerManager>.Instance.playerName);
        // "ChangePlayer" returns to the player list. "FirstLevel" goes straight into play through
        // the same path as Continue. Any other origin leaves the state unchanged.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayerFrom == "ChangePlayer")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateChangePlayer);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayerFrom == "FirstLevel")
        {
            ClickButtonMainMenuContinue();
        }
    }

	public void ClickButtonMainMenuGiftShop()
	{
        // Marks the shop as opened from the main menu. ClickButtonLevelGiftShop sets "MainLevel"
        // for the in-level entry.
        UnitySingletonPersistent<UIManager>.Instance.dialogGiftShopFrom = "MainMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateGiftShop);
	}

	public void ClickButtonGiftShopBack()
	{
        // Reverses whichever entry path opened the shop. The in-level branch undoes
        // ClickButtonLevelGiftShop: it unpauses, swaps the gift dialog back to the level panel and
        // returns to the play state.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogGiftShopFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.dialogGiftShopFrom == "MainLevel")
        {
            UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
            UnitySingletonPersistent<UIManager>.Instance.dialogGift.SetActive(false);
            UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(true);
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        }
    }
	
	public void ClickButtonMainMenuQuit()
	{
        // The confirm dialog is shared. dialogConfirmFrom tells Cancel and Ok which action is
        // being confirmed, and only "Quit" is handled here.
        UnitySingletonPersistent<UIManager>.Instance.dialogConfirmFrom = "Quit";
		UnitySingletonPersistent<UIManager>.Instance.strConfirmText =
			UnitySingletonPersistent<LanguageManager>.Instance.GetValue("confirm_message_quit");
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateConfirm);
	}
	
	public void ClickButtonConfirmCancel()
	{
        // Cancelling a quit returns to the main menu. Other origins are ignored.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogConfirmFrom == "Quit")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateMainMenu);
        }
    }
	
	public void ClickButtonConfirmOk()
	{
        // Application.Quit takes effect only in a built player, not in the Editor.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogConfirmFrom == "Quit")
        {
            Application.Quit();
        }
    }

	/// <summary>
	/// Routes back to the dialog that raised the message. The checks are separate ifs, but
	/// messageFrom holds one string, so at most one branch runs.
	/// </summary>
	public void ClickButtonMessageOk()
	{
        if (UnitySingletonPersistent<UIManager>.Instance.messageFrom == "NewPlayer")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateNewPlayer);
        }
        if (UnitySingletonPersistent<UIManager>.Instance.messageFrom == "ChangePlayer")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(
                GAMESTATETYPE.GameStateChangePlayer);
        }
        // A message raised with origin "Exit" quits the application once acknowledged.
        if (UnitySingletonPersistent<UIManager>.Instance.messageFrom == "Exit")
        {
            Application.Quit();
        }
    }

	/// <summary>
	/// Ends the tutorial overlay: unpauses the level, hides the dialog and returns to normal play,
	/// which also re-enables the in-level buttons blocked in OnClick.
	/// </summary>
	public void ClickButtonTutorialOk()
	{
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
        UnitySingletonPersistent<UIManager>.Instance.dialogTutorial.SetActive(false);
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
    }

    /// <summary>
    /// currentProgress 1 means the player is between levels and sees the map. Any other value
    /// resumes the current level by loading its scene.
    /// </summary>
    public void ClickButtonMainMenuContinue()
    {

        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress == 1)
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMap);
        }
        else
        {
            // The state is switched to play and the main menu hidden before the level scene is
            // loaded.
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);

            int currentPlayerLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID;
            // Odd IDs are normal levels in "MainLevel". Each even ID from 2 to 60 maps to exactly
            // one puzzle scene below. For example, 20 loads "Jigsaw1" and 50 loads "Pair". An even
            // ID outside that set loads no scene, although the play state is already set.
            if (currentPlayerLevelID % 2 == 1)          // Normal Level
                SceneManager.LoadScene("MainLevel");
            else if (currentPlayerLevelID == 2 || currentPlayerLevelID == 18 || currentPlayerLevelID == 34)     // Differ
                SceneManager.LoadScene("Differ");
            else if (currentPlayerLevelID == 4 || currentPlayerLevelID == 20 || currentPlayerLevelID == 36 ||
                     currentPlayerLevelID == 52 || currentPlayerLevelID == 58)   // Jigsaw1
                SceneManager.LoadScene("Jigsaw1");
            else if (currentPlayerLevelID == 6 || currentPlayerLevelID == 22 || currentPlayerLevelID == 38 ||
                     currentPlayerLevelID == 54)   // Jigsaw3
                SceneManager.LoadScene("Jigsaw3");
            else if (currentPlayerLevelID == 8 || currentPlayerLevelID == 24 || currentPlayerLevelID == 40 ||
                     currentPlayerLevelID == 56)   // Match3
                SceneManager.LoadScene("Match3");
            else if (currentPlayerLevelID == 10 || currentPlayerLevelID == 26 || currentPlayerLevelID == 42 ||
                     currentPlayerLevelID == 50)   // Pair
                SceneManager.LoadScene("Pair");
            else if (currentPlayerLevelID == 12 || currentPlayerLevelID == 28 || currentPlayerLevelID == 44 ||
                     currentPlayerLevelID == 60)   // JigsawCircle
                SceneManager.LoadScene("JigsawCircle");
            else if (currentPlayerLevelID == 14 || currentPlayerLevelID == 30 || currentPlayerLevelID == 46)   // Untangle
                SceneManager.LoadScene("Untangle");
            else if (currentPlayerLevelID == 16 || currentPlayerLevelID == 32 || currentPlayerLevelID == 48)   // Word
                SceneManager.LoadScene("Word");
        }
    }

    /// <summary>
    /// Advances the player by one level after a level is finished. It is also reused by the Differ
    /// and Puzzle Continue buttons.
    /// </summary>
    public void ClickButtonLevelCompleteOk()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelComplete.SetActive(false);
        // The increment happens before the bounds check, so finishing the last level pushes the ID
        // one past GetLevelCount for a moment.
        UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID++;
        UnitySingletonPersistent<SoundManager>.Instance.StopAllAmbience();
        // Past the last level, the ID is clamped back to the level count and progress is set to 1,
        // so a later Continue shows the map. The player is saved and the thank-you screen is shown
        // over the Main scene. The early return skips the maxLevelID update and the save below.
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID >
            UnitySingletonPersistent<ConfigManager>.Instance.GetLevelCount())
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID =
                UnitySingletonPersistent<ConfigManager>.Instance.GetLevelCount();
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 1;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(
                UnitySingletonPersistent<PlayerManager>.Instance.playerName);

            SceneManager.LoadScene("Main");
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateThankYou);
            return;
        }

        // maxLevelID only ever grows. Replaying an earlier level never lowers it.
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.maxLevelID <
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID)
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.maxLevelID =
                UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID;

        int currentLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID;
        // Worked cases: finishing level 3 gives 4, which is even, so progress becomes 0 and
        // "Jigsaw1" loads directly. Finishing level 4 gives 5, which is odd, so progress becomes 1
        // and the map opens in "Main". This progress value is what ClickButtonMainMenuContinue
        // reads.
        if (currentLevelID % 2 == 1)          // Normal Level
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 1;
            SceneManager.LoadScene("Main");
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMap);
        }
        else
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 0;
            // Same level-to-scene table as in ClickButtonMainMenuContinue. Changing one table
            // without the other makes Continue and level completion load different scenes for the
            // same ID.
            if (currentLevelID == 2 || currentLevelID == 18 || currentLevelID == 34)     // Differ
                SceneManager.LoadScene("Differ");
            else if (currentLevelID == 4 || currentLevelID == 20 || currentLevelID == 36 || currentLevelID == 52 ||
                     currentLevelID == 58)  // Jigsaw1
                SceneManager.LoadScene("Jigsaw1");
            else if (currentLevelID == 6 || currentLevelID == 22 || currentLevelID == 38 || currentLevelID == 54)  // Jigsaw3
                SceneManager.LoadScene("Jigsaw3");
            else if (currentLevelID == 8 || currentLevelID == 24 || currentLevelID == 40 || currentLevelID == 56)  // Match3
                SceneManager.LoadScene("Match3");
            else if (currentLevelID == 10 || currentLevelID == 26 || currentLevelID == 42 || currentLevelID == 50)  // Pair
                SceneManager.LoadScene("Pair");
            else if (currentLevelID == 12 || currentLevelID == 28 || currentLevelID == 44 || currentLevelID == 60)  // JigsawCircle
                SceneManager.LoadScene("JigsawCircle");
            else if (currentLevelID == 14 || currentLevelID == 30 || currentLevelID == 46)  // Untangle
                SceneManager.LoadScene("Untangle");
            else if (currentLevelID == 16 || currentLevelID == 32 || currentLevelID == 48)  // Word
                SceneManager.LoadScene("Word");
        }
        // Saves the new level, progress and maxLevelID for both the odd and the even branch.
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(
                UnitySingletonPersistent<PlayerManager>.Instance.playerName);
    }

    public void ClickButtonThankYouOk()
    {
        // Sets progress to 1 so that Continue from the main menu opens the map rather than
        // reloading the final level. The change is not saved here.
        UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 1;
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

    /// <summary>
    /// Forwards the hint to the spot-the-difference manager. The button's transform position is
    /// treated as screen coordinates and converted to a world point through the main camera.
    /// </summary>
    public void ClickDifferButtonHint()
    {
		if (differManager != null)
			differManager.ButtonHintClicked(Camera.main.ScreenToWorldPoint(this.transform.position));
		else
		{
			// A null cached reference triggers a fresh lookup, because Start may have run before
			// this scene's "GameManagerObject" existed.
			LinkManagerObject();
			differManager.ButtonHintClicked(Camera.main.ScreenToWorldPoint(this.transform.position));
		}
    }

    /// <summary>
    /// Same lazy-relink pattern as the hint, for skipping the current difference level.
    /// </summary>
    public void ClickDifferButtonSkip()
    {
		if (differManager != null)
			differManager.ButtonSkipClicked();
		else
		{
			LinkManagerObject();
			differManager.ButtonSkipClicked();
		}
    }

	/// <summary>
	/// Hides the difference panel before running the shared level-advance logic.
	/// </summary>
	public void ClickDifferButtonContinue()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive(false);
        ClickButtonLevelCompleteOk();
    }

    /// <summary>
    /// Pauses the level and replaces its panel with the pop menu. "Differ" tells ClickPopMenuResume
    /// which panel to restore. The state is not changed here.
    /// </summary>
    public void ClickDifferButtonMenu()
    {
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom = "Differ";
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(true);
    }

    /// <summary>
    /// Always relinks first, then gives the skip to the first puzzle manager found, in a fixed
    /// order. A scene normally holds only one of them, so the order matters only if several are
    /// attached.
    /// </summary>
    public void ClickPuzzleButtonSkip()
    {
		LinkManagerObject();
		
		if (jigsaw1Manager != null)
			jigsaw1Manager.ButtonSkipClicked();
		else if (jigsaw3Manager != null)
			jigsaw3Manager.ButtonSkipClicked();
		else if (jigsawCircleManager != null)
			jigsawCircleManager.ButtonSkipClicked();
		else if (match3Manager != null)
			match3Manager.ButtonSkipClicked();
		else if (pairManager != null)
			pairManager.ButtonSkipClicked();
		else if (untangleManager != null)
			untangleManager.ButtonSkipClicked();
		else if (wordManager != null)
			wordManager.ButtonSkipClicked();
    }

    /// <summary>
    /// Both level panels are hidden, whichever was open, before advancing through
    /// ClickButtonLevelCompleteOk.
    /// </summary>
    public void ClickPuzzleButtonContinue()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(false);
        ClickButtonLevelCompleteOk();
    }

    /// <summary>
    /// Puzzle counterpart of ClickDifferButtonMenu. It records "Puzzle" so that Resume brings back
    /// dialogPuzzleLevelPanel.
    /// </summary>
    public void ClickPuzzleButtonMenu()
    {
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom = "Puzzle";
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(true);
    }

    /// <summary>
    /// Undoes the three Menu handlers: it unpauses, closes the pop menu, reopens the panel named by
    /// dialogPopMenuFrom and returns to the play state. An unknown origin reopens no panel but
    /// still changes the state.
    /// </summary>
    public void ClickPopMenuResume()
    {
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(false);
        if (UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom == "Differ")
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive(true);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom == "MainLevel")
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(true);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom == "Puzzle")
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(true);
        }

        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
    }

    /// <summary>
    /// Hides the pop menu and tags the options dialog with "PopMenu", so that Back re-shows the pop
    /// menu instead of going to the main menu.
    /// </summary>
    public void ClickPopMenuOptions()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogOptionsFrom = "PopMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateOptions);
    }

    /// <summary>
    /// Abandons the level. Ambience is stopped and the pause flag cleared first, so neither carries
    /// over into the Main scene. The player's progress is not saved here.
    /// </summary>
    public void ClickPopMenuMainmenu()
    {
        UnitySingletonPersistent<SoundManager>.Instance.StopAllAmbience();
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(false);

        SceneManager.LoadScene("Main");
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        
    }

    /// <summary>
    /// From the map, returns to the main menu state without loading a scene.
    /// </summary>
    public void ClickButtonMapMenu()
    {
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

    /// <summary>
    /// Super hint for normal levels, with the same lazy relink to MainLevelManager as the hint
    /// handlers.
    /// </summary>
    public void ClickButtonLevelSuperHint()
    {
		if (mainLevelManager != null)
			mainLevelManager.ButtonSuperHintClicked();
		else
		{
			LinkManagerObject();
			mainLevelManager.ButtonSuperHintClicked();
		}
    }

    /// <summary>
    /// Normal-level hint. The button position is converted to world space the same way as in
    /// ClickDifferButtonHint.
    /// </summary>
    public void ClickButtonLevelHint()
    {
		if (mainLevelManager != null)
			mainLevelManager.ButtonHintClicked(Camera.main.ScreenToWorldPoint(this.transform.position));
		else
		{
			LinkManagerObject();
			mainLevelManager.ButtonHintClicked(Camera.main.ScreenToWorldPoint(this.transform.position));
		}
    }

    /// <summary>
    /// Opens the pop menu over a normal level. The "MainLevel" origin makes Resume restore
    /// dialogMainLevelPanel.
    /// </summary>
    public void ClickButtonLevelMenu()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenuFrom = "MainLevel";
        UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(true);
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
    }

    /// <summary>
    /// Opens the gift shop from inside a level: the level is paused and its panel hidden.
    /// ClickButtonGiftShopBack reverses each step when the origin is "MainLevel".
    /// </summary>
    public void ClickButtonLevelGiftShop()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogGiftShopFrom = "MainLevel";
        UnitySingletonPersistent<UIManager>.Instance.dialogMainLevelPanel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogGift.SetActive(true);
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = true;
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateGiftShop);
    }

    /// <summary>
    /// Buys gift buttonID (1 to 15). The price from priceDict is deducted, the matching character
    /// of currentGifts is set to '1', the player is saved, and the shop view is refreshed.
    /// </summary>
    public void ClickButtonBuy(int buttonID)
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayItemFound();
        // The coin total is not checked here. A purchase depends on the buy button being active,
        // which the loop below turns on only when the player can afford the gift.
        UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins -=
            (int)UnitySingletonPersistent<ConfigManager>.Instance.priceDict[(int)buttonID];
        // currentGifts is one character per gift, '1' for owned and '0' for not owned. Gift N is
        // at index N-1, and the loop below reads indices 0 to 14.
        char[] chArray = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts.ToCharArray();
        chArray[buttonID - 1] = '1';
        UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts = new string(chArray);
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData(
            UnitySingletonPersistent<PlayerManager>.Instance.playerName);
        Text textCoins = (Text)UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find("TextCoins").GetComponent<Text>();
        // Child objects are found by the names "GiftN" and "ButtonBuyN", so the dialog's children
        // must follow that naming for every ID.
        GameObject objGift = (GameObject)UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find("Gift" + buttonID.ToString()).gameObject;
        GameObject objButton = (GameObject)UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find("ButtonBuy" + buttonID.ToString()).gameObject;
        objGift.SetActive(true);
        objButton.SetActive(false);
        textCoins.text = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins.ToString();
        textCoins.gameObject.SetActive(true);
        // Rechecks every unowned gift against the new total. Example: with 100 coins, buying gift
        // 3 at 40 leaves 60, and any unowned gift priced above 60 has its button hidden. Owned
        // gifts are skipped, which keeps the just-bought button hidden.
        for (int i = 1; i < 16; i++)
        {
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts[i - 1] == '0')
            {
                GameObject objButtonBuy =
                    (GameObject)UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find("ButtonBuy" + i.ToString()).gameObject;
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins >=
                    UnitySingletonPersistent<ConfigManager>.Instance.priceDict[i])
                    objButtonBuy.SetActive(true);
                else
                    objButtonBuy.SetActive(false);
            }
        }
    }
}
