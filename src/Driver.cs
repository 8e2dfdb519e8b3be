/*
 * Plays the driver's intro cut scene. It marks PlayerController as in a cut scene and starts
 * walking after one second. When the driver touches a DriverPoint trigger it opens the door, fades
 * the camera, then swaps itself for the driver seated at that point.
 */
using UnityEngine;

public class Driver : MonoBehaviour
{
    [SerializeField]
    private Animator driverAnim;
    [SerializeField]
    private Animator camFade;

    [HideInInspector]
    public bool iSDoorClose;
    Transform driver;
    FadeCamera cam;
    PlayerController pController;
    [SerializeField]
    private GameObject buttonCanvus;

    void Start()
    {
        pController = FindObjectOfType<PlayerController>();
        pController.iSCutScene = true;

        cam = FindObjectOfType<FadeCamera>();

        iSDoorClose = false;
        Invoke("Walking", 1.0f);
        // The button canvas stays hidden during the scene.
        buttonCanvus.SetActive(false);
    }


    void Walking()
    {
        driverAnim.SetTrigger("Walking");
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("DriverPoint"))
        {
            // Timeline from touching the point: door-open call at 1 s, fade in at 1.2 s, fade out
            // and swap at 5 s.
            driver = col.gameObject.transform.GetChild(0);
            driverAnim.SetTrigger("DoorOpen");
            Invoke("DoorOpen", 1.0f);
            Invoke("FadeCameraOn", 1.2f);
            iSDoorClose = true;
            Invoke("FadeCameraOff", 5f);
        }
    }

    void FadeCameraOn()
    {
        camFade.SetBool("isTrue", true);
    }

    void FadeCameraOff()
    {
        // The point's first child is the seated driver, shown in place of this walking one.
        driver.gameObject.SetActive(true);
        camFade.SetBool("isTrue", false);
        gameObject.SetActive(false);
    }

    void DoorOpen()
    {
        pController.BusDoorOpen();
    }
}
