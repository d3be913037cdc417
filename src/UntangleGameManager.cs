/*
 * Runs an untangle puzzle in which ten draggable buttons are scattered at random in a frame and
 * joined by fifteen ropes in a fixed pattern; the level clears when no rope crosses another. Start
 * builds the UI and loads the prefabs, then creates buttons before ropes, since ropes take their
 * endpoints from ButtonArray. On each unpaused frame until the level is cleared, Update lays each
 * rope between its buttons, colours ropes red or green by crossing tests, applies mouse dragging
 * and runs the countdown that reveals a skip button. LevelComplete sets isCleared, which halts
 * that loop, and switches the panel to its continue button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UntangleGameManager : MonoBehaviour
{

    /// <summary>
    /// These counts size the arrays and bound every loop; CreateRope's fixed wiring indexes buttons
    /// 0 to 9 and ropes 0 to 14, so that wiring must change along with these counts.
    /// </summary>
    private static int buttonNumber = 10;
    private static int ropeNumber = 15;


    public GameObject[] ButtonArray = new GameObject[buttonNumber];
    public UntangleRope[] RopeArray = new UntangleRope[ropeNumber];

    public GameObject prefabUntangleButton;
    public GameObject prefabUntangleRope;

    public Sprite SpriteRopeGreen;
    public Sprite SpriteRopeRed;

    public GameObject UIDescription;
    public GameObject UIButtonMenu;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;

    public Text textTimer;

    /// <summary>
    /// This holds the seconds until the skip button appears; InitUI overwrites it from the config,
    /// so 30 applies only before that call.
    /// </summary>
    private float timeLeft = 30.0f;
    /// <summary>
    /// These values give the half-size of the play frame in world units, centred at (frameOffsetX,
    /// frameOffsetY); both spawning and dragging keep button centres inside this frame.
    /// </summary>
    private int frameHalfWidth = 475;
    private int frameHalfHeight = 300;
    private float frameOffsetX = 0.0f;
    private float frameOffsetY = 39.0f;
    /// <summary>
    /// Spawning uses this margin on both axes, so a button's centre starts at least this far inside
    /// the frame edge.
    /// </summary>
    private int buttonHalfWidth = 13;

    //拖动中的点
    private GameObject dragedButton;

    // 是否检验过关
    private bool isCleared = false;

    // 是否显示跳过按钮
    private bool isShowSkip = false;


    // Use this for initialization
    void Start()
    {
        // The order matters: prefabs must be loaded before CreateButton instantiates them, and
        // CreateRope wires ropes to ButtonArray entries that CreateButton fills.
        InitUI();
        LoadPrefab();
        CreateButton();
        CreateRope();
    }

    // Update is called once per frame
    void Update()
    {
        // While paused nothing runs, including the skip countdown, so time spent paused does not
        // count toward the skip.
        if (LevelManager.Instance.bPaused)
        {
            return;
        }

        if (!isCleared)
        {
            // Ropes are laid out and tested from button positions before UserInput applies this
            // frame's drag, so they trail the cursor by one frame.
            CalcRopePosition();
            CalcRopeColor();
            UserInput();
            ProcessSkip();
        }
    }

    public void InitUI()
    {
        isShowSkip = false;
        timeLeft = ConfigManager.Instance.GetSkipTime();
        //启用关卡界面
        UIManager.Instance.dialogPuzzleLevelPanel.SetActive(true);

        // Each lookup is by child path under the puzzle panel, and Find returns null for a missing
        // child, so the GetComponent or gameObject call after it would throw.
        textTimer = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel/TextTimer").GetComponent<Text>();
        UITimePanel = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("TimePanel").gameObject;
        UIDescription = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("Description").gameObject;
        UIButtonMenu = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonMenu").gameObject;
        UIButtonSkip = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonSkip").gameObject;
        UIButtonContinue = UIManager.Instance.dialogPuzzleLevelPanel.transform.Find("PuzzleButtonContinue").gameObject;


        // The timer shows the time rounded to the nearest whole second, so 29.6 displays as 30.
        textTimer.text = ((int)Mathf.Round(timeLeft)).ToString();
        // The panel starts with the timer and description shown and both skip and continue hidden;
        // ProcessSkip and LevelComplete change this set later.
        UITimePanel.SetActive(true);
        UIDescription.SetActive(true);
        UIButtonContinue.SetActive(false);
        UIButtonMenu.SetActive(true);
        UIButtonSkip.SetActive(false);
        UIDescription.GetComponent<Text>().text = LanguageManager.Instance.GetValue("minigame_untangle_desc");

        SoundManager.Instance.MusicFadeIn(3);
    }

    public void ProcessSkip()
    {
        // Once the skip button is revealed, the countdown stops and the timer text is no longer
        // updated.
        if (isShowSkip)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        // Reaching zero replaces the timer panel with the skip button, while the menu and
        // description stay visible.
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
        prefabUntangleButton = Resources.Load("PrefabUntangleButton") as GameObject;
        prefabUntangleRope = Resources.Load("PrefabUntangleRope") as GameObject;
    }

    public void CreateButton()
    {
        // This clears the shared pause flag, which Update checks before doing any work.
        LevelManager.Instance.bPaused = false;

        GameObject Button;
        float nX, nY;
        for (int i = 0; i < buttonNumber; i++)
        {
            Button = Instantiate(prefabUntangleButton) as GameObject;
            // The int overload of Random.Range excludes its maximum, hence the +1. With the
            // defaults, x falls in -462..462 and y in -287..287 before the offset, which makes y
            // -248..326 after adding 39.
            nX = Random.Range(-1 * frameHalfWidth + buttonHalfWidth, frameHalfWidth - buttonHalfWidth + 1) + frameOffsetX;
            nY = Random.Range(-1 * frameHalfHeight + buttonHalfWidth, frameHalfHeight - buttonHalfWidth + 1) + frameOffsetY;
            Button.transform.position = new Vector3(nX, nY, 0);
            // Each button's ID matches its index in ButtonArray.
            Button.GetComponent<UntangleButton>().ID = i;
            ButtonArray[i] = Button;
        }
    }

    public void CreateRope()
    {
        GameObject RopeObj = null;
        UntangleRope ur;
        for (int i = 0; i < ropeNumber; i++)
        {
            RopeObj = Instantiate(prefabUntangleRope) as GameObject;
            ur = RopeObj.GetComponent<UntangleRope>();
            // The renderer is set here so sr is ready without depending on when the rope's own
            // Start runs, because CalcRopePosition and ChangeRopeColor both use it.
            ur.sr = RopeObj.GetComponent<SpriteRenderer>();
            // ChangeRopeColor compares against this field, so a rope recorded as green keeps the
            // prefab's sprite until it first turns red.
            ur.ropecolor = ROPECOLOR.RopeGreen;
            ur.ID = i;

            RopeArray[i] = ur;
        }

        // The graph is fixed: each rope joins two distinct buttons, no pair of buttons repeats,
        // every button has two to four ropes, and the ropes' 30 endpoints add up to twice 15.
        RopeArray[0].button1 = ButtonArray[3];
        RopeArray[0].button2 = ButtonArray[7];

        RopeArray[1].button1 = ButtonArray[3];
        RopeArray[1].button2 = ButtonArray[6];

        RopeArray[2].button1 = ButtonArray[7];
        RopeArray[2].button2 = ButtonArray[8];

        RopeArray[3].button1 = ButtonArray[0];
        RopeArray[3].button2 = ButtonArray[6];

        RopeArray[4].button1 = ButtonArray[0];
        RopeArray[4].button2 = ButtonArray[8];

        RopeArray[5].button1 = ButtonArray[9];
        RopeArray[5].button2 = ButtonArray[7];

        RopeArray[6].button1 = ButtonArray[3];
        RopeArray[6].button2 = ButtonArray[2];

        RopeArray[7].button1 = ButtonArray[2];
        RopeArray[7].button2 = ButtonArray[4];

        RopeArray[8].button1 = ButtonArray[1];
        RopeArray[8].button2 = ButtonArray[8];

        RopeArray[9].button1 = ButtonArray[5];
        RopeArray[9].button2 = ButtonArray[1];

        RopeArray[10].button1 = ButtonArray[9];
        RopeArray[10].button2 = ButtonArray[8];

        RopeArray[11].button1 = ButtonArray[9];
        RopeArray[11].button2 = ButtonArray[5];

        RopeArray[12].button1 = ButtonArray[5];
        RopeArray[12].button2 = ButtonArray[4];

        RopeArray[13].button1 = ButtonArray[4];
        RopeArray[13].button2 = ButtonArray[9];

        RopeArray[14].button1 = ButtonArray[6];
        RopeArray[14].button2 = ButtonArray[7];
    }

    public void CalcRopePosition()
    {
        GameObject b1;
        GameObject b2;
        UntangleRope rope;
        float angle;
        float distance;
        for (int i = 0; i < ropeNumber; i++)
        {
            rope = RopeArray[i];
            b1 = rope.button1;
            b2 = rope.button2;

            // The rope is centred at the midpoint of its two buttons and stretched in width to
            // their distance, keeping its own height.
            rope.transform.position = new Vector3((b1.transform.position.x + b2.transform.position.x) / 2.0f, (b1.transform.position.y + b2.transform.position.y) / 2.0f, 0.0f);
            distance = Vector3.Distance(b1.transform.position, b2.transform.position);
            rope.sr.size = new Vector2(distance, rope.sr.size.y);
            Vector3 v1 = new Vector3(1.0f, 0.0f, 0.0f);
            Vector3 v2 = b2.transform.position - b1.transform.position;
            // Vector3.Angle is unsigned (0 to 180), so it is negated when b2 lies below b1. For
            // example, b1 at (0,0) and b2 at (0,-10) gives 90, which becomes -90 and points the
            // rope's x axis at b2.
            angle = Vector3.Angle(v1, v2);
            if (b2.transform.position.y < b1.transform.position.y)
            {
                angle = -1.0f * angle;
            }
            rope.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
        }
    }

    private float signedAngleBetween(Vector3 a, Vector3 b, bool clockwise)
    {
        float angle = Vector3.Angle(a, b);
        if (Mathf.Sign(angle) == -1 && clockwise)
        {
            angle = 360 + angle;
        }
        else if (Mathf.Sign(angle) == 1 && !clockwise)
        {
            angle = -angle;
        }
        return angle;
    }

    public void CalcRopeColor()
    {
        int redCount = 0;
        UntangleRope rope1;
        UntangleRope rope2;
        int intersect;


        // Each rope is tested against every other. Pairs that share a button are skipped, because
        // they always meet at that shared button and would otherwise count as crossing.
        for (int i = 0; i < ropeNumber; i++)
        {
            intersect = 0;

            rope1 = RopeArray[i];
            for (int j = 0; j < ropeNumber; j++)
            {
                rope2 = RopeArray[j];

                if (rope1 == rope2 || rope1.button1 == rope2.button1 || rope1.button1 == rope2.button2 || rope1.button2 == rope2.button1 || rope1.button2 == rope2.button2)
                {
                    continue;
                }

                // The Vector3 positions convert implicitly to Vector2, so z is ignored.
                if (FasterLineSegmentIntersection(rope1.button1.transform.position, rope1.button2.transform.position, rope2.button1.transform.position, rope2.button2.transform.position))
                {
                    intersect++;
                    redCount = redCount + 1;
                    // One crossing is enough to mark this rope red, so the inner loop stops here;
                    // redCount therefore counts red ropes, not crossing pairs.
                    break;
                }
            }

            if (intersect == 0)
            {
                ChangeRopeColor(rope1, ROPECOLOR.RopeGreen);
            }
            else
            {
                ChangeRopeColor(rope1, ROPECOLOR.RopeRed);
            }
        }

        // Completion is only checked while no button is held, so passing through an untangled
        // layout mid-drag does not end the level.
        if (dragedButton == null)
        {
            if (redCount == 0)
            {
                // 完成 闯关
                LevelComplete();
            }
        }
    }

    public void ChangeRopeColor(UntangleRope rope, ROPECOLOR ropecolor)
    {
        // The early return when the colour is unchanged means sprites are only reassigned on a
        // colour change, not every frame.
        if (rope.ropecolor == ropecolor)
        {
            return;
        }

        rope.ropecolor = ropecolor;

        if (rope.ropecolor == ROPECOLOR.RopeGreen)
        {
            rope.sr.sprite = SpriteRopeGreen;
        }
        else if (rope.ropecolor == ROPECOLOR.RopeRed)
        {
            rope.sr.sprite = SpriteRopeRed;
        }
        else
        {
        }
    }

    public void UserInput()
    {
        // In debug mode or for a cheat user, releasing F2 completes the level at once.
        if (ConfigManager.Instance.isDebugMode || PlayerManager.Instance.IsCheatUser())
        {
            if (Input.GetKeyUp(KeyCode.F2))
            {
                LevelComplete();
            }
        }

        // Down runs before up, so a press and release in the same frame leaves no button held and
        // MouseMove does nothing.
        MouseDown();
        MouseUp();
        MouseMove();
    }

    public void MouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            // The ray starts at the cursor's world x and y and runs 3 units straight down in 2D.
            // Only a collider tagged TagUntangleButton is picked up; a press elsewhere leaves
            // dragedButton as it was.
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), Vector2.down, 3.0f);

            if (hit.collider)
            {
                if (hit.collider.tag == "TagUntangleButton")
                {
                    dragedButton = hit.collider.gameObject;
                }
            }
        }
    }

    public void MouseUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            dragedButton = null;
        }
    }

    public void MouseMove()
    {
        if (dragedButton == null)
        {
            return;
        }

        Vector3 position = Input.mousePosition;
        position = Camera.main.ScreenToWorldPoint(position);
        position.z = 0.0f;

        // The position is clamped to the full frame, which with the defaults is x in -475..475 and
        // y in -261..339; no button margin is kept here, unlike spawning, so a dragged centre can
        // sit right on the edge.
        if (position.x < -1 * frameHalfWidth + frameOffsetX)
        {
            position.x = -1 * frameHalfWidth + frameOffsetX;
        }
        if (position.x > frameHalfWidth + frameOffsetX)
        {
            position.x = frameHalfWidth + frameOffsetX;
        }
        if (position.y < -1 * frameHalfHeight + frameOffsetY)
        {
            position.y = -1 * frameHalfHeight + frameOffsetY;
        }
        if (position.y > frameHalfHeight + frameOffsetY)
        {
            position.y = frameHalfHeight + frameOffsetY;
        }

        dragedButton.transform.position = position;

    }

    /// <summary>
    /// This is a parametric test. With segment one as p1 + t(p2 - p1) and segment two as p3 + s(p4
    /// - p3), n1/d1 is t and n2/d2 is s, and both must lie in 0..1 for the segments to cross.
    /// Comparing each numerator with its denominator by sign avoids any division.
    /// </summary>
    public bool FasterLineSegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        Vector2 v1 = p2 - p1;
        Vector2 v2 = p3 - p4;
        Vector2 v3 = p1 - p3;

        float n1 = v2.y * v3.x - v2.x * v3.y;
        float d1 = v1.y * v2.x - v1.x * v2.y;
        float n2 = v1.x * v3.y - v1.y * v3.x;
        float d2 = v1.y * v2.x - v1.x * v2.y;

        bool ret = true;

        // A zero denominator means the segments are parallel or collinear, and such segments count
        // as not crossing.
        if (d1 == 0 || d2 == 0)
        {
            ret = false;
        }
        else
        {
            // Bounds are inclusive, so touching at an endpoint counts as crossing. For example, p1
            // (0,0), p2 (2,0), p3 (1,-1) and p4 (1,1) give n1 = 2, d1 = 4, n2 = 2 and d2 = 4, so t
            // = s = 0.5 and the result is true.
            if (d1 > 0)
            {
                if (n1 < 0 || n1 > d1)
                {
                    ret = false;
                }
            }
            else
            {
                if (n1 > 0 || n1 < d1)
                {
                    ret = false;
                }
            }

            if (ret)
            {
                if (d2 > 0)
                {
                    if (n2 < 0 || n2 > d2)
                    {
                        ret = false;
                    }
                }
                else
                {
                    if (n2 > 0 || n2 < d2)
                    {
                        ret = false;
                    }
                }
            }

        }

        return ret;
    }

    public void LevelComplete()
    {
        SoundManager.Instance.PlayLevelComplete();
        // 通关流程
        isCleared = true;
        // Once isCleared is set, Update stops its crossing checks, dragging and countdown, and the
        // panel shows only the continue button.
        UITimePanel.SetActive(false);
        UIDescription.SetActive(false);
        UIButtonContinue.SetActive(true);
        UIButtonMenu.SetActive(false);
        UIButtonSkip.SetActive(false);
    }

    public void ButtonSkipClicked()
    {
        // Skipping runs the same completion path as solving, so both leave the level and panel in
        // the same state.
        LevelComplete();
    }
}
