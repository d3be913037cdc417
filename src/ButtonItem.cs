/*
 * Animates a UI item with a text child: a found item shrinks to nothing, hides itself and flags
 * that it waits for a new item, and StartNewItem reactivates it to grow back from zero to full
 * size. Update runs one animation per frame, and the found animation takes priority.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonItem : MonoBehaviour
{
    public Text textObj;
    public bool bFounded = false;
    public bool bNewItem = false;
    public bool bWaitForNewItem = false;
    public string IDs = string.Empty;
    private float scaleSpeed = 2f;

    // Use this for initialization
    void Start()
    {
        // Caches the Text on the child named "Text".
        this.textObj = (Text)transform.Find("Text").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (bFounded)
        {
            ProcessFoundedAnimation();
        }
        else if (bNewItem)
        {
            ProcessNewItemAnimation();
        }
    }

    public void ProcessFoundedAnimation()
    {
        // At 2 units per second a scale of 1 reaches 0 in about half a second; z is left
        // untouched.
        float value = scaleSpeed * Time.deltaTime;
        transform.localScale = new Vector3(transform.localScale.x - value, transform.localScale.y - value, transform.localScale.z);
        if (transform.localScale.x <= 0)
        {
            transform.localScale = new Vector3(0, 0, transform.localScale.z);
            bFounded = false;
            gameObject.SetActive(false);

            // Set after deactivation and cleared again by StartNewItem, so it marks the gap
            // between hiding and the next item.
            this.bWaitForNewItem = true;
        }
    }

    public void ProcessNewItemAnimation()
    {
        float value = scaleSpeed * Time.deltaTime;
        transform.localScale = new Vector3(transform.localScale.x + value, transform.localScale.y + value, transform.localScale.z);
        if (transform.localScale.x >= 1)
        {
            transform.localScale = new Vector3(1, 1, transform.localScale.z);
            bNewItem = false;
        }
    }

    public void StartFounded()
    {
        bFounded = true;
    }

    public void StartNewItem()
    {
        this.bNewItem = true;
        this.bWaitForNewItem = false;
        transform.localScale = new Vector3(0, 0, 1);
        gameObject.SetActive(true);
    }
}
