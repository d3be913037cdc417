/*
 * Shows the options dialog and, on every entry, copies the stored music and sound volumes,
 * full-screen flag and custom-cursor flag from ConfigManager into its controls, so they match the
 * current settings. OnExit only hides the dialog, and nothing here writes the controls back.
 */
using UnityEngine;

public class GameStateOptions : FSMGameState
{   
	
	public GameStateOptions()
	{
		stateType = GAMESTATETYPE.GameStateOptions;
	}
	
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogOptions.SetActive(true);
		
		UnitySingletonPersistent<UIManager>.Instance.sliderMusic.value = UnitySingletonPersistent<ConfigManager>.Instance.musicVolume;
		UnitySingletonPersistent<UIManager>.Instance.sliderSound.value = UnitySingletonPersistent<ConfigManager>.Instance.soundVolume;
		UnitySingletonPersistent<UIManager>.Instance.toggleFullScreen.isOn = UnitySingletonPersistent<ConfigManager>.Instance.isFullScreen;
		UnitySingletonPersistent<UIManager>.Instance.toggleCustomCursor.isOn = UnitySingletonPersistent<ConfigManager>.Instance.isCustomCursor;
	}


	public override void OnExit()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogOptions.SetActive(false);
	}


	public override void Update()
	{
	}
}
