/*
 * Runs a word-search mini-game on a letter grid sized by XNumber and YNumber (12 by 12 as set
 * here). At start it sets up the shared puzzle panel, loads word sprites and prefabs, then reads a
 * level text file into a character grid and a word list and spawns one WordChar per cell and one
 * WordWord per listed word. Each unpaused frame, Update first repaints every cell from its stored
 * highlight flag, then handles mouse drags, counts down the skip timer and checks whether every
 * word has been found. A drag that runs horizontally, vertically or diagonally between cell
 * centres is read as a word; a match against an unfound word strikes it out and keeps its cells
 * highlighted. Once all words are found, LevelComplete runs after a short delay and switches the
 * panel to its Continue state; ButtonSkipClicked and a debug-only F2 key reach the same method
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update read the persistent singletons LevelManager, ConfigManager, UIManager,
/// PlayerManager, SoundManager and LanguageManager without null checks, so all of them must exist
/// before Start runs.
/// </summary>
public class WordGameManager : MonoBehaviour
{
    /// <summary>
    /// Shift the whole letter grid away from the world origin after CreateLevel centres it on zero.
    /// With 48-unit cells, the cell centres then span x from -88 to 440 and y from -238 to 290.
    /// </summary>
    private static float CharOffsetX = 200f;
    private static float CharOffsetY = 50f;

    /// <summary>
    /// World position of the first entry in the word list; each later word is stacked WordHeight
    /// units above the previous one.
    /// </summary>
    private static float WordOffsetX = -302f;
    private static float WordOffsetY = -255f;
    /// <summary>
    /// Grid size in cells. It is read when MapChar is allocated at construction and again by
    /// CreateLevel, InitAllChar and ReadWordLevel. ReadWordLevel copies XNumber characters per row
    /// and only recognises the keys line0 to line11, so the level files and these values have to
    /// agree.
    /// </summary>
    public static int XNumber = 12;
    public static int YNumber = 12;
    /// <summary>
    /// Cell spacing in world units. Drag ends snap to collider centres, so when both ends are
    /// letter cells the drag vector is a multiple of this on each axis, which the angle test in
    /// MouseUp and MouseMove relies on.
    /// </summary>
    public static int CheckerWidth = 48;
    /// <summary>
    /// Vertical gap between listed words; e.g. the third word (index 2) sits at y = -255 + 2 * 35 =
    /// -185.
    /// </summary>
    public static int WordHeight = 35;

    /// <summary>
    /// Set once the level is won, either in Update when CheckLevelComplete succeeds or by
    /// LevelComplete. While it is true, Update skips input, the timer and the completion check, but
    /// still repaints the grid.
    /// </summary>
    private bool isCleared;

    /// <summary>
    /// Becomes true when the countdown reaches zero. After that, ProcessSkip returns at once, which
    /// freezes the timer and leaves the skip button shown. InitUI resets it to false.
    /// </summary>
    private bool isShowSkip;

    /// <summary>
    /// Raw word entries from the level file, in file order. CreateLevel turns them into WordWord
    /// objects, and nothing else in the class reads the list after that.
    /// </summary>
    private List<string> wordList;

    /// <summary>
    /// True only between a press that landed on a collider and the next release. MouseMove previews
    /// only while it is set, and MouseUp tests a selection only if it is set, so a press that
    /// starts off the grid selects nothing.
    /// </summary>
    private bool bMouseDown;
    /// <summary>
    /// Any prefab assigned in the Inspector is replaced during Start, when LoadPrefab loads the
    /// PrefabWord and PrefabChar resources.
    /// </summary>
    public GameObject prefabWord;
    public GameObject prefabChar;

    /// <summary>
    /// InitUI overwrites UIDescription, UIButtonMenu, UIButtonSkip, UIButtonContinue and
    /// UITimePanel with children found under UIManager's dialogPuzzleLevelPanel, so Inspector
    /// values for those five do not survive Start.
    /// </summary>
    public GameObject UIDescription;
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    /// <summary>
    /// Also re-bound in InitUI, to TimePanel/TextTimer; it shows the countdown rounded to whole
    /// seconds.
    /// </summary>
    public Text textTimer;

    /// <summary>
    /// Seconds left before the skip button appears. InitUI replaces the 30 with ConfigManager's
    /// skip time. It counts down only on frames where Update reaches ProcessSkip, so it stops while
    /// paused or after the level is cleared.
    /// </summary>
    private float timeLeft = 30.0f;
    /// <summary>
    /// Plain letter sprites, one per capital letter. They are set in the Inspector and never loaded
    /// in code. ChangeCharSprite picks among them for cells that are not highlighted, and an
    /// unassigned one leaves that cell with no sprite.
    /// </summary>
    public Sprite spriteCharA;
    public Sprite spriteCharB;
    public Sprite spriteCharC;
    public Sprite spriteCharD;
    public Sprite spriteCharE;
    public Sprite spriteCharF;
    public Sprite spriteCharG;
    public Sprite spriteCharH;
    public Sprite spriteCharI;
    public Sprite spriteCharJ;
    public Sprite spriteCharK;
    public Sprite spriteCharL;
    public Sprite spriteCharM;
    public Sprite spriteCharN;
    public Sprite spriteCharO;
    public Sprite spriteCharP;
    public Sprite spriteCharQ;
    public Sprite spriteCharR;
    public Sprite spriteCharS;
    public Sprite spriteCharT;
    public Sprite spriteCharU;
    public Sprite spriteCharV;
    public Sprite spriteCharW;
    public Sprite spriteCharX;
    public Sprite spriteCharY;
    public Sprite spriteCharZ;
    /// <summary>
    /// Highlighted counterparts of the letter sprites. They are used both for the one-frame drag
    /// preview and for cells of words already found.
    /// </summary>
    public Sprite spriteCharHightlightA;
    public Sprite spriteCharHightlightB;
    public Sprite spriteCharHightlightC;
    public Sprite spriteCharHightlightD;
    public Sprite spriteCharHightlightE;
    public Sprite spriteCharHightlightF;
    public Sprite spriteCharHightlightG;
    public Sprite spriteCharHightlightH;
    public Sprite spriteCharHightlightI;
    public Sprite spriteCharHightlightJ;
    public Sprite spriteCharHightlightK;
    public Sprite spriteCharHightlightL;
    public Sprite spriteCharHightlightM;
    public Sprite spriteCharHightlightN;
    public Sprite spriteCharHightlightO;
    public Sprite spriteCharHightlightP;
    public Sprite spriteCharHightlightQ;
    public Sprite spriteCharHightlightR;
    public Sprite spriteCharHightlightS;
    public Sprite spriteCharHightlightT;
    public Sprite spriteCharHightlightU;
    public Sprite spriteCharHightlightV;
    public Sprite spriteCharHightlightW;
    public Sprite spriteCharHightlightX;
    public Sprite spriteCharHightlightY;
    public Sprite spriteCharHightlightZ;

    /// <summary>
    /// Word-list sprites, loaded by name in LoadSprite. Each known word has a plain sprite and a
    /// _delete sprite, and ChangeWordSprite switches to the _delete one once the word is found.
    /// </summary>
    private Sprite spriteWordApple;
    private Sprite spriteWordAppleDelete;
    private Sprite spriteWordPear;
    private Sprite spriteWordPearDelete;
    private Sprite spriteWordPeach;
    private Sprite spriteWordPeachDelete;
    private Sprite spriteWordGrape;
    private Sprite spriteWordGrapeDelete;
    private Sprite spriteWordBanana;
    private Sprite spriteWordBananaDelete;
    private Sprite spriteWordPineapple;
    private Sprite spriteWordPineappleDelete;
    private Sprite spriteWordWatermelon;
    private Sprite spriteWordWatermelonDelete;
    private Sprite spriteWordOrange;
    private Sprite spriteWordOrangeDelete;
    private Sprite spriteWordLemon;
    private Sprite spriteWordLemonDelete;
    private Sprite spriteWordMango;
    private Sprite spriteWordMangoDelete;
    private Sprite spriteWordStrawberry;
    private Sprite spriteWordStrawberryDelete;
    private Sprite spriteWordCoconut;
    private Sprite spriteWordCoconutDelete;
    private Sprite spriteWordPomegranate;
    private Sprite spriteWordPomegranateDelete;
    private Sprite spriteWordCherry;
    private Sprite spriteWordCherryDelete;
    private Sprite spriteWordPlum;
    private Sprite spriteWordPlumDelete;
    private Sprite spriteWordPersimmon;
    private Sprite spriteWordPersimmonDelete;
    private Sprite spriteWordWalnut;
    private Sprite spriteWordWalnutDelete;
    private Sprite spriteWordElephant;
    private Sprite spriteWordEagle;
    private Sprite spriteWordLadybird;
    private Sprite spriteWordMonkey;
    private Sprite spriteWordMosquito;
    private Sprite spriteWordGoose;
    private Sprite spriteWordCamel;
    private Sprite spriteWordSnake;
    private Sprite spriteWordSeaTurtle;
    private Sprite spriteWordWhale;
    private Sprite spriteWordZebra;
    private Sprite spriteWordSheep;
    private Sprite spriteWordSnail;
    private Sprite spriteWordDragonfly;
    private Sprite spriteWordDolphin;
    private Sprite spriteWordBeetle;
    private Sprite spriteWordGrasshopper;
    private Sprite spriteWordElephantDelete;
    private Sprite spriteWordEagleDelete;
    private Sprite spriteWordLadybirdDelete;
    private Sprite spriteWordMonkeyDelete;
    private Sprite spriteWordMosquitoDelete;
    private Sprite spriteWordGooseDelete;
    private Sprite spriteWordCamelDelete;
    private Sprite spriteWordSnakeDelete;
    private Sprite spriteWordSeaTurtleDelete;
    private Sprite spriteWordWhaleDelete;
    private Sprite spriteWordZebraDelete;
    private Sprite spriteWordSheepDelete;
    private Sprite spriteWordSnailDelete;
    private Sprite spriteWordDragonflyDelete;
    private Sprite spriteWordDolphinDelete;
    private Sprite spriteWordBeetleDelete;
    private Sprite spriteWordGrasshopperDelete;
    private Sprite spriteWordWrench;
    private Sprite spriteWordShears;
    private Sprite spriteWordCutters;
    private Sprite spriteWordDrill;
    private Sprite spriteWordReamer;
    private Sprite spriteWordHacksaw;
    private Sprite spriteWordRivet;
    private Sprite spriteWordNut;
    private Sprite spriteWordBolt;
    private Sprite spriteWordBlade;
    private Sprite spriteWordUnits;
    private Sprite spriteWordScrews;
    private Sprite spriteWordTapeMeasure;
    private Sprite spriteWordHammer;
    private Sprite spriteWordKnife;
    private Sprite spriteWordToolbox;
    private Sprite spriteWordWasher;
    private Sprite spriteWordWrenchDelete;
    private Sprite spriteWordShearsDelete;
    private Sprite spriteWordCuttersDelete;
    private Sprite spriteWordDrillDelete;
    private Sprite spriteWordReamerDelete;
    private Sprite spriteWordHacksawDelete;
    private Sprite spriteWordRivetDelete;
    private Sprite spriteWordNutDelete;
    private Sprite spriteWordBoltDelete;
    private Sprite spriteWordBladeDelete;
    private Sprite spriteWordUnitsDelete;
    private Sprite spriteWordScrewsDelete;
    private Sprite spriteWordTapeMeasureDelete;
    private Sprite spriteWordHammerDelete;
    private Sprite spriteWordKnifeDelete;
    private Sprite spriteWordToolboxDelete;
    private Sprite spriteWordWasherDelete;
    private Sprite spriteWordDriver;
    private Sprite spriteWordSecretary;
    private Sprite spriteWordPoliceman;
    private Sprite spriteWordDirector;
    private Sprite spriteWordDesigner;
    private Sprite spriteWordMusician;
    private Sprite spriteWordGeologist;
    private Sprite spriteWordDetective;
    private Sprite spriteWordEconomist;
    private Sprite spriteWordPoet;
    private Sprite spriteWordModel;
    private Sprite spriteWordProducer;
    private Sprite spriteWordLawyer;
    private Sprite spriteWordArtist;
    private Sprite spriteWordBaker;
    private Sprite spriteWordDoctor;
    private Sprite spriteWordNurse;
    private Sprite spriteWordDriverDelete;
    private Sprite spriteWordSecretaryDelete;
    private Sprite spriteWordPolicemanDelete;
    private Sprite spriteWordDirectorDelete;
    private Sprite spriteWordDesignerDelete;
    private Sprite spriteWordMusicianDelete;
    private Sprite spriteWordGeologistDelete;
    private Sprite spriteWordDetectiveDelete;
    private Sprite spriteWordEconomistDelete;
    private Sprite spriteWordPoetDelete;
    private Sprite spriteWordModelDelete;
    private Sprite spriteWordProducerDelete;
    private Sprite spriteWordLawyerDelete;
    private Sprite spriteWordArtistDelete;
    private Sprite spriteWordBakerDelete;
    private Sprite spriteWordDoctorDelete;
    private Sprite spriteWordNurseDelete;

    /// <summary>
    /// World positions of the collider centres under the cursor, taken at the press and at the
    /// latest hover or release. Both the highlight preview and the final word test cast a ray
    /// between them.
    /// </summary>
    private Vector3 startPoint = Vector3.zero;
    private Vector3 endPoint = Vector3.zero;

    /// <summary>
    /// Letter cells indexed [column, row], with row 0 at the lowest world y. The array is sized
    /// from XNumber and YNumber when the component is constructed, and CreateLevel fills every slot
    /// before the first Update reads them.
    /// </summary>
    public WordChar[,] MapChar = new WordChar[XNumber, YNumber];
    /// <summary>
    /// One WordWord per word entry, in file order. The level is complete when every entry has
    /// isDeleted set, and an empty list counts as complete straight away.
    /// </summary>
    public List<WordWord> wordObjectList = new List<WordWord>();

    // Use this for initialization
    private void Start()
    {
        // Starts as an empty list; ReadWordLevel clears it again and fills it through its ref
        // parameter.
        wordList = new List<string>();
        wordList.Clear();

        // Order matters here. InitUI binds the panel children that ProcessSkip and LevelComplete
        // use. LoadSprite must fill the word sprites before CreateLevel calls ChangeWord, and
        // LoadPrefab must supply the prefabs that CreateLevel instantiates.
        InitUI();
        LoadSprite();
        LoadPrefab();
        CreateLevel();
    }

    // Update is called once per frame
    private void Update()
    {
        // While LevelManager's pause flag is set, nothing runs: the grid is not repainted, input
        // is ignored and the countdown stops. A StartComplete coroutine already running does not
        // check this flag.
        if (UnitySingletonPersistent<LevelManager>.Instance.bPaused)
        {
            return;
        }

        // Repaints every cell from its isHighlight flag before input is handled, which erases last
        // frame's drag preview. MouseMove redraws the preview later in the same frame while the
        // button is held, so the preview lasts only during a drag.
        InitAllChar();

        if (!isCleared)
        {
            UserInput();

            // The skip countdown advances only while the level is not yet cleared.
            ProcessSkip();

            // isCleared is set here, before the delay, so this block cannot start a second
            // coroutine. A word found in UserInput earlier in this frame can complete the level in
            // the same frame.
            if (CheckLevelComplete())
            {
                isCleared = true;
                StartCoroutine(StartComplete(1.5f));
            }
        }
    }

    /// <summary>
    /// Waits the given seconds with WaitForSeconds and then calls LevelComplete, so the last
    /// struck-out word stays visible for 1.5 seconds before the panel changes.
    /// </summary>
    private IEnumerator StartComplete(float _delaySeconds)
    {
        yield return new WaitForSeconds(_delaySeconds);
        LevelComplete();
    }


    /// <summary>
    /// Resets the timer state and puts the shared puzzle panel into its playing layout: timer,
    /// description and menu shown, Continue and Skip hidden.
    /// </summary>
    public void InitUI()
    {
        isShowSkip = false;

        // The starting value comes from ConfigManager on each InitUI call and replaces the field's
        // default.
        timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();
        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(true);

        // Transform.Find returns null for a path that is not present. The panel must therefore
        // contain TimePanel/TextTimer, TimePanel, Description, PuzzleButtonMenu, PuzzleButtonSkip
        // and PuzzleButtonContinue, or these lookups throw.
        textTimer = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();

        UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;
        
        // Mathf.Round followed by a cast to int gives whole seconds; e.g. 29.6 shows 30 and 0.4
        // shows 0.
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();

        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);

        // The description text is looked up in LanguageManager under the key minigame_word_desc.
        UIDescription.GetComponent<Text>().text =
            UnitySingletonPersistent<LanguageManager>.Instance.GetValue("minigame_word_desc");
           
    }

    /// <summary>
    /// Counts the skip timer down by frame time. When it reaches zero, it switches the panel once
    /// to show the skip button, and isShowSkip then makes every later call return immediately.
    /// </summary>
    public void ProcessSkip()
    {
        if (isShowSkip)
        {
            return;
        }

        timeLeft -= Time.deltaTime;

        // Uses <= so a frame that overshoots zero still triggers; e.g. 0.01 left with a 0.02 frame
        // gives -0.01. The timer panel is hidden and Skip is shown, while Continue stays hidden
        // until the level is complete.
        if (timeLeft <= 0)
        {
            isShowSkip = true;

            UITimePanel.SetActive(false);
            UIDescription.SetActive(true);
            UIButtonContinue.SetActive(false);
            UIButtonMenu.SetActive(true);
            UIButtonSkip.SetActive(true);
        }

        // Runs on the triggering frame too. A slightly negative value such as -0.01 rounds to 0,
        // and the timer panel is already hidden by then.
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
    }

    /// <summary>
    /// Reapplies each cell's sprite from its stored letter and isHighlight flag. This is the only
    /// place that clears the temporary highlight drawn by HighlightSelection, and it depends on
    /// every MapChar slot being filled.
    /// </summary>
    public void InitAllChar()
    {
        WordChar wordchar = null;

        for (int x = 0; x < XNumber; x++)
        {
            for (int y = 0; y < YNumber; y++)
            {
                wordchar = MapChar[x, y];
                ChangeCharSprite(wordchar, wordchar.charText, wordchar.isHighlight);
            }
        }
    }

    /// <summary>
    /// Loads each word's plain and _delete sprite from Resources by lower-case name. Resources.Load
    /// returns null for a missing asset, so a word without its sprite ends up showing no image
    /// instead of failing here.
    /// </summary>
    public void LoadSprite()
    {
        spriteWordApple = Resources.Load<Sprite>("word_apple");
        spriteWordAppleDelete = Resources.Load<Sprite>("word_apple_delete");
        spriteWordPear = Resources.Load<Sprite>("word_pear");
        spriteWordPearDelete = Resources.Load<Sprite>("word_pear_delete");
        spriteWordPeach = Resources.Load<Sprite>("word_peach");
        spriteWordPeachDelete = Resources.Load<Sprite>("word_peach_delete");
        spriteWordGrape = Resources.Load<Sprite>("word_grape");
        spriteWordGrapeDelete = Resources.Load<Sprite>("word_grape_delete");
        spriteWordBanana = Resources.Load<Sprite>("word_banana");
        spriteWordBananaDelete = Resources.Load<Sprite>("word_banana_delete");
        spriteWordPineapple = Resources.Load<Sprite>("word_pineapple");
        spriteWordPineappleDelete = Resources.Load<Sprite>("word_pineapple_delete");
        spriteWordWatermelon = Resources.Load<Sprite>("word_watermelon");
        spriteWordWatermelonDelete = Resources.Load<Sprite>("word_watermelon_delete");
        spriteWordOrange = Resources.Load<Sprite>("word_orange");
        spriteWordOrangeDelete = Resources.Load<Sprite>("word_orange_delete");
        spriteWordLemon = Resources.Load<Sprite>("word_lemon");
        spriteWordLemonDelete = Resources.Load<Sprite>("word_lemon_delete");
        spriteWordMango = Resources.Load<Sprite>("word_mango");
        spriteWordMangoDelete = Resources.Load<Sprite>("word_mango_delete");
        spriteWordStrawberry = Resources.Load<Sprite>("word_strawberry");
        spriteWordStrawberryDelete = Resources.Load<Sprite>("word_strawberry_delete");
        spriteWordCoconut = Resources.Load<Sprite>("word_coconut");
        spriteWordCoconutDelete = Resources.Load<Sprite>("word_coconut_delete");
        spriteWordPomegranate = Resources.Load<Sprite>("word_pomegranate");
        spriteWordPomegranateDelete = Resources.Load<Sprite>("word_pomegranate_delete");
        spriteWordCherry = Resources.Load<Sprite>("word_cherry");
        spriteWordCherryDelete = Resources.Load<Sprite>("word_cherry_delete");
        spriteWordPlum = Resources.Load<Sprite>("word_plum");
        spriteWordPlumDelete = Resources.Load<Sprite>("word_plum_delete");
        spriteWordPersimmon = Resources.Load<Sprite>("word_persimmon");
        spriteWordPersimmonDelete = Resources.Load<Sprite>("word_persimmon_delete");
        spriteWordWalnut = Resources.Load<Sprite>("word_walnut");
        spriteWordWalnutDelete = Resources.Load<Sprite>("word_walnut_delete");
        spriteWordElephant = Resources.Load<Sprite>("word_elephant");
        spriteWordEagle = Resources.Load<Sprite>("word_eagle");
        spriteWordLadybird = Resources.Load<Sprite>("word_ladybird");
        spriteWordMonkey = Resources.Load<Sprite>("word_monkey");
        spriteWordMosquito = Resources.Load<Sprite>("word_mosquito");
        spriteWordGoose = Resources.Load<Sprite>("word_goose");
        spriteWordCamel = Resources.Load<Sprite>("word_camel");
        spriteWordSnake = Resources.Load<Sprite>("word_snake");
        spriteWordSeaTurtle = Resources.Load<Sprite>("word_seaturtle");
        spriteWordWhale = Resources.Load<Sprite>("word_whale");
        spriteWordZebra = Resources.Load<Sprite>("word_zebra");
        spriteWordSheep = Resources.Load<Sprite>("word_sheep");
        spriteWordSnail = Resources.Load<Sprite>("word_snail");
        spriteWordDragonfly = Resources.Load<Sprite>("word_dragonfly");
        spriteWordDolphin = Resources.Load<Sprite>("word_dolphin");
        spriteWordBeetle = Resources.Load<Sprite>("word_beetle");
        spriteWordGrasshopper = Resources.Load<Sprite>("word_grasshopper");
        spriteWordElephantDelete = Resources.Load<Sprite>("word_elephant_delete");
        spriteWordEagleDelete = Resources.Load<Sprite>("word_eagle_delete");
        spriteWordLadybirdDelete = Resources.Load<Sprite>("word_ladybird_delete");
        spriteWordMonkeyDelete = Resources.Load<Sprite>("word_monkey_delete");
        spriteWordMosquitoDelete = Resources.Load<Sprite>("word_mosquito_delete");
        spriteWordGooseDelete = Resources.Load<Sprite>("word_goose_delete");
        spriteWordCamelDelete = Resources.Load<Sprite>("word_camel_delete");
        spriteWordSnakeDelete = Resources.Load<Sprite>("word_snake_delete");
        spriteWordSeaTurtleDelete = Resources.Load<Sprite>("word_seaturtle_delete");
        spriteWordWhaleDelete = Resources.Load<Sprite>("word_whale_delete");
        spriteWordZebraDelete = Resources.Load<Sprite>("word_zebra_delete");
        spriteWordSheepDelete = Resources.Load<Sprite>("word_sheep_delete");
        spriteWordSnailDelete = Resources.Load<Sprite>("word_snail_delete");
        spriteWordDragonflyDelete = Resources.Load<Sprite>("word_dragonfly_delete");
        spriteWordDolphinDelete = Resources.Load<Sprite>("word_dolphin_delete");
        spriteWordBeetleDelete = Resources.Load<Sprite>("word_beetle_delete");
        spriteWordGrasshopperDelete = Resources.Load<Sprite>("word_grasshopper_delete");
        spriteWordWrench = Resources.Load<Sprite>("word_wrench");
        spriteWordShears = Resources.Load<Sprite>("word_shears");
        spriteWordCutters = Resources.Load<Sprite>("word_cutters");
        spriteWordDrill = Resources.Load<Sprite>("word_drill");
        spriteWordReamer = Resources.Load<Sprite>("word_reamer");
        spriteWordHacksaw = Resources.Load<Sprite>("word_hacksaw");
        spriteWordRivet = Resources.Load<Sprite>("word_rivet");
        spriteWordNut = Resources.Load<Sprite>("word_nut");
        spriteWordBolt = Resources.Load<Sprite>("word_bolt");
        spriteWordBlade = Resources.Load<Sprite>("word_blade");
        spriteWordUnits = Resources.Load<Sprite>("word_units");
        spriteWordScrews = Resources.Load<Sprite>("word_screws");
        spriteWordTapeMeasure = Resources.Load<Sprite>("word_tapemeasure");
        spriteWordHammer = Resources.Load<Sprite>("word_hammer");
        spriteWordKnife = Resources.Load<Sprite>("word_knife");
        spriteWordToolbox = Resources.Load<Sprite>("word_toolbox");
        spriteWordWasher = Resources.Load<Sprite>("word_washer");
        spriteWordWrenchDelete = Resources.Load<Sprite>("word_wrench_delete");
        spriteWordShearsDelete = Resources.Load<Sprite>("word_shears_delete");
        spriteWordCuttersDelete = Resources.Load<Sprite>("word_cutters_delete");
        spriteWordDrillDelete = Resources.Load<Sprite>("word_drill_delete");
        spriteWordReamerDelete = Resources.Load<Sprite>("word_reamer_delete");
        spriteWordHacksawDelete = Resources.Load<Sprite>("word_hacksaw_delete");
        spriteWordRivetDelete = Resources.Load<Sprite>("word_rivet_delete");
        spriteWordNutDelete = Resources.Load<Sprite>("word_nut_delete");
        spriteWordBoltDelete = Resources.Load<Sprite>("word_bolt_delete");
        spriteWordBladeDelete = Resources.Load<Sprite>("word_blade_delete");
        spriteWordUnitsDelete = Resources.Load<Sprite>("word_units_delete");
        spriteWordScrewsDelete = Resources.Load<Sprite>("word_screws_delete");
        spriteWordTapeMeasureDelete = Resources.Load<Sprite>("word_tapemeasure_delete");
        spriteWordHammerDelete = Resources.Load<Sprite>("word_hammer_delete");
        spriteWordKnifeDelete = Resources.Load<Sprite>("word_knife_delete");
        spriteWordToolboxDelete = Resources.Load<Sprite>("word_toolbox_delete");
        spriteWordWasherDelete = Resources.Load<Sprite>("word_washer_delete");
        spriteWordDriver = Resources.Load<Sprite>("word_driver");
        spriteWordSecretary = Resources.Load<Sprite>("word_secretary");
        spriteWordPoliceman = Resources.Load<Sprite>("word_policeman");
        spriteWordDirector = Resources.Load<Sprite>("word_director");
        spriteWordDesigner = Resources.Load<Sprite>("word_designer");
        spriteWordMusician = Resources.Load<Sprite>("word_musician");
        spriteWordGeologist = Resources.Load<Sprite>("word_geologist");
        spriteWordDetective = Resources.Load<Sprite>("word_detective");
        spriteWordEconomist = Resources.Load<Sprite>("word_economist");
        spriteWordPoet = Resources.Load<Sprite>("word_poet");
        spriteWordModel = Resources.Load<Sprite>("word_model");
        spriteWordProducer = Resources.Load<Sprite>("word_producer");
        spriteWordLawyer = Resources.Load<Sprite>("word_lawyer");
        spriteWordArtist = Resources.Load<Sprite>("word_artist");
        spriteWordBaker = Resources.Load<Sprite>("word_baker");
        spriteWordDoctor = Resources.Load<Sprite>("word_doctor");
        spriteWordNurse = Resources.Load<Sprite>("word_nurse");
        spriteWordDriverDelete = Resources.Load<Sprite>("word_driver_delete");
        spriteWordSecretaryDelete = Resources.Load<Sprite>("word_secretary_delete");
        spriteWordPolicemanDelete = Resources.Load<Sprite>("word_policeman_delete");
        spriteWordDirectorDelete = Resources.Load<Sprite>("word_director_delete");
        spriteWordDesignerDelete = Resources.Load<Sprite>("word_designer_delete");
        spriteWordMusicianDelete = Resources.Load<Sprite>("word_musician_delete");
        spriteWordGeologistDelete = Resources.Load<Sprite>("word_geologist_delete");
        spriteWordDetectiveDelete = Resources.Load<Sprite>("word_detective_delete");
        spriteWordEconomistDelete = Resources.Load<Sprite>("word_economist_delete");
        spriteWordPoetDelete = Resources.Load<Sprite>("word_poet_delete");
        spriteWordModelDelete = Resources.Load<Sprite>("word_model_delete");
        spriteWordProducerDelete = Resources.Load<Sprite>("word_producer_delete");
        spriteWordLawyerDelete = Resources.Load<Sprite>("word_lawyer_delete");
        spriteWordArtistDelete = Resources.Load<Sprite>("word_artist_delete");
        spriteWordBakerDelete = Resources.Load<Sprite>("word_baker_delete");
        spriteWordDoctorDelete = Resources.Load<Sprite>("word_doctor_delete");
        spriteWordNurseDelete = Resources.Load<Sprite>("word_nurse_delete");
    }

    /// <summary>
    /// Fetches the cell and word prefabs from Resources. Both must exist and carry WordChar or
    /// WordWord plus a SpriteRenderer, because CreateLevel reads those components straight after
    /// instantiating.
    /// </summary>
    public void LoadPrefab()
    {
        prefabWord = Resources.Load("PrefabWord") as GameObject;
        prefabChar = Resources.Load("PrefabChar") as GameObject;
    }

    /// <summary>
    /// Builds the level. It picks a level file from the player's current level, reads it into a
    /// character grid and word list, then spawns and positions one letter object per cell and one
    /// word object per entry.
    /// </summary>
    public void CreateLevel()
    {
        var levelID = 1;

        // Only player levels 16, 32 and 48 map to word levels 1, 2 and 3. Any other current level
        // keeps the initial value and loads word level 1.
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 16)
        {
            levelID = 1;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 32)
        {
            levelID = 2;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 48)
        {
            levelID = 3;
        }

        // Starts the music fade and clears the shared pause flag, so Update begins processing.
        UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(3);
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;

        // Emptied before refilling, so a repeated call does not keep earlier entries in the
        // completion check.
        wordObjectList.Clear();


        // Slots that ReadWordLevel does not write keep the default char value zero.
        // ChangeCharSprite ignores that value, so such a cell keeps the prefab's own sprite.
        char[,] charslots = new char[XNumber, YNumber];
        // Read Txt
        ReadWordLevel(levelID, ref charslots, ref wordList);

        // Create Char
        GameObject prefabObject = null;
        WordChar wordchar = null;
        float posx = 0.0f;
        float posy = 0.0f;

        // The outer counter y indexes columns, which is MapChar's first dimension (sized XNumber)
        // and the horizontal position. The inner x indexes rows and the vertical position.
        for (int y = 0; y < XNumber; y++)
        {
            for (int x = 0; x < YNumber; x++)
            {
                prefabObject = Instantiate(prefabChar);
                wordchar = prefabObject.GetComponent<WordChar>();
                wordchar.sr = prefabObject.GetComponent<SpriteRenderer>();
                // New cells start unselected; InitAllChar repaints them from this flag every
                // frame.
                wordchar.isHighlight = false;
                // Stores the letter and shows its plain sprite. ChangeChar skips both steps when
                // the cell already holds the same character.
                ChangeChar(wordchar, charslots[y, x]);

                // Centres the grid on zero, then offsets it. E.g. column 0, row 0 gives x = -48 *
                // 6 + 0 + 200 = -88 and y = -48 * 6 + 0 + 50 = -238, and each step adds 48.
                // XNumber / 2 is integer division, so an odd grid size would sit half a cell off
                // centre.
                posx = (-1) * CheckerWidth * (XNumber / 2) + y * CheckerWidth + CharOffsetX;
                posy = (-1) * CheckerWidth * (YNumber / 2) + x * CheckerWidth + CharOffsetY;
                wordchar.transform.position = new Vector3(posx, posy, 0);

                MapChar[y, x] = wordchar;
            }
        }

        // Create Word
        WordWord newWord = null;
        var iHeightOffset = 0;

        // Word objects are created in wordList order and appended to wordObjectList in that order,
        // which is also their bottom-to-top screen order.
        foreach (string word in wordList)
        {
            prefabObject = Instantiate(prefabWord);

            newWord = prefabObject.GetComponent<WordWord>();
            newWord.sr = prefabObject.GetComponent<SpriteRenderer>();

            // Spaces are removed and the text lower-cased so it matches both the sprite keys in
            // ChangeWordSprite and the lower-cased letters read in TestSelection; e.g. "Sea
            // Turtle" becomes "seaturtle".
            ChangeWord(newWord, word.Replace(" ", string.Empty).ToLower());
            newWord.wordText = word.Replace(" ", string.Empty).ToLower();

            posx = WordOffsetX;
            // Each entry sits WordHeight above the previous one: -255, -220, -185 and so on.
            posy = WordOffsetY + iHeightOffset * WordHeight;

            prefabObject.transform.position = new Vector3(posx, posy, 0);

            iHeightOffset++;
            wordObjectList.Add(newWord);
        }
    }

    /// <summary>
    /// Parses a level text asset of key=value lines: lineN gives the letters for row N, and word
    /// adds an entry to the word list. Both outputs are filled in place through the ref parameters.
    /// The grid is not cleared first, so rows missing from the file keep whatever the caller's
    /// array held.
    /// </summary>
    public void ReadWordLevel(int levelID, ref char[,] charslots, ref List<string> wordList)
    {
        wordList.Clear();

        // Loads Resources/Level/word-level plus the id, e.g. word-level2 for id 2. A missing asset
        // yields null, and the text access below then throws.
        string resLevel = "Level/word-level" + levelID;
        TextAsset binAsset = Resources.Load(resLevel, typeof(TextAsset)) as TextAsset;


        // Splitting on every newline form handles Windows, old Mac and Unix line endings.
        // RemoveEmptyEntries drops blank lines, and the Trim check below skips whitespace-only
        // ones.
        string[] lineArray = binAsset.text.Split(new string[] { System.Environment.NewLine, "\r\n", "\r", "\n" },
            System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string line in lineArray)
        {
            string content = line.Trim();
            if (content == string.Empty)
            {
                continue;
            }

            // Only the first two pieces are used, so a value containing another = is cut at it. A
            // recognised key with no = at all has no s[1] and throws.
            string[] s = content.Split('=');

            // -1 marks a line that is not a grid row; only the lineN branches change it.
            var line0 = -1;
            var word = string.Empty;

            // Keys are compared after trimming, so "line3 = ..." and "line3=..." both work.
            // Unknown keys are ignored, and if a row key appears twice, the later line overwrites
            // the earlier one.
            if (s[0].Trim() == "line0")
            {
                line0 = 0;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line1")
            {
                line0 = 1;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line2")
            {
                line0 = 2;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line3")
            {
                line0 = 3;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line4")
            {
                line0 = 4;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line5")
            {
                line0 = 5;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line6")
            {
                line0 = 6;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line7")
            {
                line0 = 7;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line8")
            {
                line0 = 8;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line9")
            {
                line0 = 9;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line10")
            {
                line0 = 10;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "line11")
            {
                line0 = 11;
                word = s[1].Trim();
            }
            else if (s[0].Trim() == "word")
            {
                // Word entries keep their original case and spaces here; CreateLevel normalises
                // them later.
                wordList.Add(s[1].Trim());
            }

            // Copies exactly XNumber characters from the row text, character i going to column i
            // of that row. E.g. line3 = ABCDEFGHIJKL puts A in charslots[0,3] and L in
            // charslots[11,3]. A shorter row throws IndexOutOfRangeException, extra characters are
            // ignored, and only capital A to Z get sprites.
            if (line0 != -1)
            {
                for (int i = 0; i < XNumber; i++)
                {
                    charslots[i, line0] = word[i];
                }
            }
        }
    }

    /// <summary>
    /// Sets the cell's sprite from a capital letter and the highlight flag. Any other character,
    /// including lower-case letters, matches no branch and leaves the current sprite unchanged. It
    /// only draws and does not change the cell's isHighlight flag.
    /// </summary>
    public void ChangeCharSprite(WordChar wordchar, char chartext, bool ishighlight)
    {
        if (ishighlight)
        {
            if (chartext == 'A')
            {
                wordchar.sr.sprite = spriteCharHightlightA;
            }
            else if (chartext == 'B')
            {
                wordchar.sr.sprite = spriteCharHightlightB;
            }
            else if (chartext == 'C')
            {
                wordchar.sr.sprite = spriteCharHightlightC;
            }
            else if (chartext == 'D')
            {
                wordchar.sr.sprite = spriteCharHightlightD;
            }
            else if (chartext == 'E')
            {
                wordchar.sr.sprite = spriteCharHightlightE;
            }
            else if (chartext == 'F')
            {
                wordchar.sr.sprite = spriteCharHightlightF;
            }
            else if (chartext == 'G')
            {
                wordchar.sr.sprite = spriteCharHightlightG;
            }
            else if (chartext == 'H')
            {
                wordchar.sr.sprite = spriteCharHightlightH;
            }
            else if (chartext == 'I')
            {
                wordchar.sr.sprite = spriteCharHightlightI;
            }
            else if (chartext == 'J')
            {
                wordchar.sr.sprite = spriteCharHightlightJ;
            }
            else if (chartext == 'K')
            {
                wordchar.sr.sprite = spriteCharHightlightK;
            }
            else if (chartext == 'L')
            {
                wordchar.sr.sprite = spriteCharHightlightL;
            }
            else if (chartext == 'M')
            {
                wordchar.sr.sprite = spriteCharHightlightM;
            }
            else if (chartext == 'N')
            {
                wordchar.sr.sprite = spriteCharHightlightN;
            }
            else if (chartext == 'O')
            {
                wordchar.sr.sprite = spriteCharHightlightO;
            }
            else if (chartext == 'P')
            {
                wordchar.sr.sprite = spriteCharHightlightP;
            }
            else if (chartext == 'Q')
            {
                wordchar.sr.sprite = spriteCharHightlightQ;
            }
            else if (chartext == 'R')
            {
                wordchar.sr.sprite = spriteCharHightlightR;
            }
            else if (chartext == 'S')
            {
                wordchar.sr.sprite = spriteCharHightlightS;
            }
            else if (chartext == 'T')
            {
                wordchar.sr.sprite = spriteCharHightlightT;
            }
            else if (chartext == 'U')
            {
                wordchar.sr.sprite = spriteCharHightlightU;
            }
            else if (chartext == 'V')
            {
                wordchar.sr.sprite = spriteCharHightlightV;
            }
            else if (chartext == 'W')
            {
                wordchar.sr.sprite = spriteCharHightlightW;
            }
            else if (chartext == 'X')
            {
                wordchar.sr.sprite = spriteCharHightlightX;
            }
            else if (chartext == 'Y')
            {
                wordchar.sr.sprite = spriteCharHightlightY;
            }
            else if (chartext == 'Z')
            {
                wordchar.sr.sprite = spriteCharHightlightZ;
            }
        }
        else
        {
            if (chartext == 'A')
            {
                wordchar.sr.sprite = spriteCharA;
            }
            else if (chartext == 'B')
            {
                wordchar.sr.sprite = spriteCharB;
            }
            else if (chartext == 'C')
            {
                wordchar.sr.sprite = spriteCharC;
            }
            else if (chartext == 'D')
            {
                wordchar.sr.sprite = spriteCharD;
            }
            else if (chartext == 'E')
            {
                wordchar.sr.sprite = spriteCharE;
            }
            else if (chartext == 'F')
            {
                wordchar.sr.sprite = spriteCharF;
            }
            else if (chartext == 'G')
            {
                wordchar.sr.sprite = spriteCharG;
            }
            else if (chartext == 'H')
            {
                wordchar.sr.sprite = spriteCharH;
            }
            else if (chartext == 'I')
            {
                wordchar.sr.sprite = spriteCharI;
            }
            else if (chartext == 'J')
            {
                wordchar.sr.sprite = spriteCharJ;
            }
            else if (chartext == 'K')
            {
                wordchar.sr.sprite = spriteCharK;
            }
            else if (chartext == 'L')
            {
                wordchar.sr.sprite = spriteCharL;
            }
            else if (chartext == 'M')
            {
                wordchar.sr.sprite = spriteCharM;
            }
            else if (chartext == 'N')
            {
                wordchar.sr.sprite = spriteCharN;
            }
            else if (chartext == 'O')
            {
                wordchar.sr.sprite = spriteCharO;
            }
            else if (chartext == 'P')
            {
                wordchar.sr.sprite = spriteCharP;
            }
            else if (chartext == 'Q')
            {
                wordchar.sr.sprite = spriteCharQ;
            }
            else if (chartext == 'R')
            {
                wordchar.sr.sprite = spriteCharR;
            }
            else if (chartext == 'S')
            {
                wordchar.sr.sprite = spriteCharS;
            }
            else if (chartext == 'T')
            {
                wordchar.sr.sprite = spriteCharT;
            }
            else if (chartext == 'U')
            {
                wordchar.sr.sprite = spriteCharU;
            }
            else if (chartext == 'V')
            {
                wordchar.sr.sprite = spriteCharV;
            }
            else if (chartext == 'W')
            {
                wordchar.sr.sprite = spriteCharW;
            }
            else if (chartext == 'X')
            {
                wordchar.sr.sprite = spriteCharX;
            }
            else if (chartext == 'Y')
            {
                wordchar.sr.sprite = spriteCharY;
            }
            else if (chartext == 'Z')
            {
                wordchar.sr.sprite = spriteCharZ;
            }
        }
    }

    /// <summary>
    /// Changes a cell's letter and resets it to the plain sprite. If the cell already has this
    /// letter, it returns early and does not touch the sprite either.
    /// </summary>
    public void ChangeChar(WordChar wordchar, char chartext)
    {
        if (wordchar.charText == chartext)
        {
            return;
        }

        wordchar.charText = chartext;
        ChangeCharSprite(wordchar, chartext, false);
    }

    /// <summary>
    /// Stores a word object's text and shows its plain sprite, doing nothing if the text is
    /// unchanged.
    /// </summary>
    public void ChangeWord(WordWord wword, string wordtext)
    {
        if (wword.wordText == wordtext)
        {
            return;
        }

        wword.wordText = wordtext;
        ChangeWordSprite(wword, wordtext, false);
    }

    /// <summary>
    /// Chooses the plain or _delete sprite for a word by comparing its lower-cased text with each
    /// known word. Text that matches none of them leaves the sprite as it was, but that word still
    /// counts toward completion.
    /// </summary>
    public void ChangeWordSprite(WordWord wword, string wordtext, bool isdeleted)
    {
        if (isdeleted)
        {
            if (wordtext.ToLower() == "apple")
            {
                wword.sr.sprite = spriteWordAppleDelete;
            }
            else if (wordtext.ToLower() == "pear")
            {
                wword.sr.sprite = spriteWordPearDelete;
            }
            else if (wordtext.ToLower() == "peach")
            {
                wword.sr.sprite = spriteWordPeachDelete;
            }
            else if (wordtext.ToLower() == "grape")
            {
                wword.sr.sprite = spriteWordGrapeDelete;
            }
            else if (wordtext.ToLower() == "banana")
            {
                wword.sr.sprite = spriteWordBananaDelete;
            }
            else if (wordtext.ToLower() == "pineapple")
            {
                wword.sr.sprite = spriteWordPineappleDelete;
            }
            else if (wordtext.ToLower() == "watermelon")
            {
                wword.sr.sprite = spriteWordWatermelonDelete;
            }
            else if (wordtext.ToLower() == "orange")
            {
                wword.sr.sprite = spriteWordOrangeDelete;
            }
            else if (wordtext.ToLower() == "lemon")
            {
                wword.sr.sprite = spriteWordLemonDelete;
            }
            else if (wordtext.ToLower() == "mango")
            {
                wword.sr.sprite = spriteWordMangoDelete;
            }
            else if (wordtext.ToLower() == "strawberry")
            {
                wword.sr.sprite = spriteWordStrawberryDelete;
            }
            else if (wordtext.ToLower() == "coconut")
            {
                wword.sr.sprite = spriteWordCoconutDelete;
            }
            else if (wordtext.ToLower() == "pomegranate")
            {
                wword.sr.sprite = spriteWordPomegranateDelete;
            }
            else if (wordtext.ToLower() == "cherry")
            {
                wword.sr.sprite = spriteWordCherryDelete;
            }
            else if (wordtext.ToLower() == "plum")
            {
                wword.sr.sprite = spriteWordPlumDelete;
            }
            else if (wordtext.ToLower() == "persimmon")
            {
                wword.sr.sprite = spriteWordPersimmonDelete;
            }
            else if (wordtext.ToLower() == "walnut")
            {
                wword.sr.sprite = spriteWordWalnutDelete;
            }
            else if (wordtext.ToLower() == "elephant")
            {
                wword.sr.sprite = spriteWordElephantDelete;
            }
            else if (wordtext.ToLower() == "eagle")
            {
                wword.sr.sprite = spriteWordEagleDelete;
            }
            else if (wordtext.ToLower() == "ladybird")
            {
                wword.sr.sprite = spriteWordLadybirdDelete;
            }
            else if (wordtext.ToLower() == "monkey")
            {
                wword.sr.sprite = spriteWordMonkeyDelete;
            }
            else if (wordtext.ToLower() == "mosquito")
            {
                wword.sr.sprite = spriteWordMosquitoDelete;
            }
            else if (wordtext.ToLower() == "goose")
            {
                wword.sr.sprite = spriteWordGooseDelete;
            }
            else if (wordtext.ToLower() == "camel")
            {
                wword.sr.sprite = spriteWordCamelDelete;
            }
            else if (wordtext.ToLower() == "snake")
            {
                wword.sr.sprite = spriteWordSnakeDelete;
            }
            else if (wordtext.ToLower() == "seaturtle")
            {
                wword.sr.sprite = spriteWordSeaTurtleDelete;
            }
            else if (wordtext.ToLower() == "whale")
            {
                wword.sr.sprite = spriteWordWhaleDelete;
            }
            else if (wordtext.ToLower() == "zebra")
            {
                wword.sr.sprite = spriteWordZebraDelete;
            }
            else if (wordtext.ToLower() == "sheep")
            {
                wword.sr.sprite = spriteWordSheepDelete;
            }
            else if (wordtext.ToLower() == "snail")
            {
                wword.sr.sprite = spriteWordSnailDelete;
            }
            else if (wordtext.ToLower() == "dragonfly")
            {
                wword.sr.sprite = spriteWordDragonflyDelete;
            }
            else if (wordtext.ToLower() == "dolphin")
            {
                wword.sr.sprite = spriteWordDolphinDelete;
            }
            else if (wordtext.ToLower() == "beetle")
            {
                wword.sr.sprite = spriteWordBeetleDelete;
            }
            else if (wordtext.ToLower() == "grasshopper")
            {
                wword.sr.sprite = spriteWordGrasshopperDelete;
            }
            else if (wordtext.ToLower() == "wrench")
            {
                wword.sr.sprite = spriteWordWrenchDelete;
            }
            else if (wordtext.ToLower() == "shears")
            {
                wword.sr.sprite = spriteWordShearsDelete;
            }
            else if (wordtext.ToLower() == "cutters")
            {
                wword.sr.sprite = spriteWordCuttersDelete;
            }
            else if (wordtext.ToLower() == "drill")
            {
                wword.sr.sprite = spriteWordDrillDelete;
            }
            else if (wordtext.ToLower() == "reamer")
            {
                wword.sr.sprite = spriteWordReamerDelete;
            }
            else if (wordtext.ToLower() == "hacksaw")
            {
                wword.sr.sprite = spriteWordHacksawDelete;
            }
            else if (wordtext.ToLower() == "rivet")
            {
                wword.sr.sprite = spriteWordRivetDelete;
            }
            else if (wordtext.ToLower() == "nut")
            {
                wword.sr.sprite = spriteWordNutDelete;
            }
            else if (wordtext.ToLower() == "bolt")
            {
                wword.sr.sprite = spriteWordBoltDelete;
            }
            else if (wordtext.ToLower() == "blade")
            {
                wword.sr.sprite = spriteWordBladeDelete;
            }
            else if (wordtext.ToLower() == "units")
            {
                wword.sr.sprite = spriteWordUnitsDelete;
            }
            else if (wordtext.ToLower() == "screws")
            {
                wword.sr.sprite = spriteWordScrewsDelete;
            }
            else if (wordtext.ToLower() == "tapemeasure")
            {
                wword.sr.sprite = spriteWordTapeMeasureDelete;
            }
            else if (wordtext.ToLower() == "hammer")
            {
                wword.sr.sprite = spriteWordHammerDelete;
            }
            else if (wordtext.ToLower() == "knife")
            {
                wword.sr.sprite = spriteWordKnifeDelete;
            }
            else if (wordtext.ToLower() == "toolbox")
            {
                wword.sr.sprite = spriteWordToolboxDelete;
            }
            else if (wordtext.ToLower() == "washer")
            {
                wword.sr.sprite = spriteWordWasherDelete;
            }
            else if (wordtext.ToLower() == "driver")
            {
                wword.sr.sprite = spriteWordDriverDelete;
            }
            else if (wordtext.ToLower() == "secretary")
            {
                wword.sr.sprite = spriteWordSecretaryDelete;
            }
            else if (wordtext.ToLower() == "policeman")
            {
                wword.sr.sprite = spriteWordPolicemanDelete;
            }
            else if (wordtext.ToLower() == "director")
            {
                wword.sr.sprite = spriteWordDirectorDelete;
            }
            else if (wordtext.ToLower() == "designer")
            {
                wword.sr.sprite = spriteWordDesignerDelete;
            }
            else if (wordtext.ToLower() == "musician")
            {
                wword.sr.sprite = spriteWordMusicianDelete;
            }
            else if (wordtext.ToLower() == "geologist")
            {
                wword.sr.sprite = spriteWordGeologistDelete;
            }
            else if (wordtext.ToLower() == "detective")
            {
                wword.sr.sprite = spriteWordDetectiveDelete;
            }
            else if (wordtext.ToLower() == "economist")
            {
                wword.sr.sprite = spriteWordEconomistDelete;
            }
            else if (wordtext.ToLower() == "poet")
            {
                wword.sr.sprite = spriteWordPoetDelete;
            }
            else if (wordtext.ToLower() == "model")
            {
                wword.sr.sprite = spriteWordModelDelete;
            }
            else if (wordtext.ToLower() == "producer")
            {
                wword.sr.sprite = spriteWordProducerDelete;
            }
            else if (wordtext.ToLower() == "lawyer")
            {
                wword.sr.sprite = spriteWordLawyerDelete;
            }
            else if (wordtext.ToLower() == "artist")
            {
                wword.sr.sprite = spriteWordArtistDelete;
            }
            else if (wordtext.ToLower() == "baker")
            {
                wword.sr.sprite = spriteWordBakerDelete;
            }
            else if (wordtext.ToLower() == "doctor")
            {
                wword.sr.sprite = spriteWordDoctorDelete;
            }
            else if (wordtext.ToLower() == "nurse")
            {
                wword.sr.sprite = spriteWordNurseDelete;
            }
        }
        else
        {
            if (wordtext.ToLower() == "apple")
            {
                wword.sr.sprite = spriteWordApple;
            }
            else if (wordtext.ToLower() == "pear")
            {
                wword.sr.sprite = spriteWordPear;
            }
            else if (wordtext.ToLower() == "peach")
            {
                wword.sr.sprite = spriteWordPeach;
            }
            else if (wordtext.ToLower() == "grape")
            {
                wword.sr.sprite = spriteWordGrape;
            }
            else if (wordtext.ToLower() == "banana")
            {
                wword.sr.sprite = spriteWordBanana;
            }
            else if (wordtext.ToLower() == "pineapple")
            {
                wword.sr.sprite = spriteWordPineapple;
            }
            else if (wordtext.ToLower() == "watermelon")
            {
                wword.sr.sprite = spriteWordWatermelon;
            }
            else if (wordtext.ToLower() == "orange")
            {
                wword.sr.sprite = spriteWordOrange;
            }
            else if (wordtext.ToLower() == "lemon")
            {
                wword.sr.sprite = spriteWordLemon;
            }
            else if (wordtext.ToLower() == "mango")
            {
                wword.sr.sprite = spriteWordMango;
            }
            else if (wordtext.ToLower() == "strawberry")
            {
                wword.sr.sprite = spriteWordStrawberry;
            }
            else if (wordtext.ToLower() == "coconut")
            {
                wword.sr.sprite = spriteWordCoconut;
            }
            else if (wordtext.ToLower() == "pomegranate")
            {
                wword.sr.sprite = spriteWordPomegranate;
            }
            else if (wordtext.ToLower() == "cherry")
            {
                wword.sr.sprite = spriteWordCherry;
            }
            else if (wordtext.ToLower() == "plum")
            {
                wword.sr.sprite = spriteWordPlum;
            }
            else if (wordtext.ToLower() == "persimmon")
            {
                wword.sr.sprite = spriteWordPersimmon;
            }
            else if (wordtext.ToLower() == "walnut")
            {
                wword.sr.sprite = spriteWordWalnut;
            }
            else if (wordtext.ToLower() == "elephant")
            {
                wword.sr.sprite = spriteWordElephant;
            }
            else if (wordtext.ToLower() == "eagle")
            {
                wword.sr.sprite = spriteWordEagle;
            }
            else if (wordtext.ToLower() == "ladybird")
            {
                wword.sr.sprite = spriteWordLadybird;
            }
            else if (wordtext.ToLower() == "monkey")
            {
                wword.sr.sprite = spriteWordMonkey;
            }
            else if (wordtext.ToLower() == "mosquito")
            {
                wword.sr.sprite = spriteWordMosquito;
            }
            else if (wordtext.ToLower() == "goose")
            {
                wword.sr.sprite = spriteWordGoose;
            }
            else if (wordtext.ToLower() == "camel")
            {
                wword.sr.sprite = spriteWordCamel;
            }
            else if (wordtext.ToLower() == "snake")
            {
                wword.sr.sprite = spriteWordSnake;
            }
            else if (wordtext.ToLower() == "seaturtle")
            {
                wword.sr.sprite = spriteWordSeaTurtle;
            }
            else if (wordtext.ToLower() == "whale")
            {
                wword.sr.sprite = spriteWordWhale;
            }
            else if (wordtext.ToLower() == "zebra")
            {
                wword.sr.sprite = spriteWordZebra;
            }
            else if (wordtext.ToLower() == "sheep")
            {
                wword.sr.sprite = spriteWordSheep;
            }
            else if (wordtext.ToLower() == "snail")
            {
                wword.sr.sprite = spriteWordSnail;
            }
            else if (wordtext.ToLower() == "dragonfly")
            {
                wword.sr.sprite = spriteWordDragonfly;
            }
            else if (wordtext.ToLower() == "dolphin")
            {
                wword.sr.sprite = spriteWordDolphin;
            }
            else if (wordtext.ToLower() == "beetle")
            {
                wword.sr.sprite = spriteWordBeetle;
            }
            else if (wordtext.ToLower() == "grasshopper")
            {
                wword.sr.sprite = spriteWordGrasshopper;
            }
            else if (wordtext.ToLower() == "wrench")
            {
                wword.sr.sprite = spriteWordWrench;
            }
            else if (wordtext.ToLower() == "shears")
            {
                wword.sr.sprite = spriteWordShears;
            }
            else if (wordtext.ToLower() == "cutters")
            {
                wword.sr.sprite = spriteWordCutters;
            }
            else if (wordtext.ToLower() == "drill")
            {
                wword.sr.sprite = spriteWordDrill;
            }
            else if (wordtext.ToLower() == "reamer")
            {
                wword.sr.sprite = spriteWordReamer;
            }
            else if (wordtext.ToLower() == "hacksaw")
            {
                wword.sr.sprite = spriteWordHacksaw;
            }
            else if (wordtext.ToLower() == "rivet")
            {
                wword.sr.sprite = spriteWordRivet;
            }
            else if (wordtext.ToLower() == "nut")
            {
                wword.sr.sprite = spriteWordNut;
            }
            else if (wordtext.ToLower() == "bolt")
            {
                wword.sr.sprite = spriteWordBolt;
            }
            else if (wordtext.ToLower() == "blade")
            {
                wword.sr.sprite = spriteWordBlade;
            }
            else if (wordtext.ToLower() == "units")
            {
                wword.sr.sprite = spriteWordUnits;
            }
            else if (wordtext.ToLower() == "screws")
            {
                wword.sr.sprite = spriteWordScrews;
            }
            else if (wordtext.ToLower() == "tapemeasure")
            {
                wword.sr.sprite = spriteWordTapeMeasure;
            }
            else if (wordtext.ToLower() == "hammer")
            {
                wword.sr.sprite = spriteWordHammer;
            }
            else if (wordtext.ToLower() == "knife")
            {
                wword.sr.sprite = spriteWordKnife;
            }
            else if (wordtext.ToLower() == "toolbox")
            {
                wword.sr.sprite = spriteWordToolbox;
            }
            else if (wordtext.ToLower() == "washer")
            {
                wword.sr.sprite = spriteWordWasher;
            }
            else if (wordtext.ToLower() == "driver")
            {
                wword.sr.sprite = spriteWordDriver;
            }
            else if (wordtext.ToLower() == "secretary")
            {
                wword.sr.sprite = spriteWordSecretary;
            }
            else if (wordtext.ToLower() == "policeman")
            {
                wword.sr.sprite = spriteWordPoliceman;
            }
            else if (wordtext.ToLower() == "director")
            {
                wword.sr.sprite = spriteWordDirector;
            }
            else if (wordtext.ToLower() == "designer")
            {
                wword.sr.sprite = spriteWordDesigner;
            }
            else if (wordtext.ToLower() == "musician")
            {
                wword.sr.sprite = spriteWordMusician;
            }
            else if (wordtext.ToLower() == "geologist")
            {
                wword.sr.sprite = spriteWordGeologist;
            }
            else if (wordtext.ToLower() == "detective")
            {
                wword.sr.sprite = spriteWordDetective;
            }
            else if (wordtext.ToLower() == "economist")
            {
                wword.sr.sprite = spriteWordEconomist;
            }
            else if (wordtext.ToLower() == "poet")
            {
                wword.sr.sprite = spriteWordPoet;
            }
            else if (wordtext.ToLower() == "model")
            {
                wword.sr.sprite = spriteWordModel;
            }
            else if (wordtext.ToLower() == "producer")
            {
                wword.sr.sprite = spriteWordProducer;
            }
            else if (wordtext.ToLower() == "lawyer")
            {
                wword.sr.sprite = spriteWordLawyer;
            }
            else if (wordtext.ToLower() == "artist")
            {
                wword.sr.sprite = spriteWordArtist;
            }
            else if (wordtext.ToLower() == "baker")
            {
                wword.sr.sprite = spriteWordBaker;
            }
            else if (wordtext.ToLower() == "doctor")
            {
                wword.sr.sprite = spriteWordDoctor;
            }
            else if (wordtext.ToLower() == "nurse")
            {
                wword.sr.sprite = spriteWordNurse;
            }
        }
    }


    #region
    /// <summary>
    /// Handles one frame of input: a debug shortcut, then press, release and drag in that order.
    /// Because MouseUp clears bMouseDown before MouseMove runs, the release frame draws no preview.
    /// </summary>
    public void UserInput()
    {

        // F2 finishes the level at once, but only in ConfigManager debug mode or for players
        // PlayerManager flags as cheat users. It bypasses both the found-word check and the
        // completion delay.
        if ((UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode == true)
            || (UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser() == true))
        {
            if (Input.GetKeyUp(KeyCode.F2))
            {
                LevelComplete();
            }
        }


        MouseDown();

        MouseUp();

        MouseMove();
    }

    /// <summary>
    /// On the frame the left button goes down, looks for a collider under the cursor and, if one is
    /// found, starts a drag from that collider's centre.
    /// </summary>
    public void MouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(pos);
            // Takes the camera ray's origin as the world point under the cursor and casts a
            // one-unit 2D ray downward from it, so the hit is a collider at or just below that
            // point. Any 2D collider counts, not only letter cells.
            RaycastHit2D hitup = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), -Vector2.up, 1f);

            if (hitup.collider)
            {
                bMouseDown = true;
                // Snaps the start to the hit collider's transform position, the cell centre,
                // instead of the exact cursor point.
                startPoint = hitup.collider.transform.position;
            }
        }
    }

    /// <summary>
    /// On release after a valid press, takes the collider under the cursor as the drag end. If the
    /// drag runs in an allowed direction, it tests the cells in between for a word.
    /// </summary>
    public void MouseUp()
    {
        if (Input.GetMouseButtonUp(0) && bMouseDown)
        {
            Vector3 pos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit2D hitup = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), -Vector2.up, 1f);

            if (hitup.collider)
            {
                endPoint = hitup.collider.transform.position;

                // Vector2.Angle gives the unsigned angle to the right direction, from 0 to 180. Up
                // and down both give 90, up-right and down-right both give 45, and up-left and
                // down-left give 135. E.g. a drag three cells right and three up is (144, 144),
                // which is 45.
                var angle = Vector2.Angle(endPoint - startPoint, Vector2.right);

                // Angles are compared for exact equality, so a drag qualifies only when the
                // computed angle is exactly one of these five values. Any other drag is dropped
                // without feedback.
                if (((angle == 0) || (angle == 45) || (angle == 90) || (angle == 135) || (angle == 180)))
                {
                    TestSelection();
                }
            }

            // Cleared whether or not the release was over a collider, so a drag that ends off the
            // grid is simply abandoned.
            bMouseDown = false;
        }
    }

    /// <summary>
    /// Reads the letters along the drag and lower-cases them. If they spell a word not yet found,
    /// it strikes that word out and makes the touched cells stay highlighted.
    /// </summary>
    public void TestSelection()
    {
        List<WordChar> charList = new List<WordChar>();
        charList.Clear();

        string wordText = string.Empty;
        // Casts from the start cell centre toward the end cell centre over exactly their distance;
        // each hit is expected to carry a WordChar.
        RaycastHit2D[] hits = Physics2D.RaycastAll(startPoint, endPoint - startPoint, Vector3.Distance(startPoint, endPoint));
        for (int i = 0, count = hits.Length; i < count; i++)
        {
            var h = hits[i];
            var wordchar = h.collider.GetComponent<WordChar>();

            // Letters are joined in the order RaycastAll returns the hits, and the result must
            // equal a word's stored text exactly. A drag that also covers extra cells produces a
            // longer string and matches nothing.
            wordText += wordchar.charText;
            charList.Add(wordchar);
        }

        WordWord deletedWord = null;

        // Grid letters are capitals, while word texts were lower-cased in CreateLevel, so both
        // sides are compared in lower case.
        wordText = wordText.ToLower();

        // Takes the first word with this text that is not yet deleted. A word listed twice needs
        // two separate drags, and dragging over an already found single word finds nothing.
        foreach (var wordobject in wordObjectList)
        {
            if (wordobject.isDeleted)
            {
                continue;
            }

            if (wordobject.wordText == wordText)
            {

                deletedWord = wordobject;
                break;
            }
        }

        // Cells keep a highlight only on a match. Otherwise nothing persists, and the next
        // InitAllChar removes the preview.
        if (deletedWord != null)
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayItemFound();
            DeleteWord(deletedWord);

            WordChar wordchar = null;
            for (int i = 0, count = charList.Count; i < count; i++)
            {
                wordchar = charList[i];
                // Setting the flag, not just the sprite, is what makes InitAllChar keep these
                // cells highlighted from now on.
                wordchar.isHighlight = true;
            }
        }
    }

    /// <summary>
    /// Marks the word found and swaps in its _delete sprite. CheckLevelComplete reads isDeleted
    /// later in the same Update, so finding the last word starts the completion delay on that
    /// frame.
    /// </summary>
    public void DeleteWord(WordWord deletedWord)
    {
        deletedWord.isDeleted = true;
        ChangeWordSprite(deletedWord, deletedWord.wordText, true);
    }

    /// <summary>
    /// While a drag is active, moves the end to the collider under the cursor and previews the
    /// cells in between when the direction is allowed. If the cursor is over no collider, endPoint
    /// keeps its previous value, but nothing is drawn this frame.
    /// </summary>
    public void MouseMove()
    {
        if (bMouseDown)
        {
            Vector3 pos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit2D hitup = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), -Vector2.up, 1f);

            if (hitup.collider)
            {
                endPoint = hitup.collider.transform.position;

                var angle = Vector2.Angle(endPoint - startPoint, Vector2.right);

                if (((angle == 0) || (angle == 45) || (angle == 90) || (angle == 135) || (angle == 180)))
                {
                    HighlightSelection();
                }
            }
        }
    }

    /// <summary>
    /// Draws the highlight sprite on every cell the start-to-end ray crosses, without setting
    /// isHighlight, so the preview lasts only until the next frame's InitAllChar.
    /// </summary>
    public void HighlightSelection()
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(startPoint, endPoint - startPoint, Vector3.Distance(startPoint, endPoint));
        for (int i = 0, count = hits.Length; i < count; i++)
        {
            var h = hits[i];
            var wordchar = h.collider.GetComponent<WordChar>();
            ChangeCharSprite(wordchar, wordchar.charText, true);
        }
    }

    /// <summary>
    /// Returns false at the first word not yet found and true otherwise, including when the list is
    /// empty.
    /// </summary>
    public bool CheckLevelComplete()
    {
        foreach (var wordobject in wordObjectList)
        {
            if (!wordobject.isDeleted)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Plays the completion sound, marks the level cleared and switches the panel to show only
    /// Continue. It does not check isCleared, so every call, whether from the coroutine, F2 or
    /// ButtonSkipClicked, plays the sound again.
    /// </summary>
    public void LevelComplete()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();

        isCleared = true;

        UITimePanel.SetActive(false);
        UIDescription.SetActive(false);
        UIButtonContinue.SetActive(true);
        UIButtonMenu.SetActive(false);
        UIButtonSkip.SetActive(false);
    }

    /// <summary>
    /// Completes the level without marking any word found. The panel changes at once, with no 1.5
    /// second delay.
    /// </summary>
    public void ButtonSkipClicked()
    {
        LevelComplete();
    }
    #endregion
}
