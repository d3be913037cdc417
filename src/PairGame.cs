/*
 * Runs a memory pair-matching mini game on a 6 by 4 grid of 24 face-down cards, with each of 12
 * picture ids placed twice. Start reads the UI panels, loads the card prefab and builds a shuffled
 * level whose art set depends on the player's current level. Each unpaused frame, Update handles
 * input, counts down to the skip button, advances the card state machine in pairGameState and
 * checks for completion. Cards flip through PairItem's alpha fade: this class swaps the sprite
 * when alpha reaches 0 and moves on when it returns to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PairGameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds until the skip button appears; InitUI overwrites this default with the configured
    /// skip time.
    /// </summary>
    float timeLeft = 30.0f;
    static int XNumber = 6;
    static int YNumber = 4;
    /// <summary>
    /// Grid cell size in world units; together with XNumber and YNumber it centres the grid on the
    /// origin, shifted up by offsetY.
    /// </summary>
    private static float CheckerWidth = 146;
    private static float offsetX = 0;
    private static float offsetY = 39;
    /// <summary>
    /// Art set number passed to LoadSprite; CreateLevel sets it to a value from 1 to 4.
    /// </summary>
    int currentLevelID = -1;

    /// <summary>
    /// Current step of the card flow. Clicks are read only in WaitForInput, and
    /// ChangeSpriteAndCheckMatch moves the flow through Item1Open, Item2Open, RevealForUser and
    /// ItemsClose.
    /// </summary>
    public PairGameState pairGameState;
    bool isCleared = false;

    bool isShowSkip = false;

    public GameObject BackgroundObject;

    public PairItem selectedPairItem1;
    public PairItem selectedPairItem2;

    public GameObject prefabPairItem;

    public GameObject UIDescription;  
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    public Text textTimer;

    public Sprite SpriteBackground;
    public Sprite SpriteLevelCover;
    public Sprite SpriteLevelID1;
    public Sprite SpriteLevelID2;
    public Sprite SpriteLevelID3;
    public Sprite SpriteLevelID4;
    public Sprite SpriteLevelID5;
    public Sprite SpriteLevelID6;
    public Sprite SpriteLevelID7;
    public Sprite SpriteLevelID8;
    public Sprite SpriteLevelID9;
    public Sprite SpriteLevelID10;
    public Sprite SpriteLevelID11;
    public Sprite SpriteLevelID12;

    /// <summary>
    /// Cards keyed by index 1 to 24; keys 2i-1 and 2i both hold picture id i.
    /// </summary>
    Dictionary<int, PairItem> pairItemDict = new Dictionary<int, PairItem>();

    /// <summary>
    /// Time.time when a mismatched pair was fully shown; RevealForUser waits 0.5 seconds from this
    /// value.
    /// </summary>
    float revealTime = -1;

    void Start()
    {
        InitUI();
        LoadPrefab();
        CreateLevel();
    }

    void Update()
    {
        // While paused nothing advances, including the skip countdown, and once the level is
        // cleared the whole loop stops.
        if(UnitySingletonPersistent<LevelManager>.Instance.bPaused) return;
        if (isCleared) return;
        UserInput();
        ProcessSkip();
        ChangeSpriteAndCheckMatch();
        // Completion is checked after the state update, so the frame that confirms the last pair
        // also ends the level.
        if (CheckLevelComplete())
        {
            LevelComplete();
        }
    }

    public void InitUI()
    {
        isShowSkip = false;
        timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();

        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(true);
        // The panel is activated first, then its children are found by path, overwriting any
        // values set in the inspector.
        textTimer = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();
        UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;

        // Rounded to whole seconds, so 29.6 shows as 30.
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);

        UIDescription.GetComponent<Text>().text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("minigame_pair_desc");
    }

    public void ProcessSkip()
    {
        if (isShowSkip == false)
        {
            timeLeft = timeLeft - Time.deltaTime;
            // When the countdown passes zero the timer panel is hidden and the skip button is
            // shown; isShowSkip then stops the countdown for the rest of the level.
            if (timeLeft <= 0)
            {
                isShowSkip = true;
                UITimePanel.SetActive(false);
                UIDescription.SetActive(true);
                UIButtonContinue.SetActive(false);
                UIButtonMenu.SetActive(true);
                UIButtonSkip.SetActive(true);
            }
            textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
        }
    }

    public void LoadPrefab()
    {
        prefabPairItem = Resources.Load("PrefabPairItem") as GameObject;
    }

    public void CreateLevel()
	{
        // Player levels 10, 26, 42 and 50 select art sets 1, 2, 3 and 4; any other level keeps set
        // 1.
        currentLevelID = 1;
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID ==10)
        {
            currentLevelID = 1;
        }else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID ==26)
        {
            currentLevelID = 2;
        }else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID ==42)
        {
            currentLevelID = 3;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID ==50)
        {
            currentLevelID = 4;
        }

        // Only player level 42 passes its own number to MusicFadeIn; every other level uses 3.
        if(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 42)
        {
            UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID);
        }
        else
        {
            UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(3);
        }
        

        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;

        LoadSprite(currentLevelID);

        //set background
        BackgroundObject.GetComponent<SpriteRenderer>().sprite = SpriteBackground;

        pairItemDict.Clear();

        GameObject newPairItem;
        PairItem pairItemScript;
        float posX, posY;
        // Each pass builds one pair: the odd-indexed card goes in the lower half, and its
        // even-indexed twin is mirrored into the upper half in the same column.
        for (int i = 1; i < 13; i++)
        {
            //create odd first
            newPairItem = GameObject.Instantiate(prefabPairItem);
            pairItemScript = newPairItem.GetComponent<PairItem>();
            pairItemScript.sr = newPairItem.GetComponent<SpriteRenderer>();
            
            pairItemScript.sr.sprite = SpriteLevelCover;
            // Ids 1 to 6 fill columns 0 to 5 of row 0, and ids 7 to 12 fill row 1; for example, i
            // = 8 gives column 1, row 1.
            int indexX = (i - 1);
            int indexY = 0;
            if (i > 6) {
				indexX = (i - 6)-1;
				indexY = 1;
			}
            // The left edge is -6*146/2 = -438; adding half a cell gives column centres -365,
            // -219, -73, 73, 219 and 365.
            posX = -1.0f * (XNumber * CheckerWidth) / 2 + CheckerWidth / 2 + indexX * CheckerWidth + offsetX;
            // Row 0 sits at -292 + 73 + 39 = -180, and row 1 at -34.
            posY = -1.0f * (YNumber * CheckerWidth) / 2 + CheckerWidth / 2 + indexY * CheckerWidth + offsetY ;
            pairItemScript.transform.position = new Vector3(posX , posY, 0);
            pairItemScript.id = i;
            pairItemScript.index = i*2 - 1;
            pairItemScript.isOpened = false;

            pairItemDict.Add(i * 2 - 1, pairItemScript);

            //create even
            newPairItem = GameObject.Instantiate(prefabPairItem);
            pairItemScript = newPairItem.GetComponent<PairItem>();
            pairItemScript.sr = newPairItem.GetComponent<SpriteRenderer>();
            pairItemScript.sr.sprite = SpriteLevelCover;
            // Reflects the row about y = offsetY, so -180 becomes 258 and -34 becomes 112, giving
            // four rows 146 apart.
            posY = -1 * posY + 2 * offsetY;
            pairItemScript.transform.position = new Vector3(posX, posY, 0);
            pairItemScript.id = i;
            pairItemScript.index = i * 2;
            pairItemScript.isOpened = false;

            pairItemDict.Add(i * 2, pairItemScript);

        }

        Vector3 tempPosition = Vector3.zero;
        int num1, num2;
        //randomlize the items
        for (int i = 0; i < 36; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so keys 1 to 24 are drawn.
            // The 36 swaps move only positions, so keys and ids stay paired, and a draw where num1
            // equals num2 changes nothing.
            num1 = Random.Range(1, 25);
            num2 = Random.Range(1, 25);

            tempPosition = pairItemDict[num1].transform.position;
            pairItemDict[num1].transform.position = pairItemDict[num2].transform.position;
            pairItemDict[num2].transform.position = tempPosition;
        }
    }

    public void LoadSprite(int levelID)
    {
        // Resource names are built from the set number; for example, set 2 loads
        // "PairBackground2", "Level2Cover" and "Level2ID1" to "Level2ID12".
        SpriteBackground = Resources.Load<Sprite>("PairBackground" + levelID.ToString());
        SpriteLevelCover = Resources.Load<Sprite>("Level" + levelID.ToString() + "Cover");
        SpriteLevelID1 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID1");
        SpriteLevelID2 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID2");
        SpriteLevelID3 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID3");
        SpriteLevelID4 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID4");
        SpriteLevelID5 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID5");
        SpriteLevelID6 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID6");
        SpriteLevelID7 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID7");
        SpriteLevelID8 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID8");
        SpriteLevelID9 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID9");
        SpriteLevelID10 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID10");
        SpriteLevelID11 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID11");
        SpriteLevelID12 = Resources.Load<Sprite>("Level" + levelID.ToString() + "ID12");

    }

    public void UserInput()
	{
        // In debug mode or for a cheat user, releasing F2 completes the level at once.
        if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode || UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser()) { 
			if (Input.GetKeyUp(KeyCode.F2))
			{
				LevelComplete();
			}
		}
		MouseUp();
	}
	
	public void MouseUp()
    {
        // Clicks are ignored while a card is fading or a mismatch is being shown.
        if (pairGameState != PairGameState.WaitForInput)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            //First convert our mouse position to world point
            Vector3 mousePos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);

            // Casts a one-unit 2D ray from the point under the cursor; with Unity's default
            // setting, a collider that contains the start point is hit, which picks the card under
            // the mouse.
            RaycastHit2D hit2D = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y),Vector2.down,1);
            if (hit2D.collider)
            {
                //check isOpened
                PairItem t = hit2D.collider.GetComponent<PairItem>();
                // Cards that are already matched stay face up and cannot be picked.
                if(t.isOpened) return;

                UnitySingletonPersistent<SoundManager>.Instance.PlayOpenPair();

                // selectedPairItem1 stays set after its flip ends and the state returns to
                // WaitForInput, so the next click takes the second branch.
                if (selectedPairItem1 == null)
                {
                    selectedPairItem1 = t;
                    pairGameState = PairGameState.Item1Open;
                    OpenItem(selectedPairItem1);

                }
                else
                {
                    // Clicking the first card again does nothing.
                    if(t == selectedPairItem1)
                        return;
                    selectedPairItem2 = t;
                    pairGameState = PairGameState.Item2Open;
                    
                    OpenItem(selectedPairItem2);
                }
            }
        }
    }

    public void OpenItem(PairItem pairitem)
    {
        pairitem.Open();
    }

    /// <summary>
    /// Face up shows the sprite for the card's id, and ids outside 1 to 12 keep their current
    /// sprite; face down always shows the level cover.
    /// </summary>
    public void ChangeItemSprite(PairItem pairitem, bool isopen)
    {
        if (isopen)
        {
            if (pairitem.id == 1) { pairitem.sr.sprite = SpriteLevelID1; }
            else if (pairitem.id == 2) { pairitem.sr.sprite = SpriteLevelID2; }
            else if (pairitem.id == 3) { pairitem.sr.sprite = SpriteLevelID3; }
            else if (pairitem.id == 4) { pairitem.sr.sprite = SpriteLevelID4; }
            else if (pairitem.id == 5) { pairitem.sr.sprite = SpriteLevelID5; }
            else if (pairitem.id == 6) { pairitem.sr.sprite = SpriteLevelID6; }
            else if (pairitem.id == 7) { pairitem.sr.sprite = SpriteLevelID7; }
            else if (pairitem.id == 8) { pairitem.sr.sprite = SpriteLevelID8; }
            else if (pairitem.id == 9) { pairitem.sr.sprite = SpriteLevelID9; }
            else if (pairitem.id == 10) { pairitem.sr.sprite = SpriteLevelID10; }
            else if (pairitem.id == 11) { pairitem.sr.sprite = SpriteLevelID11; }
            else if (pairitem.id == 12) { pairitem.sr.sprite = SpriteLevelID12; }
            else { }
        }
        else
        {
            pairitem.sr.sprite = SpriteLevelCover;
        }
    }


    public void ChangeSpriteAndCheckMatch()
    {
        if (pairGameState == PairGameState.Item1Open)
        {
            // The sprite is swapped on the frame the fade reaches alpha 0, when the card is hidden
            // mid-flip; alpha 1 means the fade back in has finished.
            if (selectedPairItem1.sr.color.a == 0)
            {
                //change sprite
                ChangeItemSprite(selectedPairItem1,true);
            }
            else if (selectedPairItem1.sr.color.a == 1)
            { 
                pairGameState = PairGameState.WaitForInput;
            }
        }
        else if (pairGameState == PairGameState.Item2Open)
        {
            if (selectedPairItem2.sr.color.a == 0)
            {
                //change sprite
                ChangeItemSprite(selectedPairItem2,true);
            }
            else if (selectedPairItem2.sr.color.a == 1)
            {
                //compare
                //set state
                if (selectedPairItem1.id == selectedPairItem2.id)
                {
                    //matched success
                    selectedPairItem1.isOpened = true;
                    selectedPairItem2.isOpened = true;
                    // Clearing both selections lets the next click start a new pair.
                    selectedPairItem1 = null;
                    selectedPairItem2 = null;
                    pairGameState = PairGameState.WaitForInput;
                    UnitySingletonPersistent<SoundManager>.Instance.PlayItemFound();
                }
                else
                {
                    //matched fail, simulating the player to see the whole items
                    revealTime = Time.time;
                    // Both cards stay face up, and RevealForUser flips them back after 0.5
                    // seconds.
                    pairGameState = PairGameState.RevealForUser;
                }
            }
        }
        else if (pairGameState == PairGameState.RevealForUser)
        {
            if (Time.time - revealTime > 0.5f)
            {
                pairGameState = PairGameState.ItemsClose;
                // Calling Open again runs the same fade to hide the cards, with both fading
                // together.
                selectedPairItem1.Open();
                selectedPairItem2.Open();
            }
        }
        else if (pairGameState == PairGameState.ItemsClose)
        {
            // Each card swaps to the cover on its own once its alpha hits 0; the state moves on
            // only when both are back at alpha 1.
            if (selectedPairItem1.sr.color.a == 0)
            {
                //change sprite
                ChangeItemSprite(selectedPairItem1,false);
            }
            if (selectedPairItem2.sr.color.a == 0)
            {
                ChangeItemSprite(selectedPairItem2,false);
            }
            if (selectedPairItem1.sr.color.a == 1 && selectedPairItem2.sr.color.a == 1)
            {
                pairGameState = PairGameState.WaitForInput;
                selectedPairItem1 = null;
                selectedPairItem2 = null;
            }
        }
    }

	public bool CheckLevelComplete()
    {
        //check whether or not the level is complete
        for (int i = 1; i < 25; i++) {
            // The level counts as complete only when all 24 cards are matched; the first unmatched
            // card ends the check.
            if (pairItemDict[i].isOpened == false) { return false; }
        }
        return true;
    }

    public void LevelComplete()
    {
        
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();

        // Setting isCleared stops Update from running input, the countdown and the state logic
        // again.
        isCleared = true;
        UITimePanel.SetActive(false);
        UIDescription.SetActive(false);
        UIButtonContinue.SetActive(true);
        UIButtonMenu.SetActive(false);
        UIButtonSkip.SetActive(false);
    }

    public void ButtonSkipClicked()
    {
        // Skipping counts as completion and shows the continue button in the same way.
        LevelComplete();
    }



}
