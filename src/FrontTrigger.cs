/*
 * Stops a spline-following vehicle while the player or another car is in its front trigger, and
 * resumes it half a second after they leave, keeping the vehicle upright every frame.
 */
using UnityEngine;

public class FrontTrigger : MonoBehaviour {
    private Vector3 initRotation;
    /// <summary>
    /// A value of -1 means idle; a positive value is the countdown to resume.
    /// </summary>
    private float delay = -1;
    // Use this for initialization
    void Start () {
        initRotation = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        // Fires on the frame the countdown crosses zero, for example from 0.5 down through frames
        // to about -0.02, and then returns delay to the idle value of -1.
        if (delay < 0 && delay > -1)
        {
            gameObject.GetComponent<SWS.splineMove>().Resume();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            foreach (var wheel in gameObject.GetComponentsInChildren<WheelRotation>()) {
                wheel.enabled = true;
            }
            delay = -1;
        }

        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
    }

    private void LateUpdate()
    {
        // Keeps only the current yaw and restores the starting pitch and roll, so the vehicle does
        // not tip.
        initRotation.y = transform.eulerAngles.y;
        transform.eulerAngles = initRotation;
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player" || other.gameObject.tag == "Traffic")
        {
            gameObject.GetComponent<SWS.splineMove>().Pause(0);
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            foreach (var wheel in gameObject.GetComponentsInChildren<WheelRotation>())
            {
                wheel.enabled = false;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Traffic")
        {
            // Each exit restarts the half-second wait, and OnTriggerStay keeps the vehicle paused
            // while anything remains inside the trigger.
            delay = 0.5f;
        }
    }
}
