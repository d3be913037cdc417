/*
 * Drives two sprite effects: a super hint that flashes the sprite between white and grey every 0.1
 * seconds, and a found effect that grows the sprite while fading it out, then resets and
 * deactivates it. Update runs both, and they can run together; within one frame the found fade
 * writes the colour last. Each entry point fetches the renderer when it is not assigned.
 */
using UnityEngine;

public class HiddenItem : MonoBehaviour
{
    public SpriteRenderer sr;
    public bool bFounded = false;
    private bool bSuperHint = false;
    private Color normalColor;
    private Color darkColor;
    private Color fadeColor;
    private float startTime;
    private float flipInterval = 0.1f;

    // Use this for initialization
    void Start()
    {
        this.normalColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
        this.darkColor = new Color(128f / 255f, 128f / 255f, 128f / 255f, 255f / 255f);
        this.fadeColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

        if (this.sr == null)
        {
            this.sr = GetComponent<SpriteRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (this.bSuperHint == true)
        {
            ProcessAnimation();
        }

        if (this.bFounded == true)
        {
            ProcessFoundedAnimation();
        }
    }

    public void ProcessAnimation()
    {
        if (Time.time - startTime >= flipInterval)
        {
            startTime = Time.time;

            // Any colour other than normal flips to normal on the next tick, including one left by
            // the found fade.
            if (this.sr.color == this.normalColor)
            {
                this.sr.color = this.darkColor;
            }
            else
            {
                this.sr.color = this.normalColor;
            }
        }
    }

    public void ProcessFoundedAnimation()
    {
        float valueScale = 1f;
        float valueAlpha = 2f;
        // Per second the scale grows by 1 and alpha drops by 2, so from full alpha the fade ends
        // after about 0.5 seconds with the scale near 1.5.
        float scaleSpeed = valueScale * Time.deltaTime;
        float alphaSpeed = valueAlpha * Time.deltaTime;

        transform.localScale = new Vector3(transform.localScale.x + scaleSpeed, transform.localScale.y + scaleSpeed, transform.localScale.z);

        fadeColor.a = fadeColor.a - alphaSpeed;
        if (fadeColor.a <= 0)
        {
            // Clamping to exactly 0 lets the equality check below end the effect.
            fadeColor.a = 0f;
        }

        sr.color = fadeColor;

        if (this.sr.color.a == 0)
        {
            EndFounded();
        }
    }

    public void StartSuperHint()
    {
        this.bSuperHint = true;
        if (this.sr == null)
        {
            this.sr = GetComponent<SpriteRenderer>();
        }

        this.startTime = Time.time;
    }

    public void EndSuperHint()
    {
        this.bSuperHint = false;
        this.sr.color = this.normalColor;
    }

    public void StartFounded()
    {
        this.bFounded = true;
        if (this.sr == null)
        {
            this.sr = GetComponent<SpriteRenderer>();
        }

        this.sr.color = this.normalColor;
    }

    public void EndFounded()
    {
        this.bFounded = false;
        // Restores full alpha and unit scale so that a later StartFounded begins from the same
        // state.
        this.fadeColor = this.normalColor;
        transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.SetActive(false);
    }
}
