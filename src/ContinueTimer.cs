/*
 * Counts a continue offer down in milliseconds, shows the remaining whole number, and resets the
 * game at zero unless the continue was used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueTimer : MonoBehaviour
{

    public static float timer = -1;
    public static ContinueTimer instance;
    public Text txt_counter;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Update()
    {
        if (timer >= 0)
        {
            // After crossing zero, ResetGame runs only if the value lands between -5 and 0; -5 or
            // lower is just set back to -1 on the next frame.
            timer -= Time.deltaTime * 1000;
            if (timer >= 0)
            {
                txt_counter.text = timer.ToString("F0");
            }
            else if (timer < 0 && timer > -5)
            {
                if (!GameManager.isContinueUsed)
                {
                    // ResetGame sets the timer back to -1, so this fires once.
                    GameManager.instance.ResetGame();
                }
            }
        }
        else if (timer <= -5)
        {
            timer = -1;
        }
    }

    public static void NoThanks(bool showAd = true)
    {
        timer = -1;
        GameManager.instance.ResetGame();
        GameManager.instance.components.uiManager.panels.pnl_continue.SetActive(false);
    }
}
