/*
 * Shows the tutorial dialog with the text stored in UIManager.tutorialText, copied into its Text
 * child on each entry, so the caller sets that field before switching here. Exit hides the dialog.
 */
using UnityEngine;

public class GameStateTutorial : FSMGameState
{
	public GameStateTutorial()
	{
		stateType = GAMESTATETYPE.GameStateTutorial;
	}
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogTutorial.SetActive(true);
		UnitySingletonPersistent<UIManager>.Instance.dialogTutorial.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = UnitySingletonPersistent<UIManager>.Instance.tutorialText;
	}


	public override void OnExit()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogTutorial.SetActive(false);
	}


	public override void Update()
	{
	}
}
