/*
 * Drives a cooldown fill on a button image. StartRecharge empties the fill, dims the image to 0.66
 * alpha and records the start time. Update then advances the fill while recharging and the level
 * is not paused. EndRecharge restores full fill and alpha and clears the matching LevelManager
 * flag. The cooldown length is chosen by the object's name and the current player's game mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRecharge : MonoBehaviour
{
    /// <summary>
    /// This is true between StartRecharge and EndRecharge, and Update only advances the fill while
    /// it is set.
    /// </summary>
    public bool bRecharge = false;
    public Image img = null;

    private float startTime;

    // Use this for initialization
    void Start()
    {
        if (img == null)
        {
            img = gameObject.GetComponent<Image>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (bRecharge && !LevelManager.Instance.bPaused)
        {
            ProcessRecharge();
        }
    }

    public void ProcessRecharge()
    {
        // Any object name not listed below falls back to 5 seconds.
        float tagetTime = 5.0f;

        if (gameObject.name == "ButtonLevelHint" || gameObject.name == "DifferButtonHint")
        {
            if (PlayerManager.Instance.currentPlayer.gameMode == "challenge")
            {
                tagetTime = ConfigManager.Instance.challengeHintRechargeTime;
            }
            else
            {
                tagetTime = ConfigManager.Instance.casualHintRechargeTime;
            }
        }
        else if (gameObject.name == "ButtonLevelSuperHint")
        {
            if (PlayerManager.Instance.currentPlayer.gameMode == "challenge")
            {
                tagetTime = ConfigManager.Instance.challengeSuperHintRechargeTime;
            }
            else
            {
                tagetTime = ConfigManager.Instance.casualSuperHintRechargeTime;
            }
        }
        else
        {
        }

        // The fill is elapsed time over target time; for example, with a 10 s target and 4 s since
        // StartRecharge the fill is 0.4. startTime is not moved during a pause, so paused time
        // still counts toward the fill.
        float fillAmount = (Time.time - startTime) / tagetTime;
        // Reaching 1 clamps the fill and ends the recharge, which clears bRecharge and so stops
        // further calls from Update.
        if (fillAmount >= 1.0f)
        {
            fillAmount = 1.0f;
            EndRecharge();
        }
        img.fillAmount = fillAmount;
    }

    public void StartRecharge()
    {
        bRecharge = true;
        if (img == null)
        {
            img = gameObject.GetComponent<Image>();
        }
        img.fillAmount = 0;
        // Only the alpha changes and the RGB is kept, so a hover tint already on the image stays.
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0.66f);
        startTime = Time.time;
    }

    public void EndRecharge()
    {
        bRecharge = false;
        if (img == null)
        {
            img = gameObject.GetComponent<Image>();
        }
        img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
        img.fillAmount = 1.0f;

        // Both hint buttons clear the shared bHintRecharge flag, while the super hint button has
        // its own flag.
        if (gameObject.name == "ButtonLevelSuperHint")
        {
            LevelManager.Instance.bSuperHintRecharge = false;
        }
        else if (gameObject.name == "ButtonLevelHint")
        {
            LevelManager.Instance.bHintRecharge = false;
        }
        else if (gameObject.name == "DifferButtonHint")
        {
            LevelManager.Instance.bHintRecharge = false;
        }
    }
}
