/*
 * Opens the new-player dialog, highlights the casual mode button over the challenge one, and
 * focuses the name field. It also sets the selected mode to casual, so the mode matches the lit
 * button.
 */
using UnityEngine;

public class GameStateNewPlayer : FSMGameState
{	
	
	public GameStateNewPlayer()
	{
		stateType = GAMESTATETYPE.GameStateNewPlayer;

	}
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.SetActive(true);
		
		UnityEngine.UI.Image casualModeImage = UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find("ButtonCasualMode").GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image challengeModeImage = UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find("ButtonChallengeMode").GetComponent<UnityEngine.UI.Image>();
		casualModeImage.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteCasualLight;
		challengeModeImage.sprite = UnitySingletonPersistent<UIManager>.Instance.spriteChallengeGray;
		
		// For any language other than English, the default sprites are replaced by ones loaded
		// from Resources by name.
		if(UnitySingletonPersistent<ConfigManager>.Instance.Language != LANGUAGETYPE.english)
		{
			casualModeImage.sprite = Resources.Load<Sprite>("newplayer_mode_light");
			challengeModeImage.sprite = Resources.Load<Sprite>("newplayer_mode_grey");
		}
		
		// Selecting the input field lets the player type a name straight away.
		UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().Select();

		UnitySingletonPersistent<UIManager>.Instance.selectedGameMode = "casual";

	}


	public override void OnExit()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogNewPlayer.SetActive(false);
	}


	public override void Update()
	{
	}
}
