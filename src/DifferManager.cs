/*
 * Runs a spot-the-difference minigame. Start clears the object pool, binds the UI panel's
 * children, loads the marker and particle prefabs, picks a background from the player's level ID
 * and seeds ten difference IDs. Each unpaused frame, until the level is cleared, it reads clicks
 * and debug keys, counts down to showing a skip button, checks whether every ID has been removed,
 * and refreshes the remaining-count label. A click on a difference marks it and its mirror found,
 * drops its ID and spawns markers on both. The hint button sends a pooled particle toward the
 * first unfound difference. The level ends when the ID list is empty, when the skip button is
 * pressed, or on a debug key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DifferManager : MonoBehaviour {
	/// <summary>
	/// Set only by LevelComplete and never cleared here; once true, Update stops handling input,
	/// the countdown and the label.
	/// </summary>
	private bool isCleared = false;
    /// <summary>
    /// Becomes true when the skip countdown runs out, so ProcessSkip stops counting and leaves the
    /// skip button shown.
    /// </summary>
    private bool isShowSkip = false;
    /// <summary>
    /// InitUI overwrites this with the configured skip time before any frame counts it down.
    /// </summary>
    private float timeLeft = 30.0f;

    public GameObject prefabChecked;
    public GameObject prefabMyFlyParticle;
    public GameObject level1Background;
    public GameObject level2Background;
    public GameObject level3Background;
    public GameObject aimCursor;

    public GameObject UIDescription;
    public GameObject UIButtonMenu;
    public GameObject UIButtonHint;
    public GameObject UIButtonSkip;
    public GameObject UIButtonContinue;
    public GameObject UITimePanel;
    public GameObject UIPopMenu;
    public GameObject UIOptions;
    public Text textTimer;
    /// <summary>
    /// Difference IDs still to find, seeded with 1 to 10 by CreateLevel; the level is complete when
    /// this list is empty.
    /// </summary>
    public List<int> itemList = new List<int>();

    /// <summary>
    /// The order matters: InitUI binds the UI references that ProcessSkip and LevelComplete use,
    /// and LoadPrefab must run before any click or hint instantiates a prefab.
    /// </summary>
    void Start () {
		UnitySingletonPersistent<ObjectManager>.Instance.Clear ();

		InitUI ();
        LoadPrefab();
		CreateLevel ();
	}
	
	/// <summary>
	/// While paused nothing runs, including the skip countdown; once cleared, the UI stays as
	/// LevelComplete left it.
	/// </summary>
	void Update () {
        if (UnitySingletonPersistent<LevelManager>.Instance.bPaused) {
            return;
        }

        if (!isCleared) {
            UserInput();
            ProcessSkip();

            if (CheckLevelComplete()) {
                LevelComplete();
            }

            UpdateUI();
        }
	}

    /// <summary>
    /// Resets the countdown and finds each control by its path under the differ level panel, so
    /// renaming those children breaks these lookups; the skip and continue buttons start hidden.
    /// </summary>
    public void InitUI() {
        isShowSkip = false;
        timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime();

        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.SetActive (true);
        textTimer = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/TimePanel/TextTimer").GetComponent<Text> ();
        UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/TimePanel").gameObject;
        UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/Description").gameObject;
        UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonMenu").gameObject;
        UIButtonHint = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonHint").gameObject;
        UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonSkip").gameObject;
        UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonContinue").gameObject;
        textTimer.text = ((int)Mathf.Round (timeLeft)).ToString ();
        UITimePanel.SetActive (true);
        UIDescription.SetActive (true);
        UIButtonContinue.SetActive (false);
        UIButtonHint.SetActive (true);
        UIButtonMenu.SetActive (true);
        UIButtonSkip.SetActive (false);
    }

    /// <summary>
    /// Shows the localized description followed by the remaining count; with three IDs left, the
    /// text ends in " (3)".
    /// </summary>
    public void UpdateUI() {
        if (UIDescription == null) {
            UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/Description").gameObject;
        }

        int count = itemList.Count;

        UIDescription.GetComponent<Text> ().text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue ("minigame_differ_desc")
            + " (" + count.ToString () + ")";
    }

    public void LoadPrefab() {
        prefabChecked = Resources.Load("PrefabChecked") as GameObject;
        prefabMyFlyParticle = Resources.Load("PrefabMyFlyParticle") as GameObject;
    }
    
    /// <summary>
    /// Level IDs 18 and 34 select backgrounds 2 and 3; ID 2 and every other ID fall back to
    /// background 1. It also clears any leftover hint recharge, so the hint button starts full and
    /// usable.
    /// </summary>
    public void CreateLevel() {
        int level = 1;

        if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 2) {
            level = 1;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 18) {
            level = 2;
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 34) {
            level = 3;
        }

        UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn (3);

        // Level generate
        UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
        UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge = false;
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonHint").GetComponent<Image> ().fillAmount = 1.0f;
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonHint").GetComponent<ButtonRecharge> ().EndRecharge ();

        // Item list init
        itemList.Clear ();

        // Adds IDs 1 through 10 and each found pair removes one, so the DifferItem ids under a
        // background must match these values for the level to complete.
        for (int i = 1; i < 11; i++) {
            itemList.Add (i);
        }

        if (level == 1) {
            level1Background.gameObject.SetActive(true);
            level2Background.gameObject.SetActive(false);
            level3Background.gameObject.SetActive(false);
        }
        else if (level == 2) {
            level1Background.gameObject.SetActive(false);
            level2Background.gameObject.SetActive(true);
            level3Background.gameObject.SetActive(false);
        }
        else if (level == 3) {
            level1Background.gameObject.SetActive(false);
            level2Background.gameObject.SetActive(false);
            level3Background.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// F2 completes the level and F3 ends the hint recharge, but only in debug mode or for a cheat
    /// user; mouse handling runs every frame regardless.
    /// </summary>
    public void UserInput() {
        if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode ||
            UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser ()) {
            if (Input.GetKeyUp (KeyCode.F2)) {
                LevelComplete ();
            }
            else if (Input.GetKeyUp (KeyCode.F3)) {
                UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonHint").GetComponent<ButtonRecharge> ().EndRecharge ();
            }
        }

        MouseUp();
        MouseMove();
    }

    /// <summary>
    /// Reacts to the button press, not the release.
    /// </summary>
    public void MouseUp() {
        if (Input.GetMouseButtonDown(0)) {
            // Find difference item.
            Vector3 mousePosition = Input.mousePosition;
            Ray rayPos = Camera.main.ScreenPointToRay (mousePosition);
            // Casts a 2D ray one unit downward from the clicked world point, so the hit is the
            // collider under the pointer.
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(rayPos.origin.x, rayPos.origin.y), Vector2.down, 1.0f); 
            
            if (hit.collider) {
                DifferItem diffItem = hit.collider.GetComponent<DifferItem>();
                // Found items are ignored, so a second click on either copy of a pair does
                // nothing.
                if (diffItem.isFound) {
                    return;   
                }
                
                DifferItem mirrorItem = diffItem.mirrorObject.GetComponent<DifferItem>();
                CreateSelectedCircle(diffItem, mirrorItem);

                diffItem.isFound = true;
                mirrorItem.isFound = true;
                
                // Only the clicked item's id is removed; because the mirror is also marked found,
                // a later click on it cannot remove anything. Removing an id that is not in the
                // list leaves the list unchanged.
                itemList.Remove(diffItem.id);
                UnitySingletonPersistent<SoundManager>.Instance.PlayItemFound();
            }
        }
    }

    /// <summary>
    /// Mirrors the pointer into the other half of the playfield. When the pointer is inside |x| at
    /// most 523 and |y| at most 390, the cursor is shifted 523 units toward the other side: x = 200
    /// puts it at -323, and x = -100 puts it at 423. Outside that box the cursor is hidden.
    /// </summary>
    public void MouseMove() {
        if (isCleared) {
            aimCursor.SetActive (false);
        } 
        else {
            // Mouse position in world space.
            Vector3 position = Input.mousePosition;
            position = Camera.main.ScreenToWorldPoint (position);
            position.z = 0;

            if (Mathf.Abs (position.x) <= 523.0f && Mathf.Abs (position.y) <= 390.0f) {
                aimCursor.SetActive (true);
                if (position.x >= 0) {
                    aimCursor.transform.position = new Vector3 (position.x - 523.0f, position.y, 0);
                }
                else {
                    aimCursor.transform.position = new Vector3 (position.x + 523.0f, position.y, 0);
                }
            }
            else {
                aimCursor.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Counts down by frame time and rounds the value for display, so 12.6 s left shows 13. When
    /// the count reaches zero it hides the timer, shows the skip button and stops counting.
    /// </summary>
    public void ProcessSkip() {
        if (isShowSkip) {
            return;
        }

        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0) {
            isShowSkip = true;

            UITimePanel.SetActive (false);
            UIDescription.SetActive (true);
            UIButtonContinue.SetActive (false);
            UIButtonHint.SetActive (true);
            UIButtonMenu.SetActive (true);
            UIButtonSkip.SetActive (true);
        }

        textTimer.text = ((int)Mathf.Round (timeLeft)).ToString ();
    }

    /// <summary>
    /// Places one checked marker on each copy of the pair, with z forced to 0.
    /// </summary>
    public void CreateSelectedCircle(DifferItem item, DifferItem mirrorItem) {
        GameObject goChecked = null;
        goChecked = (GameObject)Instantiate(prefabChecked);
        goChecked.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, 0);

        goChecked = (GameObject)Instantiate(prefabChecked);
        goChecked.transform.position = new Vector3(mirrorItem.transform.position.x, mirrorItem.transform.position.y, 0);
    }

	public bool CheckLevelComplete() {
        if (itemList.Count > 0) {
            return false;    
        }

        return true;
	}

    public void ButtonSkipClicked () {
        LevelComplete ();
    }

    /// <summary>
    /// Does nothing while a recharge is in progress; otherwise it starts the recharge and sends a
    /// hint particle from the button's position.
    /// </summary>
    public void ButtonHintClicked (Vector3 buttonHintPosition) {
        if (UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge) {
            return;
        }

        UnitySingletonPersistent<LevelManager>.Instance.bHintRecharge = true;
        CreateParticleSystem (buttonHintPosition, "hint");
        UnitySingletonPersistent<UIManager>.Instance.dialogDifferLevelPanel.transform.Find ("LevelPanel/DifferButtonHint").GetComponent<ButtonRecharge> ().StartRecharge ();
    }
    
    /// <summary>
    /// Takes a pooled particle for any type string, but only "hint" gives it a target: the first
    /// child of the active background, in hierarchy order, that has an unfound DifferItem. When
    /// every item is already found, no hint is started.
    /// </summary>
    public void CreateParticleSystem(Vector3 startPosition, string particleSystemType) {
		ExtendGameObject p = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(prefabMyFlyParticle, OBJECTTYPE.MYFLYPARTICLE);

        if (particleSystemType == "hint") {
            GameObject currentLevelBackground = null;

            if (level1Background.activeSelf) {
                currentLevelBackground = level1Background;
            }
            else if (level2Background.activeSelf) {
                currentLevelBackground = level2Background;
            }
            else if (level3Background.activeSelf) {
                currentLevelBackground = level3Background;
            }

            Vector3 targetPosition = Vector3.zero;
            
            foreach (Transform child in currentLevelBackground.transform) {
                DifferItem di = null;
                di = child.GetComponent<DifferItem>();

                if (di != null && !di.isFound) {
                    targetPosition = di.transform.position;
                    p.transform.position = startPosition;
                    ((MyFlyParticle)p.mainBehaviour).StartHintSystem(targetPosition);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Setting isCleared stops Update from handling input, the countdown and the label; only the
    /// continue button stays visible.
    /// </summary>
    public void LevelComplete() {
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete();
        isCleared = true;
        aimCursor.SetActive(false);

        // UI
        UITimePanel.SetActive (false);
        UIDescription.SetActive (false);
        UIButtonContinue.SetActive (true);
        UIButtonHint.SetActive (false);
        UIButtonMenu.SetActive (false);
        UIButtonSkip.SetActive (false);
    }
}
