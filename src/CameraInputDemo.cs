using UnityEngine;
using SWS;
using DG.Tweening;

public class CameraInputDemo : MonoBehaviour
{
    /*
     * This example script allows you to manually resume
     * a paused 'splineMove' component.
     * 
     * "up arrow key": resume movement
     */
    public string infoText = "Welcome to this customized input example";
    splineMove myMove;

    void Start()
    {
        //store splineMove
        myMove = gameObject.GetComponent<splineMove>();

        //initialize move
        myMove.StartMove();
        // Starting and then pausing at once creates the tween, so Update can test IsPlaying.
        myMove.Pause(0f);
    }

    void Update()
    {
        // Input is read only while a tween exists and is paused.
        if (myMove.tween == null || myMove.tween.IsPlaying())
            return;

        //handle customized input
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            myMove.Resume();
        }
    }

    void OnGUI()
    {
        // The info box is drawn only while movement is stopped.
        if (myMove.tween != null && myMove.tween.IsPlaying())
            return;

        GUI.Box(new Rect(Screen.width - 150, Screen.height / 2, 150, 100), string.Empty);

        Rect rect = new Rect(Screen.width - 130, Screen.height / 2 + 10, 110, 90);
        GUI.Label(rect, infoText);
    }

    public void ShowInformation(string text)
    {
        infoText = text;
    }
}
