/*
 * Runs a block-fitting puzzle on an 8 by 8 board. At start it sets up the shared puzzle UI, loads
 * prefabs from Resources, reads a level text file into a slot map and a block list, lays out a
 * checker square for every board cell and scatters the blocks at random. Each frame, unless paused
 * or cleared, it handles mouse dragging, snapping and rotation, counts down the skip timer and
 * tests whether every slot square is covered. A block is a parent object whose child cells carry
 * Jigsaw3Grid indices. PickUpBlock and PlaceBlock keep those indices in step with the isFilled
 * flags in MapChecker, while sorting orders above 10 decide which block draws on top.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class Jigsaw3GameManager : MonoBehaviour {
    /// <summary>
    /// Both counts size MapChecker when the field is initialised; the level reader fills rows only
    /// through the keys slots0 to slots7 and reads XNumber characters from each such row.
    /// </summary>
    public static int XNumber = 8; // X可用数
    public static int YNumber = 8; // Y可用数

    /// <summary>
    /// Shifts both the grid centre and the rectangle that MouseMove clamps the cursor to.
    /// </summary>
    private static float MapOffsetX = 34.0f; // 地图中心偏移
    private static float MapOffsetY = 0.0f;

    /// <summary>
    /// Indexed [column, row], with the column growing rightward and the row upward, so [0,0] is the
    /// bottom-left square that GetIndexByPosition measures from.
    /// </summary>
    public Jigsaw3Checker[,] MapChecker = new Jigsaw3Checker[XNumber, YNumber];

    /// <summary>
    /// Half extents of the area where blocks are scattered and to which dragging is clamped.
    /// </summary>
    private static int frameHalfWidth = 538; // 背景半宽
    private static int frameHalfHeight = 280; // 背景半高

    /// <summary>
    /// Also the snap radius: PlaceBlock rejects a drop whose first cell lies farther than this from
    /// the nearest square's centre.
    /// </summary>
    private static int checkerHalfWidth = 34; // 格子半宽
    /// <summary>
    /// 68 units; because it is an int, CheckerWidth/2 in GetIndexByPosition divides exactly to 34.
    /// </summary>
    private int CheckerWidth = checkerHalfWidth * 2; // 格子大小
    
    /// <summary>
    /// Set by LevelComplete; once it is true, Update stops all input, timer and completion work.
    /// </summary>
    private bool isCleared = false;
    /// <summary>
    /// Block types in file order; this order decides spawn order and the starting sorting orders.
    /// </summary>
    private List<BLOCKTYPE> blockTypeList;
    /// <summary>
    /// Non-null only from a left press that hit a block until the matching left release.
    /// </summary>
    private GameObject dragedBlock;
    /// <summary>
    /// Offset from the cursor to the block origin at the press, so the grabbed point stays under
    /// the cursor while dragging.
    /// </summary>
    private float MouseBlockOffsetX;
    private float MouseBlockOffsetY; 
    /// <summary>
    /// Screen position at the press; a release at exactly the same position counts as a click, not
    /// a drag.
    /// </summary>
    private Vector3 MouseDownV3;

    // UI
    public GameObject UIDescription;
    /// <summary>
    /// InitUI overwrites UIDescription and these button, panel and timer references with objects
    /// found under the shared puzzle panel; UIPopMenu and UIOptions are not touched in this class.
    /// </summary>
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    public Text textTimer;
    private bool isShowSkip = false;
    /// <summary>
    /// Overwritten in InitUI from the configured skip time, then counted down by ProcessSkip.
    /// </summary>
    private float timeLeft = 30.0f;

    // 物体
    public GameObject prefabChecker;
    /// <summary>
    /// LoadPrefab replaces the checker prefab and each of these block prefabs from Resources, so
    /// values set on the component are discarded.
    /// </summary>
    public GameObject prefabBlockHorizon1;
    public GameObject prefabBlockHorizon2;
    public GameObject prefabBlockCorner;
    public GameObject prefabBlockL1;
    public GameObject prefabBlockL2;
    public GameObject prefabBlockZ1;
    public GameObject prefabBlockZ2;
    public GameObject prefabBlockRetangle;
    public GameObject prefabBlockCross;

    // 图片资源
    public Sprite SpriteCheckerDefault;
    /// <summary>
    /// These sprites are not loaded in code, so both must be assigned on the component; CreateLevel
    /// gives every checker one of them.
    /// </summary>
    public Sprite SpriteCheckerSlot;

    /// <summary>
    /// Holds every spawned block; its Count fixes the top sorting order, 10 + Count, that
    /// ExchangeBlockLayer looks for.
    /// </summary>
    public List<GameObject> BlockList = new List<GameObject>(); // 方块列表
    
    // Use this for initialization
    void Start() {
        // Each run starts with an empty type list and an empty block list before the level is
        // read.
        blockTypeList = new List<BLOCKTYPE>();
        BlockList.Clear();
        
        // CreateLevel instantiates the prefabs, so LoadPrefab must run before it.
        InitUI();
        LoadPrefab();
        CreateLevel();
    }
    
    // Update is called once per frame
    void Update() {
        // 暂停
        if ( UnitySingletonPersistent<LevelManager>.Instance.bPaused ) return;
        if (!isCleared) {
            // Input runs before the completion check, so a placement made this frame is counted in
            // the same frame.
            UserInput();
            ProcessSkip();
            if (CheckLevelComplete()) {
                LevelComplete();
            }
        }
    }

    /// <summary>
    /// Finds the timer text, time panel, description and three buttons by path under the shared
    /// puzzle panel. It then shows the timer, description and menu button and hides skip and
    /// continue.
    /// </summary>
    public void InitUI() {
        isShowSkip = false;
        timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();

        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(true);
        textTimer = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();
        UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;
        // Shows the time rounded to whole seconds; for example, 29.6 becomes "30".
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();

        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);

        UIDescription.GetComponent<Text>().text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("minigame_jigsaw3_desc");
    }

    /// <summary>
    /// Counts down once per frame until the time runs out, then swaps the timer panel for the skip
    /// button; after that it returns at once, so the text no longer changes.
    /// </summary>
    public void ProcessSkip() {
        if (isShowSkip) return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0) {
            isShowSkip = true;
            UITimePanel.SetActive(false);
            UIDescription.SetActive(true);
            UIButtonContinue.SetActive(false);
            UIButtonMenu.SetActive(true);
            UIButtonSkip.SetActive(true);
        }
        // Still runs on the frame the time expires; a slightly negative time such as -0.01 rounds
        // to 0 and shows "0".
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
    }

    /// <summary>
    /// The level is done when no slot square is unfilled. Plain squares and unused blocks do not
    /// matter, and a level with no slots completes on its first unpaused frame.
    /// </summary>
    public bool CheckLevelComplete() {
        // Check Each Slot
        for (int i = 0; i < XNumber; i++) {
            for (int j = 0; j < YNumber; j++) {
                if (MapChecker[i,j].isSlot && !MapChecker[i,j].isFilled) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The as cast gives null for a missing or mistyped resource; a block prefab that comes back
    /// null is skipped in CreateLevel.
    /// </summary>
    public void LoadPrefab() {
        prefabChecker = Resources.Load("PrefabChecker") as GameObject;
        prefabBlockHorizon1 = Resources.Load("PrefabBlockHorizon1") as GameObject;
        prefabBlockHorizon2 = Resources.Load("PrefabBlockHorizon2") as GameObject;
        prefabBlockCorner = Resources.Load("PrefabBlockCorner") as GameObject;
        prefabBlockL1 = Resources.Load("PrefabBlockL1") as GameObject;
        prefabBlockL2 = Resources.Load("PrefabBlockL2") as GameObject;
        prefabBlockZ1 = Resources.Load("PrefabBlockZ1") as GameObject;
        prefabBlockZ2 = Resources.Load("PrefabBlockZ2") as GameObject;
        prefabBlockRetangle = Resources.Load("PrefabBlockRetangle") as GameObject;
        prefabBlockCross = Resources.Load("PrefabBlockCross") as GameObject;
    }
    
    // Load Level from File
    public void CreateLevel() {
        
        // Player levels 6, 22, 38 and 54 map to level files 1 to 4; any other level falls back to
        // file 1.
        int levelID = 1; // Level ID, same as file name
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 6) {
            levelID = 1;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 22) {
            levelID = 2;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 38) {
            levelID = 3;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 54) {
            levelID = 4;
        }
            
        // Starts the music fade and clears the pause flag that Update checks.
        UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(3);
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false; 

        // 读取地图关卡文件
        bool[,] mapslots = new bool[XNumber,YNumber];
        ReadJigsaw3Level(levelID, ref mapslots, ref blockTypeList);

        // 放置网格
        GameObject okChecker;
        float x; float y;
        for (int i = 0; i < XNumber; i++) {
            for (int j = 0; j < YNumber; j++) {
                // Every square gets a checker; slot squares take SpriteCheckerSlot and the rest
                // keep SpriteCheckerDefault.
                okChecker = Instantiate(prefabChecker);
                Jigsaw3Checker go = okChecker.GetComponent<Jigsaw3Checker>();
                go.sr = okChecker.GetComponent<SpriteRenderer>();
                go.isSlot = mapslots[i,j];
                go.isFilled = false;
                go.sr.sprite = SpriteCheckerDefault;
                if (mapslots[i,j]) {
                    go.sr.sprite = SpriteCheckerSlot;
                }
                
                // Centres the squares around the offset. With 8 columns and a width of 68, x =
                // -272 + 68i + 34, which gives -238 for i = 0 and 238 for i = 7; y runs from -272
                // for j = 0 to 204 for j = 7.
                x = -1.0f * CheckerWidth * (XNumber / 2) + i * CheckerWidth + MapOffsetX;
                y = -1.0f * CheckerWidth * (YNumber / 2) + j * CheckerWidth + MapOffsetY;
                go.transform.position = new Vector3(x,y,0.0f);
                MapChecker[i,j] = go;
            }
        }

        // 放置方块
        int LayerIndex = 10; // Block layer index
        GameObject okBlock = null;
        foreach(BLOCKTYPE type in blockTypeList) {
            if (type == BLOCKTYPE.Horizon1) {
                okBlock = prefabBlockHorizon1;
            }
            else if (type == BLOCKTYPE.Horizon2) {
                okBlock = prefabBlockHorizon2;                
            }
            else if (type == BLOCKTYPE.Corner) {
                okBlock = prefabBlockCorner;                
            }
            else if (type == BLOCKTYPE.L1) {
                okBlock = prefabBlockL1;                
            }
            else if (type == BLOCKTYPE.L2) {
                okBlock = prefabBlockL2;                
            }
            else if (type == BLOCKTYPE.Z1) {
                okBlock = prefabBlockZ1;                
            }
            else if (type == BLOCKTYPE.Z2) {
                okBlock = prefabBlockZ2;                
            }
            else if (type == BLOCKTYPE.Retangle) {
                okBlock = prefabBlockRetangle;                
            }
            else if (type == BLOCKTYPE.Cross) {
                okBlock = prefabBlockCross;                
            }
            else {
            
            }
            if (okBlock == null) continue;

            okChecker = Instantiate(okBlock);
            // Integer arguments select the int overload, whose maximum is exclusive, so x is a
            // whole number from -538 to 537; a block origin can land over the grid or over other
            // blocks.
            x = UnityEngine.Random.Range (-1 * frameHalfWidth, frameHalfWidth);
            y = UnityEngine.Random.Range (-1 * frameHalfHeight, frameHalfHeight);
            okChecker.transform.position = new Vector3(x, y, 0.0f);
            LayerIndex += 1;
            ChangeBlockLayer(okChecker, LayerIndex);
            BlockList.Add(okChecker);
        }

        return;
    }
    
    /// <summary>
    /// Sets one sorting order on every child cell and caches each cell's SpriteRenderer into its
    /// Jigsaw3Grid, which PickUpBlock and PlaceBlock later use for tinting; every child must carry
    /// both components.
    /// </summary>
    public void ChangeBlockLayer(GameObject go, int layerindex) {
        int num = go.transform.childCount;
        for (int i = 0; i < num; i++) { 
            Jigsaw3Grid okGrid = go.transform.GetChild(i).gameObject.GetComponent<Jigsaw3Grid>();
            okGrid.sr = go.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>();
            okGrid.sr.sortingOrder = layerindex;
        }
        return;
    }

    /// <summary>
    /// Brings a block to the top by swapping orders with whichever block holds the top order, so
    /// the orders stay a permutation of 11 to 10 + Count. For example, with orders 11, 12 and 13,
    /// pressing the block at 11 drops the block at 13 to 11 and raises the pressed one to 13;
    /// pressing the top block swaps it with itself and changes nothing.
    /// </summary>
    public void ExchangeBlockLayer(GameObject go) {
        GameObject foundBlock = null;
        // Reads the order from the first child only; ChangeBlockLayer keeps every child of a block
        // equal.
        int myLayerIndex = go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder;
        foreach (GameObject block in BlockList) {
            if (block.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder == BlockList.Count + 10) {
                foundBlock = block;
                break;
            }
        }
        if (foundBlock != null) {
            ChangeBlockLayer(foundBlock, myLayerIndex);
            ChangeBlockLayer(go, BlockList.Count + 10);
        }
    }

    // Read from resource file
    public void ReadJigsaw3Level(int levelID, ref bool[,] mapslots, ref List<BLOCKTYPE> blockTypeList) {
        string file_name = "Level/Jigsaw3-level" + levelID.ToString();
        TextAsset bindata = (TextAsset) Resources.Load (file_name, typeof(TextAsset));

        // Splitting on every newline form can leave empty entries; the trim and empty check below
        // discard them.
        string[] mylineline = bindata.text.Split (new string[] { System.Environment.NewLine, "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
        foreach (var lineitem in mylineline) {
            string sTemp = lineitem.Trim();
            if (sTemp == string.Empty) continue;
            // A recognised key without an '=' leaves values with one element, and reading
            // values[1] then throws; unrecognised keys are ignored.
            string[] values = sTemp.Split('=');
            int slotIndex = -1;
            string slotsValue = string.Empty;
            // The key slots0 fills row 0, which is the bottom row on screen because the row index
            // grows upward.
            if (values[0].Trim() == "slots0") {
                slotIndex = 0;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots1") {
                slotIndex = 1;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots2") {
                slotIndex = 2;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots3") {
                slotIndex = 3;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots4") {
                slotIndex = 4;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots5") {
                slotIndex = 5;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots6") {
                slotIndex = 6;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "slots7") {
                slotIndex = 7;
                slotsValue = values[1].Trim();
            }
            else if (values[0].Trim() == "block") {
                BLOCKTYPE type;
                if (values[1].Trim() == "horizon1") {
                    type = BLOCKTYPE.Horizon1;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "horizon2") {
                    type = BLOCKTYPE.Horizon2;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "corner") {
                    type = BLOCKTYPE.Corner;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "L1") {
                    type = BLOCKTYPE.L1;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "L2") {
                    type = BLOCKTYPE.L2;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "Z1") {
                    type = BLOCKTYPE.Z1;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "Z2") {
                    type = BLOCKTYPE.Z2;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "retangle") {
                    type = BLOCKTYPE.Retangle;
                    blockTypeList.Add(type);
                }
                else if (values[1].Trim() == "cross") {
                    type = BLOCKTYPE.Cross;
                    blockTypeList.Add(type);
                }
                else {
                    
                }                    
            } // endif
            // Parse slots
            if (slotIndex != -1) {
                for (int i = 0; i < XNumber; i++) {
                    bool hasSlot = false;
                    if (slotsValue[i] == '1') {
                        hasSlot = true;                        
                    }
                    mapslots[i, slotIndex] = hasSlot;
                }
            } // endif
        } // end for 

        return;
    }
    
    public void UserInput() {
        // Cheat or Debug Mode
        if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode || UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser()) {
            // In debug mode, or for cheat users, releasing F2 completes the level.
            if (Input.GetKeyUp(KeyCode.F2)) {
                LevelComplete();
            }
        }

        // Release is handled before movement, so on the release frame a snapped block is not
        // dragged again after PlaceBlock has moved it.
        MouseDown();
        MouseUp();
        MouseMove();
    }

    /// <summary>
    /// Casts a short 2D ray from the point under the cursor. A hit collider must sit on a direct
    /// child of a block root, because its parent is taken as the dragged block.
    /// </summary>
    public void MouseDown() {
        if (Input.GetMouseButtonDown(0)) {
            Vector3 mouseV3 = Input.mousePosition;
            MouseDownV3 = mouseV3;
            Ray ray = Camera.main.ScreenPointToRay(mouseV3);
            Vector3 worldV3 = Camera.main.ScreenToWorldPoint(mouseV3);
            RaycastHit2D hit = Physics2D.Raycast (new Vector2(ray.origin.x, ray.origin.y), -Vector2.up, 3);
            if (hit.collider) {
                dragedBlock = hit.collider.transform.parent.gameObject;
                MouseBlockOffsetX = dragedBlock.transform.position.x - worldV3.x;
                MouseBlockOffsetY = dragedBlock.transform.position.y - worldV3.y;
                // Raises the block above the others, then frees its squares so it can be placed
                // again, even on the same spot.
                ExchangeBlockLayer(dragedBlock);
                PickUpBlock(dragedBlock);
            }
        }
    }

    /// <summary>
    /// A left release at exactly the press position rotates the block and leaves it unplaced,
    /// because the press already freed its squares; any other release tries to snap it.
    /// </summary>
    public void MouseUp() {
        if (Input.GetMouseButtonUp(0)) {
            if (dragedBlock != null) {
                if (MouseDownV3 == Input.mousePosition) {
                    // Left click, rotate block
                    RotateJigsaw3Block();
                    dragedBlock = null;
                }
                else {
                    // If PlaceBlock rejects the drop, the block stays where it was released and
                    // its squares stay free.
                    PlaceBlock(dragedBlock);
                    dragedBlock = null;
                }
            }
        }
        // The right button rotates whatever block is under the cursor, whether or not one is being
        // dragged.
        if (Input.GetMouseButtonUp(1)) { // Right Click
            RotateJigsaw3Block();
        }
    }

    /// <summary>
    /// Rotates the hit block 90 degrees clockwise about its origin and advances rotateType through
    /// 1, 2, 3, 4 and back to 1. It then frees the block's squares, because its cells have moved
    /// off them.
    /// </summary>
    public void RotateJigsaw3Block() {
        // Get collider
        Vector3 mouseV3 = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mouseV3);
        RaycastHit2D hit = Physics2D.Raycast (new Vector2(ray.origin.x, ray.origin.y), -Vector2.up, 3);
        if (hit.collider) {
            GameObject draggedBlock = hit.collider.transform.parent.gameObject;
            draggedBlock.transform.Rotate(0.0f, 0.0f, -90.0f, Space.World);
            Jigsaw3Block blockObj = draggedBlock.GetComponent<Jigsaw3Block>();
            blockObj.rotateType++;
            if (blockObj.rotateType > 4) {
                blockObj.rotateType = 1;
            }   
            PickUpBlock(draggedBlock); 
        }
    }

    /// <summary>
    /// Clamps the cursor to the frame rectangle around the map offset, with x from -504 to 572 and
    /// y from -280 to 280, then adds the grab offset. The block origin can therefore pass the
    /// rectangle by that offset.
    /// </summary>
    public void MouseMove() {
        if (dragedBlock == null) return ;
        Vector3 okV3 = Input.mousePosition;
        okV3 = Camera.main.ScreenToWorldPoint(okV3);
        okV3.z = 0.0f; // 2D
        if (okV3.x < -1 * frameHalfWidth + MapOffsetX) {
            okV3.x = -1 * frameHalfWidth + MapOffsetX;
        }
        if (okV3.x > frameHalfWidth + MapOffsetX) {
            okV3.x = frameHalfWidth + MapOffsetX;
        }
        if (okV3.y < -1 * frameHalfHeight + MapOffsetY) {
            okV3.y = -1 * frameHalfHeight + MapOffsetY;
        }
        if (okV3.y > frameHalfHeight + MapOffsetY) {
            okV3.y = frameHalfHeight + MapOffsetY;
        }
        okV3.x += MouseBlockOffsetX;
        okV3.y += MouseBlockOffsetY;
        dragedBlock.transform.position = okV3;
    }

    /// <summary>
    /// Restores white on every cell and clears the filled flag of each square a cell had recorded;
    /// unplaced cells hold -1 and fail the range check. Every index is then reset to -1.
    /// </summary>
    public void PickUpBlock(GameObject block) {
        Color32 normalColor = new Color32(255, 255, 255, 255);
        int childNum = block.transform.childCount;
        for (int i = 0; i < childNum; i++) {
            Jigsaw3Grid grid = block.transform.GetChild(i).GetComponent<Jigsaw3Grid>();
            grid.sr.color = normalColor; 
            int indexX = grid.indexX;
            int indexY = grid.indexY;
            if (indexX >= 0 && indexX < XNumber && indexY >= 0 && indexY < YNumber) {
                MapChecker[indexX,indexY].isFilled = false;
            }
            grid.indexX = -1;
            grid.indexY = -1;
        }
        return;
    }

    /// <summary>
    /// Anchors on the first child cell: it finds that cell's square and requires the cell to be
    /// near the square's centre. It then checks that every cell would land on a free slot, and only
    /// after that moves the block and marks the squares filled.
    /// </summary>
    public void PlaceBlock(GameObject block) {
        // Find the closest checker
        Vector3 firstBlockPos = block.transform.GetChild(0).position;
        int checkX = GetIndexByPosition(firstBlockPos.x, firstBlockPos.y, 0);
        int checkY = GetIndexByPosition(firstBlockPos.x, firstBlockPos.y, 1);
        
        if (checkX < 0 || checkX >= XNumber) // X不合理
            return ;
        if (checkY < 0 || checkY >= YNumber) // Y不合理
            return ;

        // The radius is 34 although a square is 68 wide, so a cell offset (30, 30) from the
        // centre, about 42.4 away, is rejected even though it lies inside the square.
        float dist = Vector2.Distance((Vector2)firstBlockPos, (Vector2)MapChecker[checkX,checkY].transform.position);
        if (dist > checkerHalfWidth * 1.0f) 
            return ;

        // 将方块坐标吸附吧
        float diffX = MapChecker[checkX,checkY].transform.position.x - firstBlockPos.x;
        float diffY = MapChecker[checkX,checkY].transform.position.y - firstBlockPos.y;
        int childNum = block.transform.childCount;

        //方块中格子预计落点与位置判断
        for (int i = 0; i < childNum; i++) {
            float posX = block.transform.GetChild(i).position.x + diffX;
            float posY = block.transform.GetChild(i).position.y + diffY;
            checkX = GetIndexByPosition(posX, posY, 0);
            checkY = GetIndexByPosition(posX, posY, 1);
            if (checkX < 0 || checkX >= XNumber || checkY < 0 || checkY >= YNumber)
                return ;
   
            Jigsaw3Checker checker = MapChecker[checkX,checkY];
            if (!checker.isSlot || checker.isFilled) {
                return ;
            }
        }

        Color32 filledColor = new Color32(255, 225, 225, 255);
        Jigsaw3Grid grid = null;

        // Reached only when every cell fits.
        UnitySingletonPersistent<SoundManager>.Instance.PlayPutDown();
        block.transform.position = new Vector3(block.transform.position.x + diffX, block.transform.position.y + diffY, 0.0f);

        for (int i = 0; i < childNum; i++) {
            grid = block.transform.GetChild(i).GetComponent<Jigsaw3Grid>();
            grid.sr.color = filledColor; // 设置方块格子颜色
            // The block has already moved by the snap offset, so each cell stands on its square.
            float posX = block.transform.GetChild(i).position.x;
            float posY = block.transform.GetChild(i).position.y;
            checkX = GetIndexByPosition(posX, posY, 0);
            checkY = GetIndexByPosition(posX, posY, 1);
            grid.indexX = checkX;
            grid.indexY = checkY;
            MapChecker[checkX,checkY].isFilled = true; // 检查配置的方格
        }
        return;
    }

    // Get Index(X or Y) from Position
    private int GetIndexByPosition(float x, float y, int XorY = 0) {
        if (XorY == 0) {
            return Mathf.FloorToInt((x - (MapChecker[0,0].transform.position.x - CheckerWidth/2) ) / CheckerWidth);
        }
        else {
            return Mathf.FloorToInt((y - (MapChecker[0,0].transform.position.y - CheckerWidth/2) ) / CheckerWidth);
        }
    }

    /// <summary>
    /// Sets isCleared so Update stops handling the level, and leaves only the continue button
    /// visible.
    /// </summary>
    public void LevelComplete() {
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();
        isCleared = true;
        UITimePanel.SetActive(false);
        UIDescription.SetActive(false);
        UIButtonContinue.SetActive(true);
        UIButtonMenu.SetActive(false);
        UIButtonSkip.SetActive(false);
    }

    /// <summary>
    /// Completes the level at once, with the same sound and UI changes as solving it.
    /// </summary>
    public void ButtonSkipClicked() {
        LevelComplete();
    }
}
