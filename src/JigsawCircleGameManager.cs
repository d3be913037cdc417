/*
 * Runs a rotation puzzle: a background image is cut into a 7 by 5 grid of round pieces, each
 * turned by a random one to three quarter turns, and each click turns the piece under the cursor
 * one more quarter turn clockwise. The level is cleared when every piece's angle counter is back
 * to 0. A countdown read from the config shows a skip button when it runs out, and the continue
 * button replaces the others once the level is cleared by solving, skipping or the debug key.
 * Start loads the sprites and the prefab before CreateLevel uses them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JigsawCircleGameManager : MonoBehaviour
{
    /// <summary>
    /// Grid layout in world units: 7 by 5 cells of 120, shifted by the offsets, which the frame and
    /// the pieces share.
    /// </summary>
    private static int FrameOffsetX = 0;
    private static int FrameOffsetY = 50;
    private static int XNumber = 7;
    private static int YNumber = 5;
    private static float CheckerWidth = 120f;

    public GameObject prefabPiece;
    public GameObject UIDescription;
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    public Text textTimer;

    public Sprite SpriteBackground1;
    public Sprite SpriteBackground2;
    public Sprite SpriteBackground3;
    public Sprite SpriteBackground4;
    public GameObject BackgroundObject;
    public GameObject FrameObject;

    /// <summary>
    /// Seconds left before the skip button appears; InitUI overwrites it with the configured value.
    /// </summary>
    private float timeLeft = 30f;
    private bool isCleared = false;
    private bool isShowSkip = false;

    public Sprite rectSprite;
    public List<JigsawCirclePiece> pieceObjectList = new List<JigsawCirclePiece>();

    // Use this for initialization
    private void Start()
    {
        InitUI();
        LoadSprite();
        LoadPrefab();
        CreateLevel();
    }

    // Update is called once per frame
    private void Update()
    {
        // While paused, the timer, input and completion check all stop; after clearing, only this
        // pause check runs.
        if (UnitySingletonPersistent<LevelManager>.Instance.bPaused == true)
            return;

        if (isCleared == false)
        {
            UserInput();
            ProcessSkip();

            if (CheckLevelComplete() == true)
            {
                LevelComplete();
            }
        }
    }

    public void InitUI()
    {
        isShowSkip = false;
        timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();

        UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive(true);

        // get object from dialogbox
        this.textTimer = (Text)UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();
        this.UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        this.UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        this.UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        this.UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        this.UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;

        // ui control
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);

        // set game description
        UIDescription.GetComponent<Text>().text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue("minigame_jigsawcircle_desc");
    }

    public void ProcessSkip()
    {
        // show skip button when time is up
        if (isShowSkip == false)
        {
            // Counts down only until the skip button shows. The label rounds, so 29.6 seconds
            // reads 30.
            timeLeft -= Time.deltaTime;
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

    public void LoadSprite()
    {
        this.SpriteBackground1 = Resources.Load<Sprite>("jigsawcircle_background1");
        this.SpriteBackground2 = Resources.Load<Sprite>("jigsawcircle_background2");
        this.SpriteBackground3 = Resources.Load<Sprite>("jigsawcircle_background3");
        this.SpriteBackground4 = Resources.Load<Sprite>("jigsawcircle_background4");
    }

    public void LoadPrefab()
    {
        this.prefabPiece = Resources.Load("PrefabCirclePiece") as GameObject;
    }

    public void CreateLevel()
    {
        int levelID = 1;
        // Only these four level IDs pick their own background; any other ID keeps background 1.
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 12)
        {
            levelID = 1;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 28)
        {
            levelID = 2;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 44)
        {
            levelID = 3;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 60)
        {
            levelID = 4;
        }

        UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn(3);
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;

        // The background must be set before the pieces, because CopySprite cuts each piece out of
        // the background sprite.
        this.pieceObjectList.Clear();
        CreateBackground(levelID);
        CreatePieces();
    }

    public void CreateBackground(int levelID)
    {
        if (levelID == 1)
        {
            BackgroundObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBackground1;
        }
        else if (levelID == 2)
        {
            BackgroundObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBackground2;
        }
        else if (levelID == 3)
        {
            BackgroundObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBackground3;
        }
        else if (levelID == 4)
        {
            BackgroundObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBackground4;
        }
        else
        {
            BackgroundObject.GetComponent<SpriteRenderer>().sprite = this.SpriteBackground1;
        }
        // Moves the frame by the offsets from where it stands, in step with the same offsets added
        // to each piece.
        FrameObject.transform.position = new Vector3(FrameObject.transform.position.x + FrameOffsetX, FrameObject.transform.position.y + FrameOffsetY, 0);
    }

    public void CreatePieces()
    {
        float positionX = 0;
        float positionY = 0;
        GameObject piece;

        for (int i = 0; i < XNumber; i++)
        {
            for (int j = 0; j < YNumber; j++)
            {
                piece = Instantiate(this.prefabPiece);
                var puzzlePiece = piece.GetComponent<JigsawCirclePiece>();
                puzzlePiece.sr = piece.GetComponent<SpriteRenderer>();
                // Centres the grid: for X, -420 + 60 + i*120 gives -360 to 360; for Y, -300 + 60 +
                // j*120 + 50 gives -190 to 290.
                positionX = (-1 * (CheckerWidth * XNumber / 2)) + (CheckerWidth / 2) + (i * CheckerWidth) + FrameOffsetX;
                positionY = (-1 * (CheckerWidth * YNumber / 2)) + (CheckerWidth / 2) + (j * CheckerWidth) + FrameOffsetY;
                puzzlePiece.transform.position = new Vector3(positionX, positionY, 0);

                CopySprite(puzzlePiece);

                // The integer Range excludes its upper bound, so the angle is 1, 2 or 3 and no
                // piece starts solved.
                puzzlePiece.angle = UnityEngine.Random.Range(1, 4);
                RotatePiece(puzzlePiece);

                this.pieceObjectList.Add(puzzlePiece);
            }
        }
    }

    public void CopySprite(JigsawCirclePiece piece)
    {
        SpriteRenderer sr = this.BackgroundObject.GetComponent<SpriteRenderer>();
        float fSpriteWidth = sr.bounds.size.x;
        float fSpriteHeight = sr.bounds.size.y;
        // Maps the piece's world cell to texture pixels by treating world units as pixels and
        // adding half the background size, so the world origin hits the texture centre; for
        // example, a piece at x = -360 on a background 1000 wide copies from x = 80.
        Rect sourceRect = new Rect(piece.transform.position.x - CheckerWidth / 2 + fSpriteWidth / 2, piece.transform.position.y - CheckerWidth / 2 + fSpriteHeight / 2, CheckerWidth, CheckerWidth);

        // create new texture from the patch of the background
        Texture2D tex1 = new Texture2D((int)CheckerWidth, (int)CheckerWidth);
        Graphics.CopyTexture(sr.sprite.texture, 0, 0, (int)sourceRect.x, (int)sourceRect.y, (int)sourceRect.width, (int)sourceRect.height, tex1, 0, 0, 0, 0);
        // A pixels-per-unit value of 1 makes the 120-pixel patch span one 120-unit cell.
        piece.sr.sprite = Sprite.Create(tex1, new Rect(0, 0, sourceRect.width, sourceRect.height), new Vector2(0.5f, 0.5f), 1);

        // Each piece gets its own material with the circular cutout shader.
        Material material = new Material(Shader.Find("GARTALIN/Sprites/Sprite_CircleCutout"));
        material.SetFloat("_BlurWidth", 0.5f);
        material.SetFloat("_Radius", 25.5f);
        piece.sr.material = material;
    }

    public void RotatePiece(JigsawCirclePiece piece)
    {
        // Only 1 to 3 turns are applied; 0 or an out-of-range angle leaves the piece unrotated.
        if (piece.angle < 1 || piece.angle > 3)
            return;

        for (int i = 0; i < piece.angle; i++)
        {
            // A negative z angle turns clockwise, the same direction as a click, so the counter
            // and the visible rotation agree.
            piece.transform.Rotate(0, 0, -90);
        }
    }

    public void UserInput()
    {
        // F2 completes the level only in debug mode or for cheat users.
        if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode || UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser())
        {
            if (Input.GetKeyUp(KeyCode.F2))
            {
                LevelComplete();
            }
        }

        MouseUp();
    }

    public void MouseUp()
    {
        // User presses the left mouse button.
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 posMousePosition = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(posMousePosition);
            // A 1-unit downward cast from the click point hits the collider under the cursor.
            RaycastHit2D hitObj = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), Vector2.down, 1f);
            if (hitObj.collider)
            {
                var hitObject = hitObj.collider.GetComponent<JigsawCirclePiece>();
                hitObject.transform.Rotate(0, 0, -90);
                // The counter wraps from 3 to 0, so four clicks return a piece to its starting
                // turn; for example, a piece placed at 2 needs two clicks to reach 0.
                hitObject.angle++;
                if (hitObject.angle > 3)
                    hitObject.angle = 0;

                UnitySingletonPersistent<SoundManager>.Instance.PlayPieceRotate();
            }
        }
    }

    // check if every pieces are in the right position
    public bool CheckLevelComplete()
    {
        // An empty list counts as complete.
        foreach (JigsawCirclePiece unit in pieceObjectList)
        {
            if (unit.angle != 0)
                return false;
        }
        return true;
    }

    public void LevelComplete()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();
        // Stops Update from running input, the timer and this check again.
        this.isCleared = true;

        // UI control
        this.UITimePanel.SetActive(false);
        this.UIDescription.SetActive(false);
        this.UIButtonContinue.SetActive(true);
        this.UIButtonMenu.SetActive(false);
        this.UIButtonSkip.SetActive(false);
    }

    public void ButtonSkipClicked()
    {
        // Skipping completes the level the same way solving does, with the same sound and buttons.
        LevelComplete();
    }
}
