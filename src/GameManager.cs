/*
 * Runs a match-three minigame on a 14 by 8 board of squares, each of which can hold a tile with a
 * type and a colour. Start builds the UI, loads prefabs, lays out the squares and fills each
 * square with a tile. While the level is neither paused nor cleared, Update runs a fixed pipeline
 * every frame: find matching runs, delete them, start tiles falling into emptied squares, move
 * them, land them, spawn new tiles above emptied columns, animate player swaps, read input, count
 * down the skip timer and test for completion. All steps share MapChecker, where each square's
 * state (Candy, Animated or Empty) and tile reference must agree with each tile's CandyMove and
 * IndexX/IndexY. Clearing a tile steps its square's colour down toward White, and the level ends
 * once every square is settled and none of the listed colours remains.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Board size in columns and rows. MapChecker and HasReplacement are sized from these when the
    /// component is constructed, so later changes to them do not resize those arrays.
    /// </summary>
    public static int XNumber = 14;
    public static int YNumber = 8;
    /// <summary>
    /// Spacing between neighbouring square centres in world units. It is also the cell size used to
    /// turn a world position back into a column or row index.
    /// </summary>
    public static int CheckerWidth = 72;

    /// <summary>
    /// Set by LevelComplete; once true, Update skips the whole pipeline, including input.
    /// </summary>
    private bool isCleared;
    /// <summary>
    /// Set when the skip timer runs out; from then on ProcessSkip returns at once.
    /// </summary>
    private bool isShowSkip;

    /// <summary>
    /// Replaced by LoadPrefab at start-up.
    /// </summary>
    public GameObject prefabChecker;
    public GameObject prefabCandy;
    public GameObject prefabEffectWhiteExplode;
    public GameObject prefabEffectBlueExplode;

    /// <summary>
    /// Replaced by InitUI with children found under the puzzle level panel.
    /// </summary>
    public GameObject UIDescription;
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;

    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    public Text textTimer;

    /// <summary>
    /// Seconds left before the skip button appears. InitUI overwrites it with the configured skip
    /// time, so 30 only holds before InitUI runs.
    /// </summary>
    private float timeLeft = 30;

    /// <summary>
    /// Square sprites; CreateChecker and ExplodeMap pick one to match a square's CheckerColor. None
    /// of the sprite fields is assigned anywhere in this class.
    /// </summary>
    public Sprite SpriteCheckerWhite;
    public Sprite SpriteCheckerBlue;
    public Sprite SpriteCheckerGreen;
    public Sprite SpriteCheckerYellow;
    public Sprite SpriteCheckerRed;

    public Sprite SpriteRabbitWhite;
    public Sprite SpriteRabbitBlue;
    public Sprite SpriteRabbitGreen;
    public Sprite SpriteRabbitYellow;
    public Sprite SpriteRabbitRed;

    public Sprite SpriteDogWhite;
    public Sprite SpriteDogBlue;
    public Sprite SpriteDogGreen;
    public Sprite SpriteDogYellow;
    public Sprite SpriteDogRed;

    public Sprite SpriteSnailWhite;
    public Sprite SpriteSnailBlue;
    public Sprite SpriteSnailGreen;
    public Sprite SpriteSnailYellow;
    public Sprite SpriteSnailRed;

    public Sprite SpritePegionWhite;
    public Sprite SpritePegionBlue;
    public Sprite SpritePegionGreen;
    public Sprite SpritePegionYellow;
    public Sprite SpritePegionRed;

    public Sprite SpriteFishWhite;
    public Sprite SpriteFishBlue;
    public Sprite SpriteFishGreen;
    public Sprite SpriteFishYellow;
    public Sprite SpriteFishRed;

    // 询贸 祉螳 3 - 磐 曹檜
    private List<Candy> tmpCandyList;
    /// <summary>
    /// Tiles found in runs of three or more. Check3Candy rebuilds it and DeleteMatchedCandy
    /// consumes it in the same Update.
    /// </summary>
    private List<Candy> matchCandyList;
    /// <summary>
    /// Every live tile, both those on the board and replacement tiles still falling from above it.
    /// Matched tiles are removed in DeleteMatchedCandy. CandyDrop, CandyMove, CandyStop and
    /// CheckReplacementPosition all iterate this list.
    /// </summary>
    private List<Candy> currentCandyList;
    /// <summary>
    /// Tile pairs whose swap is still animating. SwapCandyMove advances them and rebuilds the list
    /// when a pair finishes.
    /// </summary>
    public List<SwapCandy> swapCandyList;

    /// <summary>
    /// Tile under the pointer when the button was pressed. It is cleared on every release, so a
    /// drag must start and end within one press.
    /// </summary>
    private Candy selectedOneDrag;
    /// <summary>
    /// Tile chosen by a first click. It flickers until a second click either swaps it with a
    /// neighbour or moves the selection.
    /// </summary>
    private Candy selectedOneClick;
    private Candy selectedTwo;

    /// <summary>
    /// Shift the whole board from the origin, in world units; used by CreateChecker and
    /// AddReplacement.
    /// </summary>
    private float MapOffsetX = 36;
    private float MapOffsetY = 72;


    /// <summary>
    /// Indexed [column, row]. Column 0 is on the left and row 0 is at the bottom, because a
    /// square's y position grows with its row and falling tiles stop at row 0.
    /// </summary>
    public Checker[,] MapChecker = new Checker[XNumber, YNumber];

    /// <summary>
    /// One flag per column. It is true while a spawned tile for that column is still above the top
    /// row, which stops AddReplacement from stacking a second spawn on top of it.
    /// </summary>
    private bool[] HasReplacement = new bool[XNumber];

    /// <summary>
    /// Scratch list for CandyDrop that holds squares to vacate once its pass ends.
    /// </summary>
    private List<Point> PointList = new List<Point>();

    /// <summary>
    /// Press and release positions in screen pixels, because they come from Input.mousePosition.
    /// </summary>
    private Vector3 dragPositionStart = Vector3.zero;
    private Vector3 dragPositionEnd = Vector3.zero;

    private void Start()
    {
        // The ObjectManager is reset before CreateCandy takes tiles from its pool.
        ObjectManager.Instance.Clear();

        tmpCandyList = new List<Candy>();
        matchCandyList = new List<Candy>();
        currentCandyList = new List<Candy>();
        swapCandyList = new List<SwapCandy>();
        tmpCandyList.Clear();
        matchCandyList.Clear();
        currentCandyList.Clear();
        swapCandyList.Clear();

        for (int x = 0; x < XNumber; x++)
        {
            HasReplacement[x] = false;
        }

        // Order matters. LoadPrefab must run before CreateChecker and CreateCandy, which
        // instantiate its prefabs. CreateChecker must run before CreateCandy, because each tile
        // copies its square's colour and position.
        InitUI();
        LoadPrefab();
        CreateChecker();
        CreateCandy();
    }

    private void Update()
    {
        // While paused, nothing in the frame runs, including the skip countdown.
        if (LevelManager.Instance.bPaused)
        {
            return;
        }

        if (!isCleared)
        {
            // Matches are found on the board as the previous frame left it. DeleteMatchedCandy
            // marks their squares Animated, and a coroutine turns them Empty 0.3 seconds later.
            // Only then does CandyDrop see a gap and let the tiles above fall.
            Check3Candy();
            DeleteMatchedCandy();
            CandyDrop();
            CandyMove();
            CandyStop();
            AddReplacement();
            CheckReplacementPosition();
            SwapCandyMove();
            UserInput();
            ProcessSkip();

            // Completion is tested after input, so a frame in which F2 already ended the level can
            // call LevelComplete a second time.
            if (CheckLevelComplete())
            {
                LevelComplete();
            }
        }
    }

    public void InitUI()
    {
        isShowSkip = false;

        // The countdown length comes from configuration rather than from the field's initial
        // value.
        timeLeft = ConfigManager.Instance.GetSkipTime();

        UIManager.Instance.dialogPuzzleLevelPanel.SetActive(true);

        // 盪渡 蝶お
        textTimer = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();

        // UI
        UITimePanel = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        UIDescription = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        UIButtonMenu = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        UIButtonSkip = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        UIButtonContinue = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;

        // Shown rounded to whole seconds; for example, 29.6 is shown as 30.
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();

        // Starting layout shows the timer, description and menu button, and hides Skip and
        // Continue until the timer expires or the board is cleared.
        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);

        UIDescription.GetComponent<Text>().text = LanguageManager.Instance.GetValue("minigame_match3_desc");

        SoundManager.Instance.MusicFadeIn(3);
    }

    public void ProcessSkip()
    {
        if (isShowSkip)
        {
            return;
        }

        // Counts down by frame time. Since Update returns early while paused or cleared, time
        // spent in those states is not counted.
        timeLeft -= Time.deltaTime;

        // When the timer expires, the timer panel is hidden and Skip is shown. isShowSkip stops
        // any further countdown. The text is still written once more, possibly as 0 or below, but
        // its panel is already hidden.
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




    public void LoadPrefab()
    {
        // Loads by resource path. Each result is cast with "as", which gives null if the asset is
        // missing or is not a GameObject.
        prefabChecker = Resources.Load("PreFabMatch3Checker") as GameObject;
        prefabCandy = Resources.Load("PreFabCandy") as GameObject;
        prefabEffectWhiteExplode = Resources.Load("PrefabEffectWhiteExplode") as GameObject;
        prefabEffectBlueExplode = Resources.Load("PrefabEffectBlueExplode") as GameObject;
    }

    public void CreateChecker()
    {
        // Clears the level manager's pause flag so Update can run the pipeline.
        LevelManager.Instance.bPaused = false;

        GameObject obj = null;
        float posX = 0;
        float posY = 0;

        for (int x = 0; x < XNumber; x++)
        {
            for (int y = 0; y < YNumber; y++)
            {
                obj = GameObject.Instantiate(prefabChecker);
                // Example: XNumber / 2 is 7 in integer division, so posX = -504 + x·72 + 36,
                // giving -468 for column 0 and 468 for column 13. YNumber / 2 is 4, so posY = -288
                // + y·72 + 72, giving -216 for row 0 and 288 for row 7.
                posX = (-CheckerWidth * (XNumber / 2)) + (x * CheckerWidth) + MapOffsetX;
                posY = (-CheckerWidth * (YNumber / 2)) + (y * CheckerWidth) + MapOffsetY;

                obj.transform.position = new Vector3(posX, posY, 0);

                MapChecker[x, y] = obj.GetComponent<Checker>();
                // The cached renderer is what ExplodeMap uses to swap the square's sprite.
                MapChecker[x, y].sr = obj.GetComponent<SpriteRenderer>();

                MapChecker[x, y].IndexX = x;
                MapChecker[x, y].IndexY = y;

                // ヱ葬 魁萄 
                if (Random.Range(1, 101) <= 80)
                {
                    MapChecker[x, y].CheckerColor = MYCOLOR.Blue;
                    MapChecker[x, y].sr.sprite = SpriteCheckerBlue;
                }
                else
                {
                    MapChecker[x, y].CheckerColor = MYCOLOR.White;
                    MapChecker[x, y].sr.sprite = SpriteCheckerWhite;

                }
            }
        }
    }

    public void CreateCandy()
    {
        for (int x = 0; x < XNumber; x++)
        {
            for (int y = 0; y < YNumber; y++)
            {
                // Tiles come from the object pool. The pooled object's main behaviour is cast
                // straight to Candy.
                ExtendGameObject extendGameObject = ObjectManager.Instance.GetObjectFromPool(prefabCandy, OBJECTTYPE.CANDY);
                Candy candy = (Candy)extendGameObject.mainBehaviour;

                // A tile takes its square's colour, and ChangeCandySprite later picks the matching
                // sprite variant.
                candy.CandyColor = MapChecker[x, y].CheckerColor;

                // Random.Range(1, 6) yields 1 to 5, one of five types with equal chance. Nothing
                // here prevents starting runs, so Check3Candy clears any of them on the first
                // frame.
                int type = Random.Range(1, 6);
                if (type == 1)
                {
                    candy.CandyType = CANDYTYPE.CandyRabbit;
                }
                else if (type == 2)
                {
                    candy.CandyType = CANDYTYPE.CandyPegion;
                }
                else if (type == 3)
                {
                    candy.CandyType = CANDYTYPE.CandyFish;
                }
                else if (type == 4)
                {
                    candy.CandyType = CANDYTYPE.CandyDog;
                }
                else
                {
                    candy.CandyType = CANDYTYPE.CandySnail;
                }
                ChangeCandySprite(candy);
                candy.transform.position = MapChecker[x, y].transform.position;
                candy.IndexX = x;
                candy.IndexY = y;
                candy.StopFlicker();
                // This sets up the invariant the pipeline relies on: a Fixed tile's IndexX/IndexY
                // name a square whose candy is that tile and whose state is Candy.
                candy.CandyMove = CANDYMOVE.Fixed;
                MapChecker[x, y].candy = candy;
                MapChecker[x, y].CheckerState = CHECKERSTATE.Candy;
                currentCandyList.Add(candy);

            }
        }
    }

    public void ChangeCandySprite(Candy candy)
    {
        // Only White and Blue variants are chosen. A tile of any other colour, or of a type not
        // listed, keeps whatever sprite it already had.
        if (candy.CandyType == CANDYTYPE.CandyRabbit)
        {
            if (candy.CandyColor == MYCOLOR.White)
            {
                candy.sr.sprite = SpriteRabbitWhite;
            }
            else if (candy.CandyColor == MYCOLOR.Blue)
            {
                candy.sr.sprite = SpriteRabbitBlue;
            }
        }
        else if (candy.CandyType == CANDYTYPE.CandyPegion)
        {
            if (candy.CandyColor == MYCOLOR.White)
            {
                candy.sr.sprite = SpritePegionWhite;
            }
            else if (candy.CandyColor == MYCOLOR.Blue)
            {
                candy.sr.sprite = SpritePegionBlue;
            }
        }
        else if (candy.CandyType == CANDYTYPE.CandyFish)
        {
            if (candy.CandyColor == MYCOLOR.White)
            {
                candy.sr.sprite = SpriteFishWhite;
            }
            else if (candy.CandyColor == MYCOLOR.Blue)
            {
                candy.sr.sprite = SpriteFishBlue;
            }
        }
        else if (candy.CandyType == CANDYTYPE.CandySnail)
        {
            if (candy.CandyColor == MYCOLOR.White)
            {
                candy.sr.sprite = SpriteSnailWhite;
            }
            else if (candy.CandyColor == MYCOLOR.Blue)
            {
                candy.sr.sprite = SpriteSnailBlue;
            }
        }
        else if (candy.CandyType == CANDYTYPE.CandyDog)
        {
            if (candy.CandyColor == MYCOLOR.White)
            {
                candy.sr.sprite = SpriteDogWhite;
            }
            else if (candy.CandyColor == MYCOLOR.Blue)
            {
                candy.sr.sprite = SpriteDogBlue;
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Rebuilds matchCandyList from scratch every frame. It holds each run of three or more tiles
    /// of the same type, first row by row and then column by column. A tile in both a row and a
    /// column match is added once.
    /// </summary>
    public void Check3Candy()
    {

        CANDYTYPE checkType = CANDYTYPE.None;
        int checkCount = 0;
        // The run buffer is also cleared at the start of each row and after each run, so a run
        // never carries into the next row.
        tmpCandyList.Clear();

        matchCandyList.Clear();
        // ち崝 羹 
        for (int y = 0; y < YNumber; y++)
        {
            tmpCandyList.Clear();
            checkCount = 0;
            // x is advanced by hand. After a run starting at x, z stops on the first square that
            // breaks it, and x becomes z. Example: types A A A B in columns 0 to 3 add columns 0
            // to 2, and scanning resumes at column 3.
            for (int x = 0; x < XNumber; )
            {
                // A run can only start on a settled tile: the square's state must be Candy and it
                // must hold a tile.
                if (MapChecker[x, y].CheckerState != CHECKERSTATE.Candy)
                {
                    x++;
                    continue;
                }

                if (MapChecker[x, y].candy == null)
                {
                    x++;
                    continue;
                }

                checkType = MapChecker[x, y].candy.CandyType;
                checkCount++;
                tmpCandyList.Add(MapChecker[x, y].candy);

                int z = x + 1;
                for (; z < XNumber; z++)
                {
                    // A run ends at an Animated or Empty square, a missing tile or a different
                    // type, so swapping or falling tiles never join a run.
                    if (MapChecker[z, y].CheckerState == CHECKERSTATE.Animated)
                    {
                        break;
                    }

                    if (MapChecker[z, y].CheckerState == CHECKERSTATE.Empty)
                    {
                        break;
                    }

                    if (MapChecker[z, y].candy == null)
                    {
                        break;
                    }

                    if (MapChecker[z, y].candy.CandyType != checkType)
                    {
                        break;
                    }

                    checkCount++;
                    tmpCandyList.Add(MapChecker[z, y].candy);
                }

                // Three or more tiles form a match, and a run of five adds all five. The sound
                // plays once per run, so several runs in one frame play it several times.
                if (checkCount >= 3)
                {
                    foreach (Candy candy in tmpCandyList)
                    {
                        matchCandyList.Add(candy);
                    }
                    SoundManager.Instance.PlayMatch3Pop();
                }

                tmpCandyList.Clear();
                checkCount = 0;
                x = z - 1;
                x++;
            }

        }


        // The column pass mirrors the row pass, scanning each column from row 0 upward.
        checkCount = 0;
        tmpCandyList.Clear();
        // 技稹 羹 
        for (int x = 0; x < XNumber; x++)
        {
            tmpCandyList.Clear();
            checkCount = 0;
            for (int y = 0; y < YNumber; )
            {
                if (MapChecker[x, y].CheckerState != CHECKERSTATE.Candy)
                {
                    y++;
                    continue;
                }

                if (MapChecker[x, y].candy == null)
                {
                    y++;
                    continue;
                }

                checkType = MapChecker[x, y].candy.CandyType;
                checkCount++;
                tmpCandyList.Add(MapChecker[x, y].candy);

                int z = y + 1;
                for (; z < YNumber; z++)
                {
                    if (MapChecker[x, z].CheckerState == CHECKERSTATE.Animated)
                    {
                        break;
                    }

                    if (MapChecker[x, z].CheckerState == CHECKERSTATE.Empty)
                    {
                        break;
                    }

                    if (MapChecker[x, z].candy == null)
                    {
                        break;
                    }

                    if (MapChecker[x, z].candy.CandyType != checkType)
                    {
                        break;
                    }

                    checkCount++;
                    tmpCandyList.Add(MapChecker[x, z].candy);
                }

                if (checkCount >= 3)
                {
                    foreach (Candy candy in tmpCandyList)
                    {
                        // Without this check, a tile where a row run crosses a column run would be
                        // listed twice, and DeleteMatchedCandy would handle it twice.
                        if (!matchCandyList.Contains(candy))
                        {
                            matchCandyList.Add(candy);
                        }
                    }
                    SoundManager.Instance.PlayMatch3Pop();
                }

                tmpCandyList.Clear();
                checkCount = 0;
                y = z - 1;
                y++;
            }

        }
    }

    public void DeleteMatchedCandy()
    {
        foreach (Candy candy in matchCandyList)
        {

            // Emptying the reference and marking the square Animated keeps the square out of
            // matching, landing and completion until ClearMap turns it Empty.
            MapChecker[candy.IndexX, candy.IndexY].candy = null;
            MapChecker[candy.IndexX, candy.IndexY].CheckerState = CHECKERSTATE.Animated;
            // Marking the tile Dead and removing it from currentCandyList takes it out of every
            // later movement step before it goes back to the pool.
            candy.CandyMove = CANDYMOVE.Dead;
            currentCandyList.Remove(candy);

            // Candy 昢弊
            ObjectManager.Instance.PushObjectToPool(candy.gameObject);

            // 檜めお
            ExtendGameObject extendGameObject;
            // The effect colour follows the square's colour before ExplodeMap steps it down: Blue
            // squares get the blue burst, and every other colour gets the white one.
            if (MapChecker[candy.IndexX, candy.IndexY].CheckerColor == MYCOLOR.Blue)
            {
                extendGameObject = ObjectManager.Instance.GetObjectFromPool(prefabEffectBlueExplode, OBJECTTYPE.BLUEEXPLODE);
            }
            else if (MapChecker[candy.IndexX, candy.IndexY].CheckerColor == MYCOLOR.White)
            {
                extendGameObject = ObjectManager.Instance.GetObjectFromPool(prefabEffectWhiteExplode, OBJECTTYPE.WHITEEXPLODE);
            }
            else
            {
                extendGameObject = ObjectManager.Instance.GetObjectFromPool(prefabEffectWhiteExplode, OBJECTTYPE.WHITEEXPLODE);
            }

            // The effect object is passed back to the pool with a 0.3 argument, the same value
            // ClearMap waits before the square becomes Empty.
            ObjectManager.Instance.PushObjectToPool(extendGameObject.gameObject, 0.3f);

            ParticleSystem effectsExplode = extendGameObject.GetComponent<ParticleSystem>();
            // The burst is placed where the deleted tile stood, read from its transform after the
            // tile was handed back to the pool.
            effectsExplode.transform.position = candy.transform.position;
            effectsExplode.Play();
            extendGameObject.gameObject.SetActive(true);

            // 魁萄 滲唳
            ExplodeMap(candy.IndexX, candy.IndexY);
            ClearMap(candy.IndexX, candy.IndexY, 0.3f);
        }
    }

    public void ExplodeMap(int x, int y)
    {
        // Colours step Red, Yellow, Green, Blue, White. White and any other value stay unchanged.
        // Example: a Blue square becomes White after one match on it, while a Red square needs
        // four.
        if (MapChecker[x, y].CheckerColor == MYCOLOR.Red)
        {
            MapChecker[x, y].CheckerColor = MYCOLOR.Yellow;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Yellow)
        {
            MapChecker[x, y].CheckerColor = MYCOLOR.Green;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Green)
        {
            MapChecker[x, y].CheckerColor = MYCOLOR.Blue;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Blue)
        {
            MapChecker[x, y].CheckerColor = MYCOLOR.White;
        }
        else
        {

        }

        // The sprite is refreshed from the new colour. A colour not listed leaves the sprite
        // unchanged.
        if (MapChecker[x, y].CheckerColor == MYCOLOR.Red)
        {
            MapChecker[x, y].sr.sprite = SpriteCheckerRed;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Yellow)
        {
            MapChecker[x, y].sr.sprite = SpriteCheckerYellow;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Green)
        {
            MapChecker[x, y].sr.sprite = SpriteCheckerGreen;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.Blue)
        {
            MapChecker[x, y].sr.sprite = SpriteCheckerBlue;
        }
        else if (MapChecker[x, y].CheckerColor == MYCOLOR.White)
        {
            MapChecker[x, y].sr.sprite = SpriteCheckerWhite;
        }
        else
        {

        }
    }

    /// <summary>
    /// Runs on this behaviour. After the wait, the square is set Empty unconditionally, whatever it
    /// held in the meantime.
    /// </summary>
    IEnumerator ClearMapDelay(int x, int y, float _delaySeconds)
    {
        yield return new WaitForSeconds(_delaySeconds);
        MapChecker[x, y].CheckerState = CHECKERSTATE.Empty;

    }
    public void ClearMap(int x, int y, float _delaySeconds)
    {
        StartCoroutine(ClearMapDelay(x, y, _delaySeconds));
    }

    public void CandyDrop()
    {
        // Vacated squares are gathered and applied only after the loop.
        PointList.Clear();

        float candyX;
        float candyY;
        int indexX;
        int indexY;

        // Only tiles that are settled or already falling are considered; the next line skips the
        // rest.
        foreach (Candy candy in currentCandyList)
        {
            // A tile in a swap is left to SwapCandyMove until it is back on a square.
            if (candy.CandyMove != CANDYMOVE.Fixed && candy.CandyMove != CANDYMOVE.Drop)
            {
                continue;
            }

            candyX = candy.transform.position.x;
            candyY = candy.transform.position.y;

            // The board's lower-left corner is square [0,0]'s centre minus half a cell, and the
            // index is the floored cell count from there. Example with [0,0] at (-468, -216): x =
            // -400 gives floor(104 / 72) = 1, and y = -216 gives floor(36 / 72) = 0.
            indexX = Mathf.FloorToInt((candyX - (MapChecker[0, 0].transform.position.x - (CheckerWidth / 2))) / CheckerWidth);
            indexY = Mathf.FloorToInt((candyY - (MapChecker[0, 0].transform.position.y - (CheckerWidth / 2))) / CheckerWidth);

            // 檗 绎 
            if (indexX < 0 || indexX >= XNumber || indexY < 0)
            {
                continue;
            }

            // 衛濛檜 譆鼻爾檜塭賊 ヱ葬 滲唳  
            if (indexY < YNumber && candy.CandyColor != MapChecker[indexX, indexY].CheckerColor)
            {
                candy.CandyColor = MapChecker[indexX, indexY].CheckerColor;
                ChangeCandySprite(candy);
            }


            // Row 0 has no square below it, so a tile there cannot start falling.
            if (indexY - 1 < 0)
            {
                continue;
            }


            // When the square below is Empty, the tile falls and gets index -1, meaning it sits on
            // no square. Its current square is queued to be vacated. A tile already falling queues
            // each square it passes, which keeps those squares Empty.
            if (MapChecker[indexX, indexY - 1].CheckerState == CHECKERSTATE.Empty)
            {
                candy.CandyMove = CANDYMOVE.Drop;
                candy.IndexX = -1;
                candy.IndexY = -1;

                if (indexY < YNumber)
                {
                    // ぎ橫棻.
                    Point newPoint = new Point(indexX, indexY);
                    PointList.Add(newPoint);
                }

            }
        }

        // Because vacating is deferred, only tiles whose lower square was already Empty when this
        // pass began start falling this frame. Tiles above them begin on a later frame, whatever
        // order currentCandyList is in.
        foreach (Point point in PointList)
        {
            MapChecker[point.x, point.y].candy = null;
            MapChecker[point.x, point.y].CheckerState = CHECKERSTATE.Empty;
        }

        PointList.Clear();
    }

    public void CandyMove()
    {
        // Falling speed is 300 units per second. At 60 frames per second that is about 5 units per
        // frame.
        float speed = 300.0f;
        float deltaScale = Time.deltaTime * speed;

        foreach (Candy candy in currentCandyList)
        {
            if (candy.CandyMove == CANDYMOVE.Fixed)
            {
                continue;
            }
            else if (candy.CandyMove == CANDYMOVE.Drop)
            {
                // Only falling tiles move here; swapping tiles are moved by SwapCandyMove.
                candy.transform.position = new Vector3(candy.transform.position.x, candy.transform.position.y - deltaScale, 0);
            }
        }
    }

    public void CandyStop()
    {
        float candyX;
        float candyY;
        int indexX;
        int indexY;

        foreach (Candy candy in currentCandyList)
        {
            // Every tile that is not settled is looked at, but only falling ones can land.
            if (candy.CandyMove == CANDYMOVE.Fixed)
            {
                continue;
            }

            candyX = candy.transform.position.x;
            candyY = candy.transform.position.y;
            indexX = Mathf.FloorToInt((candyX - (MapChecker[0, 0].transform.position.x - (CheckerWidth / 2))) / CheckerWidth);
            indexY = Mathf.FloorToInt((candyY - (MapChecker[0, 0].transform.position.y - (CheckerWidth / 2))) / CheckerWidth);

            // A tile outside the board, including a replacement tile still above the top row,
            // keeps falling.
            if (indexX < 0 || indexX >= XNumber || indexY < 0 || indexY >= YNumber)
            {
                continue;
            }

            if (candy.CandyMove == CANDYMOVE.Drop)
            {
                // In row 0 a tile lands once it reaches or passes the square's centre. It is
                // snapped back onto the centre, which removes the overshoot of up to one frame's
                // movement.
                if (indexY <= 0)
                {
                    if (candyY <= MapChecker[indexX, indexY].transform.position.y)
                    {
                        candy.transform.position = MapChecker[indexX, indexY].transform.position;
                        candy.CandyMove = CANDYMOVE.Fixed;
                        candy.IndexX = indexX;
                        candy.IndexY = indexY;
                        MapChecker[indexX, indexY].candy = candy;
                        MapChecker[indexX, indexY].CheckerState = CHECKERSTATE.Candy;
                    }
                }
                else
                {
                    // Above row 0, a tile lands only if the square below is not Empty. If that
                    // square is Animated, the tile lands for now and CandyDrop lets it fall again
                    // once the square becomes Empty.
                    if (MapChecker[indexX, indexY - 1].CheckerState != CHECKERSTATE.Empty)
                    {
                        if (candyY <= MapChecker[indexX, indexY].transform.position.y)
                        {
                            candy.transform.position = MapChecker[indexX, indexY].transform.position;
                            candy.CandyMove = CANDYMOVE.Fixed;
                            candy.IndexX = indexX;
                            candy.IndexY = indexY;
                            MapChecker[indexX, indexY].candy = candy;
                            MapChecker[indexX, indexY].CheckerState = CHECKERSTATE.Candy;
                        }
                    }
                }
            }
        }
    }

    public void AddReplacement()
    {
        float posX;
        float posY;

        for (int i = 0; i < XNumber; i++)
        {
            // Each column has at most one spawned tile above the board at a time.
            if (HasReplacement[i] == true)
            {
                continue;
            }

            // A tile is spawned whenever the top square of the column is Empty.
            if (MapChecker[i, YNumber - 1].CheckerState == CHECKERSTATE.Empty)
            {
                ExtendGameObject extendGameObject = ObjectManager.Instance.GetObjectFromPool(prefabCandy, OBJECTTYPE.CANDY);
                Candy candy = (Candy)extendGameObject.mainBehaviour;

                // A new tile starts White; CandyDrop recolours it to its square's colour once it
                // is over the board.
                candy.CandyColor = MYCOLOR.White;

                int type = Random.Range(1, 6);
                if (type == 1)
                {
                    candy.CandyType = CANDYTYPE.CandyRabbit;
                }
                else if (type == 2)
                {
                    candy.CandyType = CANDYTYPE.CandyPegion;
                }
                else if (type == 3)
                {
                    candy.CandyType = CANDYTYPE.CandyFish;
                }
                else if (type == 4)
                {
                    candy.CandyType = CANDYTYPE.CandyDog;
                }
                else
                {
                    candy.CandyType = CANDYTYPE.CandySnail;
                }
                ChangeCandySprite(candy);
                posX = (-CheckerWidth * (XNumber / 2)) + (i * CheckerWidth) + MapOffsetX;
                // Using YNumber in place of a row index puts the spawn one cell above the top row.
                // With the default values that is y = 360, against 288 for row 7.
                posY = (-CheckerWidth * (YNumber / 2)) + (YNumber * CheckerWidth) + MapOffsetY;
                candy.transform.position = new Vector3(posX, posY, 0);
                // Index -1 means the tile is not registered on any square. The tile starts in
                // Drop, so CandyMove moves it and CandyStop ignores it until it is inside the
                // board.
                candy.IndexX = -1;  
                candy.IndexY = -1;
                candy.IsReplacement = true;
                candy.ReplacementIndexX = i;
                candy.CandyMove = CANDYMOVE.Drop;
                currentCandyList.Add(candy);
                HasReplacement[i] = true;
            }
        }
    }

    public void CheckReplacementPosition()
    {
        foreach (Candy candy in currentCandyList)
        {
            if (candy.IsReplacement)
            {
                // All rows share one height, so column 0's top square serves for every column.
                // Once the spawned tile reaches that row, its column may spawn again.
                if (candy.transform.position.y <= MapChecker[0, YNumber - 1].transform.position.y)
                {
                    candy.IsReplacement = false;
                    HasReplacement[candy.ReplacementIndexX] = false;
                }
            }
        }
    }

    public void SwapCandyMove()
    {
        // Swaps move at 450 units per second, faster than falling tiles.
        float speed = 450.0f;
        float deltaScale = Time.deltaTime * speed;


        foreach (SwapCandy sc in swapCandyList)
        {

            // The pair's CandyMove values choose the axis and direction, with the two tiles moving
            // in opposite directions. Each tile stops and snaps onto its stored destination the
            // frame it reaches or passes it. SetCandyToChecker then registers it on the square at
            // that position.
            if (sc.candy1.CandyMove == CANDYMOVE.MoveUp && sc.candy2.CandyMove == CANDYMOVE.MoveDown)
            {
                sc.candy1.transform.position = new Vector3(sc.candy1.transform.position.x, sc.candy1.transform.position.y + deltaScale, 0);
                if (sc.candy1.transform.position.y >= sc.candy1Destination.y)
                {
                    sc.candy1.transform.position = sc.candy1Destination;
                    sc.candy1.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy1);
                }

                sc.candy2.transform.position = new Vector3(sc.candy2.transform.position.x, sc.candy2.transform.position.y - deltaScale, 0);
                if (sc.candy2.transform.position.y <= sc.candy2Destination.y)
                {
                    sc.candy2.transform.position = sc.candy2Destination;
                    sc.candy2.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy2);
                }
            }

            if (sc.candy1.CandyMove == CANDYMOVE.MoveDown && sc.candy2.CandyMove == CANDYMOVE.MoveUp)
            {
                sc.candy1.transform.position = new Vector3(sc.candy1.transform.position.x, sc.candy1.transform.position.y - deltaScale, 0);
                if (sc.candy1.transform.position.y <= sc.candy1Destination.y)
                {
                    sc.candy1.transform.position = sc.candy1Destination;
                    sc.candy1.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy1);
                }

                sc.candy2.transform.position = new Vector3(sc.candy2.transform.position.x, sc.candy2.transform.position.y + deltaScale, 0);
                if (sc.candy2.transform.position.y >= sc.candy2Destination.y)
                {
                    sc.candy2.transform.position = sc.candy2Destination;
                    sc.candy2.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy2);
                }
            }

            if (sc.candy1.CandyMove == CANDYMOVE.MoveLeft && sc.candy2.CandyMove == CANDYMOVE.MoveRight)
            {
                sc.candy1.transform.position = new Vector3(sc.candy1.transform.position.x - deltaScale, sc.candy1.transform.position.y, 0);
                if (sc.candy1.transform.position.x <= sc.candy1Destination.x)
                {
                    sc.candy1.transform.position = sc.candy1Destination;
                    sc.candy1.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy1);
                }

                sc.candy2.transform.position = new Vector3(sc.candy2.transform.position.x + deltaScale, sc.candy2.transform.position.y, 0);
                if (sc.candy2.transform.position.x >= sc.candy2Destination.x)
                {
                    sc.candy2.transform.position = sc.candy2Destination;
                    sc.candy2.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy2);
                }
            }

            if (sc.candy1.CandyMove == CANDYMOVE.MoveRight && sc.candy2.CandyMove == CANDYMOVE.MoveLeft)
            {
                sc.candy1.transform.position = new Vector3(sc.candy1.transform.position.x + deltaScale, sc.candy1.transform.position.y, 0);
                if (sc.candy1.transform.position.x >= sc.candy1Destination.x)
                {
                    sc.candy1.transform.position = sc.candy1Destination;
                    sc.candy1.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy1);
                }

                sc.candy2.transform.position = new Vector3(sc.candy2.transform.position.x - deltaScale, sc.candy2.transform.position.y, 0);
                if (sc.candy2.transform.position.x <= sc.candy2Destination.x)
                {
                    sc.candy2.transform.position = sc.candy2Destination;
                    sc.candy2.CandyMove = CANDYMOVE.Fixed;
                    SetCandyToChecker(sc.candy2);
                }
            }
        }

        // Removals and additions are gathered and applied after the loop, because a List cannot be
        // changed while foreach is enumerating it.
        List<SwapCandy> swapCandyListRemove = new List<SwapCandy>();
        swapCandyListRemove.Clear();
        List<SwapCandy> swapCandyListAdd = new List<SwapCandy>();
        swapCandyListAdd.Clear();

        foreach (SwapCandy sc in swapCandyList)
        {
            // A pair is handled only once both tiles have arrived.
            if (sc.candy1.CandyMove == CANDYMOVE.Fixed && sc.candy2.CandyMove == CANDYMOVE.Fixed)
            {
                // A player swap that forms a match is kept by simply dropping the pair; the next
                // frame's Check3Candy clears the run. A swap without a match is reversed by a new
                // pair with needReverse false, so the trip back is never checked and never
                // reversed again.
                if (sc.needReverse)
                {
                    if (SwapHasMatch3(sc))
                    {
                        swapCandyListRemove.Add(sc);
                    }
                    else
                    {
                        swapCandyListRemove.Add(sc);

                        // As in BuildSwapCandy, both squares are Animated with no tile while the
                        // tiles move back.
                        MapChecker[sc.candy1.IndexX, sc.candy1.IndexY].CheckerState = CHECKERSTATE.Animated;
                        MapChecker[sc.candy1.IndexX, sc.candy1.IndexY].candy = null;
                        MapChecker[sc.candy2.IndexX, sc.candy2.IndexY].CheckerState = CHECKERSTATE.Animated;
                        MapChecker[sc.candy2.IndexX, sc.candy2.IndexY].candy = null;

                        SwapCandy scWithoutReverse = new SwapCandy(sc.candy1, sc.candy2);
                        scWithoutReverse.needReverse = false;
                        swapCandyListAdd.Add(scWithoutReverse);
                    }
                }
                else
                {
                    // A finished reverse pair, or any pair not needing a check, is dropped.
                    swapCandyListRemove.Add(sc);
                }
            }
        }

        foreach (SwapCandy sc in swapCandyListRemove)
        {
            swapCandyList.Remove(sc);
        }

        foreach (SwapCandy sc in swapCandyListAdd)
        {
            swapCandyList.Add(sc);
        }

        swapCandyListRemove.Clear();
        swapCandyListAdd.Clear();
    }

    public void SetCandyToChecker(Candy candy)
    {
        int indexX;
        int indexY;
        // The tile has just been snapped to a square centre, which lies half a cell into its cell,
        // so flooring gives that square. The index is not range-checked, so the position must be
        // on the board.
        indexX = GetIndexByPosition(candy.transform.position.x, candy.transform.position.y, 0);
        indexY = GetIndexByPosition(candy.transform.position.x, candy.transform.position.y, 1);


        MapChecker[indexX, indexY].CheckerState = CHECKERSTATE.Candy;
        MapChecker[indexX, indexY].candy = candy;
        candy.IndexX = indexX;
        candy.IndexY = indexY;
    }

    public bool SwapHasMatch3(SwapCandy sc)
    {
        int indexX;
        int indexX1;
        int indexX2;

        int indexY;
        int indexY1;
        int indexY2;

        // For each of the two swapped tiles at their new squares, six windows of three are tested:
        // the tile at the left, middle or right of a horizontal window, and at the bottom, middle
        // or top of a vertical one. Example: a tile in column 5 is tested against columns 5 to 7,
        // 4 to 6 and 3 to 5.
        indexX = GetIndexByPosition(sc.candy1.transform.position.x, sc.candy1.transform.position.y, 0);
        indexY = GetIndexByPosition(sc.candy1.transform.position.x, sc.candy1.transform.position.y, 1);

        // 昢艇 羹檜 氈棻賊 
        indexX1 = indexX + 1;
        indexX2 = indexX + 2;
        // A window counts only if all three squares are on the board, settled with state Candy,
        // hold tiles and share one type. The first window that passes returns true.
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 醱 羹檜 氈棻賊 
        indexX1 = indexX - 1;
        indexX2 = indexX + 1;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 醞橫 羹檜 氈棻賊 
        indexX1 = indexX - 1;
        indexX2 = indexX - 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 
        indexY1 = indexY + 1;
        indexY2 = indexY + 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 2
        indexY1 = indexY - 1;
        indexY2 = indexY + 1;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 3
        indexY1 = indexY - 1;
        indexY2 = indexY - 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }

        // The same six windows are tested around the second tile.
        indexX = GetIndexByPosition(sc.candy2.transform.position.x, sc.candy2.transform.position.y, 0);
        indexY = GetIndexByPosition(sc.candy2.transform.position.x, sc.candy2.transform.position.y, 1);

        // 昢艇 羹檜 氈棻賊 
        indexX1 = indexX + 1;
        indexX2 = indexX + 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 醱 羹檜 氈棻賊 
        indexX1 = indexX - 1;
        indexX2 = indexX + 1;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 醞橫 羹檜 氈棻賊 
        indexX1 = indexX - 1;
        indexX2 = indexX - 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexX1 >= 0 && indexX1 < XNumber
            && indexX2 >= 0 && indexX2 < XNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX1, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX2, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX1, indexY].candy != null
            && MapChecker[indexX2, indexY].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX1, indexY].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX2, indexY].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 
        indexY1 = indexY + 1;
        indexY2 = indexY + 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 2
        indexY1 = indexY - 1;
        indexY2 = indexY + 1;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }

        // 嬴楚 羹檜 氈棻賊 3
        indexY1 = indexY - 1;
        indexY2 = indexY - 2;
        if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber
            && indexY1 >= 0 && indexY1 < YNumber
            && indexY2 >= 0 && indexY2 < YNumber
            && MapChecker[indexX, indexY].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY1].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY2].CheckerState == CHECKERSTATE.Candy
            && MapChecker[indexX, indexY].candy != null
            && MapChecker[indexX, indexY1].candy != null
            && MapChecker[indexX, indexY2].candy != null
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY1].candy.CandyType
            && MapChecker[indexX, indexY].candy.CandyType == MapChecker[indexX, indexY2].candy.CandyType
            )
        {
            return true;
        }


        // False only when neither tile sits in any full three-tile window, so the swap gets
        // reversed.
        return false;
    }

    /// <summary>
    /// XorY 0 gives the column, and any other value gives the row. The formula matches CandyDrop
    /// and CandyStop. Example: with [0,0] at x = -468, x = 0 gives floor(504 / 72) = 7.
    /// </summary>
    private int GetIndexByPosition(float x, float y, int XorY = 0)
    {
        // 0篨, 1[葬
        if (XorY == 0)
        {
            return Mathf.FloorToInt((x - (MapChecker[0, 0].transform.position.x - (CheckerWidth / 2))) / CheckerWidth);
        }
        else
        {
            return Mathf.FloorToInt((y - (MapChecker[0, 0].transform.position.y - (CheckerWidth / 2))) / CheckerWidth);
        }
    }

    public void UserInput()
    {
        // In debug mode, or for a cheat user, releasing F2 completes the level at once.
        if (ConfigManager.Instance.isDebugMode || PlayerManager.Instance.IsCheatUser())
        {
            if (Input.GetKeyUp(KeyCode.F2))
            {
                LevelComplete();
            }
        }


        // 葆辦蝶 LеK塭堅 眷溯啪轎
        if (Input.GetMouseButtonDown(0))
        {
            // Presses start a possible drag only on a settled tile; a press on a moving tile is
            // ignored.
            Vector3 positionMouse = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(positionMouse);
            // A short ray is cast from the point under the pointer, so a tile's collider at that
            // point is the hit.
            RaycastHit2D hitInfo = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), Vector2.down, 3.0f);

            if (hitInfo.collider && hitInfo.collider.tag == "TagCandy")
            {
                Candy candy = hitInfo.collider.GetComponent<Candy>();
                if (candy.CandyMove == CANDYMOVE.Fixed)
                {
                    MouseDown(candy, positionMouse);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 positionMouse = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(positionMouse);
            RaycastHit2D hitInfo = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), Vector2.down, 3.0f);

            // On release over a settled tile, MouseUp decides whether this was a drag or a click.
            if (hitInfo.collider && hitInfo.collider.tag == "TagCandy")
            {

                Candy candy = hitInfo.collider.GetComponent<Candy>();
                if (candy.CandyMove == CANDYMOVE.Fixed)
                {
                    MouseUp(candy, positionMouse);
                }
            }
            else
            {
                // 萄お滌 瞳戲煎 贗葬
                Vector3 positionMouseWorld = Camera.main.ScreenToWorldPoint(positionMouse);
                // Bounds run from the left edge of column 0 to the right edge of the last column,
                // and from the bottom of row 0 to the top of the last row. A release in the gaps
                // between tiles still counts as a drag, but releases outside the board are
                // ignored.
                if (positionMouseWorld.x >= MapChecker[0, 0].transform.position.x - (CheckerWidth / 2)
                    && positionMouseWorld.x <= MapChecker[XNumber - 1, 0].transform.position.x + (CheckerWidth / 2)
                    && positionMouseWorld.y >= MapChecker[0, 0].transform.position.y - (CheckerWidth / 2)
                    && positionMouseWorld.y <= MapChecker[0, YNumber - 1].transform.position.y + (CheckerWidth / 2)
                    )
                {
                    DetectDrag(positionMouse);
                }
            }

            // Clearing here means a new drag always needs a new press on a tile.
            selectedOneDrag = null;
        }
    }

    // 攃楝斜晦
    public void MouseDown(Candy candy, Vector3 v3)
    {
        // Records the tile under the press and the press point for DetectDrag.
        selectedOneDrag = candy;
        dragPositionStart = v3;
    }

    // 萄椓
    public bool DetectDrag(Vector3 v3)
    {
        // A drag needs a press that landed on a tile, and that tile must still be settled.
        if (selectedOneDrag == null)
        {
            return false;
        }

        if (selectedOneDrag.CandyMove != CANDYMOVE.Fixed)
        {
            return false;
        }

        // The threshold is in screen pixels. Example: a press at (100, 100) and release at (70,
        // 110) is about 31.6 pixels away. Since |dx| = 30 is greater than |dy| = 10 and x
        // decreased, the tile swaps with its left neighbour.
        float minDistance = 30.0f;

        dragPositionEnd = v3;
        if (Vector3.Distance(dragPositionEnd, dragPositionStart) >= minDistance)
        {
            if (Mathf.Abs(dragPositionEnd.x - dragPositionStart.x) > Mathf.Abs(dragPositionEnd.y - dragPositionStart.y) && dragPositionEnd.x < dragPositionStart.x)
            {
                int indexX = selectedOneDrag.IndexX - 1;
                // The neighbour must be on the board and hold a settled tile. Dragging left from
                // column 0 gives index -1, so no swap is built.
                if (indexX >= 0 && indexX < XNumber && MapChecker[indexX, selectedOneDrag.IndexY].CheckerState == CHECKERSTATE.Candy
                    && MapChecker[indexX, selectedOneDrag.IndexY].candy.CandyMove == CANDYMOVE.Fixed
                    )
                {
                    selectedTwo = MapChecker[indexX, selectedOneDrag.IndexY].candy;
                    BuildSwapCandy(selectedOneDrag, selectedTwo);
                }
            }

            if (Mathf.Abs(dragPositionEnd.x - dragPositionStart.x) > Mathf.Abs(dragPositionEnd.y - dragPositionStart.y) && dragPositionEnd.x > dragPositionStart.x)
            {
                int indexX = selectedOneDrag.IndexX + 1;
                if (indexX >= 0 && indexX < XNumber && MapChecker[indexX, selectedOneDrag.IndexY].CheckerState == CHECKERSTATE.Candy
                    && MapChecker[indexX, selectedOneDrag.IndexY].candy.CandyMove == CANDYMOVE.Fixed
                    )
                {
                    selectedTwo = MapChecker[indexX, selectedOneDrag.IndexY].candy;
                    BuildSwapCandy(selectedOneDrag, selectedTwo);
                }
            }

            // Larger screen y maps to the next row index up. When |dx| equals |dy| exactly, none
            // of the four directions applies.
            if (Mathf.Abs(dragPositionEnd.y - dragPositionStart.y) > Mathf.Abs(dragPositionEnd.x - dragPositionStart.x) && dragPositionEnd.y > dragPositionStart.y)
            {

                int indexY = selectedOneDrag.IndexY + 1;
                if (indexY >= 0 && indexY < YNumber && MapChecker[selectedOneDrag.IndexX, indexY].CheckerState == CHECKERSTATE.Candy
                    && MapChecker[selectedOneDrag.IndexX, indexY].candy.CandyMove == CANDYMOVE.Fixed
                    )
                {
                    selectedTwo = MapChecker[selectedOneDrag.IndexX, indexY].candy;
                    BuildSwapCandy(selectedOneDrag, selectedTwo);
                }
            }

            if (Mathf.Abs(dragPositionEnd.y - dragPositionStart.y) > Mathf.Abs(dragPositionEnd.x - dragPositionStart.x) && dragPositionEnd.y < dragPositionStart.y)
            {
                int indexY = selectedOneDrag.IndexY - 1;
                if (indexY >= 0 && indexY < YNumber && MapChecker[selectedOneDrag.IndexX, indexY].CheckerState == CHECKERSTATE.Candy
                    && MapChecker[selectedOneDrag.IndexX, indexY].candy.CandyMove == CANDYMOVE.Fixed
                    )
                {
                    selectedTwo = MapChecker[selectedOneDrag.IndexX, indexY].candy;
                    BuildSwapCandy(selectedOneDrag, selectedTwo);
                }
            }

            // True whenever the pointer moved at least 30 pixels, even if no swap could be built,
            // so MouseUp does not treat the release as a click.
            return true;
        }

        return false;
    }

    // 蝶諼
    public void BuildSwapCandy(Candy candy1, Candy candy2)
    {
        // Both tiles must be settled, so a tile that is falling or already swapping cannot start
        // another swap.
        if (candy1.CandyMove != CANDYMOVE.Fixed || candy2.CandyMove != CANDYMOVE.Fixed)
        {
            return;
        }

        // The first tile stops flickering. Both squares are then marked Animated and emptied, so
        // matching, dropping and completion ignore them until SetCandyToChecker registers the
        // tiles at their destinations.
        candy1.StopFlicker();

        // 羹蒂 蝶諼腎賊 Н荀  陬瑗
        MapChecker[candy1.IndexX, candy1.IndexY].CheckerState = CHECKERSTATE.Animated;
        MapChecker[candy1.IndexX, candy1.IndexY].candy = null;
        MapChecker[candy2.IndexX, candy2.IndexY].CheckerState = CHECKERSTATE.Animated;
        MapChecker[candy2.IndexX, candy2.IndexY].candy = null;


        SwapCandy sc = new SwapCandy(candy1, candy2);
        // needReverse tells SwapCandyMove to test for a match on arrival and send the tiles back
        // if there is none.
        sc.needReverse = true;
        swapCandyList.Add(sc);

        // Any click selection is cancelled, so a drag swap also drops a pending click.
        if (selectedOneClick != null)
        {
            selectedOneClick.StopFlicker();
            selectedOneClick = null;
        }
    }

    // 贗葬
    public void MouseUp(Candy candy, Vector3 v3)
    {
        // 啗樓 萄椓檜 腎歷棻賊 贗葬陛 橈棻
        if (DetectDrag(v3))
        {
            // A move of 30 pixels or more ends here, whether or not it produced a swap.
            return;
        }

        // 贗葬
        if (selectedOneClick == null)
        {
            // The first click selects the tile and starts it flickering.
            selectedOneClick = candy;
            selectedOneClick.StartFlicker();
        }
        else
        {
            // 偽擎 魁萄 贗葬 鼠衛
            if (candy == selectedOneClick)
            {
                // Clicking the selected tile again does nothing, and it stays selected.
                return;
            }

            // 醞橫.
            if (selectedOneClick.CandyMove != CANDYMOVE.Fixed || candy.CandyMove != CANDYMOVE.Fixed)
            {
                // If either tile is moving, the click is ignored and the selection is kept.
                return;
            }

            // 檗墓高曖 鼠鼻⑽遴瞪 
            int newIndexX = Mathf.Abs(candy.IndexX - selectedOneClick.IndexX);
            int newIndexY = Mathf.Abs(candy.IndexY - selectedOneClick.IndexY);
            // Tiles must differ by exactly one step along one axis. Example: (3,2) and (4,2) swap,
            // while (3,2) and (4,3) are diagonal, so the selection moves to the new tile.
            if ((newIndexX == 0 && newIndexY == 1) || (newIndexX == 1 && newIndexY == 0))
            {
                selectedTwo = candy;
                BuildSwapCandy(selectedOneClick, selectedTwo);
                selectedOneClick = null;
            }
            else
            {
                selectedOneClick.StopFlicker();
                selectedOneClick = candy;
                selectedOneClick.StartFlicker();
            }
        }
    }

    public bool CheckLevelComplete()
    {
        // Each of the 112 squares is checked, and the first one that fails ends the scan.
        for (int x = 0; x < XNumber; x++)
        {
            for (int y = 0; y < YNumber; y++)
            {
                // The board counts as finished only when every square holds a settled tile and
                // every square is White; a square still mid-animation or empty always blocks
                // completion.
                if (MapChecker[x, y].CheckerState == CHECKERSTATE.Empty || MapChecker[x, y].CheckerState == CHECKERSTATE.Animated)
                {
                    return false;
                }

                // Clearing steps a square down to White, where it stays; any other colour still
                // needs clearing.
                if ((MapChecker[x, y].CheckerColor == MYCOLOR.None) ||
                    (MapChecker[x, y].CheckerColor == MYCOLOR.Blue) ||
                    (MapChecker[x, y].CheckerColor == MYCOLOR.Green) ||
                    (MapChecker[x, y].CheckerColor == MYCOLOR.Red) ||
                    (MapChecker[x, y].CheckerColor == MYCOLOR.Yellow))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void LevelComplete()
    {
        SoundManager.Instance.PlayLevelComplete();
        // After this, Update stops running the pipeline, so the board and input freeze.
        isCleared = true;

        // ぷ贗徹.
        UITimePanel.SetActive(false);
        UIDescription.SetActive(false);
        UIButtonContinue.SetActive(true);
        UIButtonMenu.SetActive(false);
        UIButtonSkip.SetActive(false);
    }

    public void ButtonSkipClicked()
    {
        // Ends the level at once, with the same sound and UI as a cleared board, without checking
        // the board.
        LevelComplete();
    }
}
