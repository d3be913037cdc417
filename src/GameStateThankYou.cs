/*
 * Shows the thank-you dialog and hides it again on exit.
 */
using UnityEngine;

public class GameStateThankYou : FSMGameState
{
	public GameStateThankYou()
	{
		stateType = GAMESTATETYPE.GameStateThankYou;
	}
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogThankYou.SetActive(true);
		
		// When GetIsSurvey is true, the nested ThankYouDialog/Text label is overwritten with a
		// request for suggestions; otherwise it keeps its existing text.
		if(UnitySingletonPersistent<ConfigManager>.Instance.GetIsSurvey())
		{
			UnitySingletonPersistent<UIManager>.Instance.dialogThankYou.transform.Find("ThankYouDialog/Text").GetComponent<UnityEngine.UI.Text>().text = "Thanks for playing, please send your suggestion to help us improve the game.";
		}
	}


	public override void OnExit()
	{
		UnitySingletonPersistent<UIManager>.Instance.dialogThankYou.SetActive(false);
	}


	public override void Update()
	{
	}
}
