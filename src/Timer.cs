/*
 * Counts down from gameTime, measured from the start time t, shows minutes and seconds in two Text
 * fields and reports failure through GameManager when the time reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text mins;
    public Text secs;
    [HideInInspector]
    public float gameTime;
    [HideInInspector]
    public float RemainingTime;
    [HideInInspector]
    public bool isTimeStart;
    [HideInInspector]
    public float t;
    float elapsed = 0;
    public GameManager gameManager;
   
    void Start()
    {
        t = Time.time;
    }

    void LateUpdate()
    {
        if (isTimeStart)
        {
            // Elapsed time is measured from t, so a new countdown needs t reset as well as
            // isTimeStart set.
            elapsed = Time.time - t;
            RemainingTime = gameTime - elapsed;
            if (RemainingTime < 0)
            {
                RemainingTime = 0;
            }
            // Example: 125.7 s left gives 2 minutes and 5 seconds, and the "00" format pads 5 to
            // "05".
            int minutes = (Mathf.FloorToInt(RemainingTime / 60));
            int sec = Mathf.FloorToInt(RemainingTime - (minutes * 60));
            mins.text = string.Format("{00:00}", minutes);
            secs.text = string.Format("{00:00}", sec);
            // Called on every LateUpdate while the time stays at zero and isTimeStart is still
            // true.
            if (RemainingTime <= 0)
            {
                gameManager.showLevelFailed();
            }
        }
        else
        {
            mins.text = string.Format("{00:00}", 0);
            secs.text = string.Format("{00:00}", 0);
        }

    }
}
