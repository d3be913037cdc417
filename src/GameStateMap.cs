/*
 * Shows the world map, reveals only the stages the current player has reached, and resets the
 * player's progress to 1 on entry. Cheat users can press F5 while on the map to reveal all 30
 * stages.
 */
using UnityEngine;

public class GameStateMap : FSMGameState
{
	public GameStateMap()
	{
		stateType = GAMESTATETYPE.GameStateMap;

	}
	
	public override void OnEnter()
	{	
		UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(0);
		UnitySingletonPersistent<UIManager>.Instance.dialogMap.SetActive(true);
		
		UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive(false);
		UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(false);

		//Make stuck available in map
		int maxStage = Mathf.CeilToInt(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.maxLevelID/2.0f);
		// Two levels make one stage, rounded up: maxLevelID 5 gives 2.5, so stages 1 to 3 show and
		// 4 to 30 hide, and maxLevelID 0 hides them all. Every child from Arrow1 to Arrow30 and
		// from Place1 to Place30 must exist, because Find returns null otherwise.
		for(int i = 1; i < 31; i++)
		{
			if(i <= maxStage)
			{	
				UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Arrow" + i.ToString()).gameObject.SetActive(true);
				UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Place" + i.ToString()).gameObject.SetActive(true);
			}
			else
			{
				UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Arrow" + i.ToString()).gameObject.SetActive(false);
				UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Place" + i.ToString()).gameObject.SetActive(false);
			}
		}

		//reset the progress of current player
		UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 1;		


	}


	public override void OnExit()
	{	 
		UnitySingletonPersistent<UIManager>.Instance.dialogMap.SetActive(false);

	}


	public override void Update()
	{
		UserInput();
	}
	
	
	public void UserInput()
	{
		if(UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser())
		{	
			if(Input.GetKeyUp(KeyCode.F5))
			{
				UnlockMapPlaces();
			}
	    }
    }
	
	
	public void UnlockMapPlaces()
	{
		// Reveals every stage without changing maxLevelID, so the next OnEnter hides the locked
		// ones again.
		for(int i = 1; i < 31; i++)
		{
			UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Arrow" + i.ToString()).gameObject.SetActive(true);
			UnitySingletonPersistent<UIManager>.Instance.dialogMap.transform.Find("Place" + i.ToString()).gameObject.SetActive(true);		
		}
	}
}
