/*
 * Runs the main menu as one state of the game's state machine. On entry it either sends weak
 * Direct3D hardware to a message state, or it starts the music, shows the menu and its five
 * buttons, greets the player and arms a delay timer. While no player name is set, Update advances
 * that timer, and when it runs out the new-player state is entered once. OnExit hides the five
 * buttons but leaves the menu panel itself active.
 */
using UnityEngine;

public class GameStateMainMenu : FSMGameState
{
	public TimedTask2 newPlayerDelayTimer = new TimedTask2(true, 1.0f);
	
	public GameStateMainMenu()
	{
		stateType = GAMESTATETYPE.GameStateMainMenu;
	}
	
	public override void OnEnter()
	{
		// Direct3D devices reporting a shader level under 20 get a message screen instead of the
		// menu.
		if(SystemInfo.graphicsDeviceType.ToString().StartsWith("Direct3D") && SystemInfo.graphicsShaderLevel < 20)
		{
			// The message state reads these UIManager fields, so they are filled before
			// ChangeState. The return skips all the menu setup below, so no music, buttons or
			// timer start.
			UnitySingletonPersistent<UIManager>.Instance.messageFrom = "Exit";
			UnitySingletonPersistent<UIManager>.Instance.messageText = "Your video card does not support this game.";

			UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateShowMessage);
			return;
		}
		
		// Forces a fixed camera aspect whatever the window's shape.
		Camera.main.aspect = 1.7777778f;
		UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(0);
		
		// Arming the timer here is what lets Update count toward the new-player dialog on each
		// entry.
		newPlayerDelayTimer.SetActive(true);
		
		UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(true);
		
		Transform dialogMainMenusTransform = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform;
		
		// Children are matched by exact name, and any other child keeps its current active state.
		foreach(Transform child in dialogMainMenusTransform)
		{
			if(child.gameObject.name == "ButtonMainMenuContinue")
			{
				child.gameObject.SetActive(true);
			}
			if(child.gameObject.name == "ButtonMainMenuChangePlayer")
			{
				child.gameObject.SetActive(true);
			}
			if(child.gameObject.name == "ButtonMainMenuOptions")
			{
				child.gameObject.SetActive(true);
			}
			if(child.gameObject.name == "ButtonMainMenuGiftShop")
			{
				child.gameObject.SetActive(true);
			}
			if(child.gameObject.name == "ButtonMainMenuQuit")
			{
				child.gameObject.SetActive(true);
			}

		}

		UnityEngine.UI.Text playerNameText = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("PlayerName").GetComponent<UnityEngine.UI.Text>();
		// An empty name gives just the localized greeting, while a name such as Sam gives the
		// greeting followed by ", Sam".
		if(UnitySingletonPersistent<PlayerManager>.Instance.playerName == string.Empty)
		{
			playerNameText.text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("bt_mainmenu_welcome");
		}
		else
		{
            playerNameText.text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("bt_mainmenu_welcome") + ", " + UnitySingletonPersistent<PlayerManager>.Instance.playerName;		
        }
	}


	public override void OnExit()
	{
		Transform dialogMainMenusTransform = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform;
		
		foreach(Transform child in dialogMainMenusTransform)
		{
			if(child.gameObject.name == "ButtonMainMenuContinue")
			{
				child.gameObject.SetActive(false);
			}
			if(child.gameObject.name == "ButtonMainMenuChangePlayer")
			{
				child.gameObject.SetActive(false);
			}
			if(child.gameObject.name == "ButtonMainMenuOptions")
			{
				child.gameObject.SetActive(false);
			}
			if(child.gameObject.name == "ButtonMainMenuGiftShop")
			{
				child.gameObject.SetActive(false);
			}
			if(child.gameObject.name == "ButtonMainMenuQuit")
			{
				child.gameObject.SetActive(false);
			}
		}
	}


	public override void Update()
	{
		// Both checks must pass, so once a name exists or the timer has fired and been switched
		// off, nothing more happens.
		if(UnitySingletonPersistent<PlayerManager>.Instance.playerName == string.Empty && newPlayerDelayTimer.GetActive())
		{
			NewPlayerDialog();
		}
	}


	public void NewPlayerDialog()
	{
		newPlayerDelayTimer.AddTime();
		
		if(newPlayerDelayTimer.IsTimeUp())
		{
			// Resetting the timer and switching it off makes the dialog open only once per menu
			// entry.
			newPlayerDelayTimer.Reset();
			newPlayerDelayTimer.SetActive(false);
			ShowNewPlayerDialog();
		}
	}


	public void ShowNewPlayerDialog()
	{
		// Stored before the state change, so the origin is already set when the new-player state
		// takes over.
		UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayerFrom = "FirstLevel";
		UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateNewPlayer);
	}
}
