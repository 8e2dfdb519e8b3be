using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
    private int target = 60;

    // Use this for initialization
    private void Start()
    {
        // targetFrameRate is ignored while vSync is on, so vSync is turned off first.
        QualitySettings.vSyncCount = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        // Reapplied whenever anything else changes the rate.
        if (target != Application.targetFrameRate)
            Application.targetFrameRate = target;
    }
}
