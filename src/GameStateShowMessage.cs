/*
 * Displays the message dialog with the text the caller stored in UIManager.messageText before
 * switching here, as the main menu does for unsupported hardware. The dialog is hidden again on
 * exit.
 */
using UnityEngine;

public class GameStateShowMessage : FSMGameState
{
	public GameStateShowMessage()
	{
		stateType = GAMESTATETYPE.GameStateShowMessage;
	}
	
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogMessage.SetActive(true);
		UnityEngine.UI.Text messageText = UnitySingletonPersistent<UIManager>.Instance.dialogMessage.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
		messageText.text = UnitySingletonPersistent<UIManager>.Instance.messageText;
		UnitySingletonPersistent<UIManager>.Instance.dialogMessage.SetActive(true);
	}


	public override void OnExit()
	{

		UnitySingletonPersistent<UIManager>.Instance.dialogMessage.SetActive(false);
	}


	public override void Update()
	{
	}
}
