/*
 * Runs the bus side of a stop-and-passenger loop. Trigger zones tagged "Start", "Mid" and "Finish"
 * are remembered on entry. While no pick or drop has been done at that stop, Update checks that
 * the bus is within 1.5 units and lined up with the stop, then calls the matching stop handler.
 * Each handler starts a cut-scene that disables driving and opens the door, then sets a one-shot
 * flag (go, isMid or goAgain) that Update turns into a timed chain of Invoke calls for fading,
 * seating, closing the door and returning control. PlayerPrefs carries progress between these
 * steps: "RouteSelected" gates the pickup, and "IsMidComplete" must reach 2 before the finish drop
 * is allowed. Collisions drain pessengerComfort, and reaching zero fails the level once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private Animator animFadeCam;

    [SerializeField]
    private Animator doorOpenAnim;
    public List<Transform> wayPointsList;
    public List<GameObject> SeatPositsion;
    public GameObject gamePlayCanvas;
    public GameObject rccCam;
    public GameObject fadeCam;
    public GameObject gamePlayCanvus;


    [SerializeField]
    private Transform _DialoguePanel;

    [HeaderAttribute("Angle Limit")]
    [SerializeField]
    private float limit = 15f;

    [HideInInspector]
    public bool iSCutScene;

    [HideInInspector]
    public bool isPessengerDrooped;

    [HideInInspector]
    public bool sitPessenger;

    [HideInInspector]
    public List<GameObject> allPessengerList;

    /// <summary>
    /// Starts at 100 and only falls, through OnCollisionEnter. At zero or below, Update fails the
    /// level.
    /// </summary>
    [HideInInspector]
    public float pessengerComfort;

    [HideInInspector]
    public bool isMid;

    /// <summary>
    /// One-shot flags set by the stop handlers. Update schedules the matching Invoke chain and
    /// clears the flag in the same frame, so each handler call schedules its chain once.
    /// </summary>
    private bool go;
    private bool goAgain;
    private bool isFailed;

    private Driver driver;

    /// <summary>
    /// Counts pick or drop actions at the current stop. While it is 0, Update keeps checking the
    /// stop, and leaving a stop zone resets it.
    /// </summary>
    [HideInInspector]
    public int pickDropCount;

    private List<GameObject> Pessengers;
    private GameObject stop;
    private GameObject start;
    private GameObject finish;
    private GameObject tiggerBusStop;
    [HideInInspector]
   public GameObject midStop;

    private GameObject otherObject;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("Instruction"))
        {
            PlayerPrefs.SetInt("Instruction", 1);
        }
        pessengerComfort = 100;
        allPessengerList = new List<GameObject>();
        driver = FindObjectOfType<Driver>();
        // "RouteSelected" is forced to 0 here and in OnEnable, so every run starts at the
        // route-selection step in StartTrigger.
        PlayerPrefs.SetInt("RouteSelected", 0);
    }

    private void OnEnable()
    {
        pessengerComfort = 100;
        isFailed = false;
        pickDropCount = 0;
        start = null;
        midStop = null;
        finish = null;
        PlayerPrefs.SetInt("RouteSelected", 0);
    }
    private void Update()
    {
        
        // Only one stop is checked per frame: start takes precedence over midStop, and midStop
        // over finish. A parking hint is shown while the bus is almost stopped (speed under 1)
        // outside the 1.5-unit radius and the stop's marker child is still active. Because the
        // dialogue coroutine restarts on every such frame, the hint stays up until the bus moves
        // or gets close.
        if (start != null && pickDropCount == 0)
        {
            if(Vector3.Distance(transform.position, start.transform.position) < 1.5)
            {
                CheckAngle();
            }
            if (GetComponent<Rigidbody>().velocity.magnitude < 1f && Vector3.Distance(transform.position, start.transform.position) > 1.5 && start.gameObject.transform.GetChild(1).gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("请将车正确停在绿箱内"));
            }
        }
        else
        if (midStop != null && pickDropCount == 0)
        {
            if (Vector3.Distance(transform.position, midStop.transform.position) < 1.5)
            {
                CheckAngle();
            }
            if (GetComponent<Rigidbody>().velocity.magnitude < 1f && Vector3.Distance(transform.position, midStop.transform.position) > 1.5 && midStop.gameObject.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("请将车正确停在绿箱内"));
            }
        }
        else
         if (finish != null && pickDropCount == 0)
        {
            if (Vector3.Distance(transform.position, finish.transform.position) < 1.5)
            {
                CheckAngle();
            }
            if (GetComponent<Rigidbody>().velocity.magnitude < 1f && Vector3.Distance(transform.position, finish.transform.position) > 1.5 && finish.gameObject.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("请将车正确停在绿箱内"));
            }
        }


        // isFailed stops the failure screen from being requested again on later frames.
        if (pessengerComfort <= 0 && !isFailed)
        {
            isFailed = true;
            gamePlayCanvus.GetComponent<GameManager>().showLevelFailed();
        }

        // Pickup timeline after StartTrigger, in seconds from now: fade in at 12, seat passengers
        // and fade out at 15, close the door at 17.2, and hand back control at 20.7.
        if (go)
        {
            Invoke("FadeCameraOn",12f);
            Invoke("PessengerSit", 15f);
            Invoke("FadeCameraOff",15f);
            Invoke("BusDoorClose",17.2f);
            Invoke("showControl",20.7f);
            go = false;
        }

        if (isMid)
        {            
            Invoke("FadeCameraOn",3f);
            Invoke("Ad", 7f);
            Invoke("FadeCameraOff", 8f);
            Invoke("BusDoorClose",11f);
            // Advances a counter that wraps after 2: a stored 0 becomes 1, 1 becomes 2, and 2 or
            // more becomes 0. FinishTrigger accepts the drop only when it reads 2, so two mid-stop
            // visits are needed after the pickup.
            int IsMidComplete = 0;
            if (PlayerPrefs.GetInt("IsMidComplete") < 2)
                IsMidComplete = PlayerPrefs.GetInt("IsMidComplete") + 1;
            PlayerPrefs.SetInt("IsMidComplete", IsMidComplete);
            isMid = false;
            Invoke("Instruction", 16f);

        }

        // Drop timeline after FinishTrigger: fade in at 2 s, fade out at 6 s, door closed at 10.2
        // s. Control is not handed back in this chain.
        if (goAgain)
        {
            Invoke("FadeCameraOn",2f);
            isPessengerDrooped = true;
            Invoke("FadeCameraOff",6f);
            Invoke("BusDoorClose",10.2f);
            goAgain = false;
        }
        
        // When the found Driver signals that its door is closed, the bus door closes after 5 s,
        // control returns at 8.7 s and the engine is toggled at 8.9 s. Clearing the flag prevents
        // rescheduling. showControl later drops the driver reference, after which this path no
        // longer runs.
        if(driver != null && driver.iSDoorClose == true)
        {
            Invoke("BusDoorClose",5f);
            Invoke("showControl",8.7f);
            Invoke("StartEngine",8.9f);
            driver.iSDoorClose = false;
        }

        // Applied every frame during a cut-scene, so driving and the driving camera stay off until
        // showControl clears iSCutScene.
        if (iSCutScene == true)
        {
            rccCam.SetActive(false);
            GetComponent<RCC_CarControllerV3>().enabled = false;
        }
 
    }

    private void OnTriggerEnter(Collider col)
    {
        // Entering any stop zone first forgets all three stops, so only the zone just entered is
        // held.
        if(col.CompareTag("Start") || col.CompareTag("Mid") || col.CompareTag("Finish"))
        {
        
            if(start != null || midStop != null || finish != null)
            {
                start = null;
                midStop = null;
                finish = null;
            }
        }


        if (col.CompareTag("Start"))
        {
            start = col.gameObject;
        }
        if (col.CompareTag("Mid"))
        {
            midStop = col.gameObject;
        }
        if (col.CompareTag("Finish"))
        {
            finish = col.gameObject;
        }

        
        if (col.CompareTag("Instruction"))
        {
            if (PlayerPrefs.GetInt("Instruction") == 1)
            {
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("让一些乘客在下一站下车"));
            }

        }
    }

    /// <summary>
    /// Re-assigns the stop on every physics step inside it. A reference cleared by entering an
    /// overlapping zone therefore comes back while the bus is still in this one.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Start"))
        {
            start = col.gameObject;
        }
        if (col.CompareTag("Mid"))
        {
            midStop = col.gameObject;
        }
        if (col.CompareTag("Finish"))
        {
            finish = col.gameObject;
        }
    }

    /// <summary>
    /// Leaving a stop resets pickDropCount so the next stop gets checked. The BusStop isPick flag
    /// is set to false on leaving the start and to true on leaving the finish.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Start"))
        {
            pickDropCount = 0;
            start = null;
            col.GetComponent<BusStop>().isPick = false;

        }
        if (col.CompareTag("Mid"))
        {
            pickDropCount = 0;
            midStop = null;
        }
        if (col.CompareTag("Finish"))
        {
            pickDropCount = 0;
            finish = null;
            col.GetComponent<BusStop>().isPick = true;
        }
    }

    /// <summary>
    /// Each hit costs 5 * (speed / 100 * 35) = 1.75 * speed. At 20 units/s the bus loses 35
    /// comfort, and a single hit at about 57.2 units/s or more empties a full 100.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    { 
        float comfortOfPassenger = (GetComponent<Rigidbody>().velocity.magnitude / 100) * 35;
        pessengerComfort = pessengerComfort - (5 * comfortOfPassenger);
    }

    /// <summary>
    /// Accepts the bus yaw within ±limit of the stop's yaw, across the 360° wrap. Example: a stop
    /// at 5° with limit 15 gives limit_1 350 and limit_2 20, so yaw must lie in (350, 360) or [0,
    /// 20). Yaw 0 is taken; the other bounds are exclusive.
    /// </summary>
    private void CheckAngle()
    {
        _DialoguePanel.gameObject.SetActive(false);
        StopCoroutine("ShowDialogue");
        // When several stops are held, the last match sets the reference angle (finish over mid
        // over start), while the handler below picks start first.
        if (start != null)
        {
            otherObject = start;
        }
        if (midStop != null)
        {
            otherObject = midStop;
        }
        if (finish != null)
        {
            otherObject = finish;
        }

        float selfAngle_y = transform.eulerAngles.y;
        float otherAngle_y = otherObject.transform.eulerAngles.y;

        float limit_1 = otherAngle_y - limit;
        float limit_2 = otherAngle_y + limit;

        if (limit_2 > 360)
        {
            limit_2 = limit_2 - 360;
        }
        if (limit_1 < 0)
        {
            limit_1 = 360 + limit_1;
        }


        if (limit_1 > limit_2)
        {
            if ((selfAngle_y > limit_1 && selfAngle_y < 360) || (selfAngle_y < limit_2 && selfAngle_y >= 0))
            {
                if (start != null)
                {
                    StartTrigger();
                }
                else if (midStop != null)
                {
                    MidTrigger();
                }
                else if (finish != null)
                {
                    FinishTrigger();
                }
            }
        }
        else
        {
            if (selfAngle_y > limit_1 && selfAngle_y < limit_2)
            {
                if (start != null)
                {
                    StartTrigger();
                }
                else if (midStop != null)
                {
                    MidTrigger();
                }
                else if (finish != null)
                {
                    FinishTrigger();
                }
            }
        }
    }

    /// <summary>
    /// "RouteSelected" works as a small state machine. A missing key is set to 0. A value of 0
    /// opens route selection and hides the gameplay canvas. A value of 1 performs the pickup and
    /// moves on to 2. Any other value does nothing.
    /// </summary>
    private void StartTrigger()
    {
        PlayerPrefs.SetInt("HitTrigger", 1);
        if (!PlayerPrefs.HasKey("RouteSelected"))
        {
            PlayerPrefs.SetInt("RouteSelected", 0);
        }
        else if (PlayerPrefs.GetInt("RouteSelected") == 0)
        {
            gamePlayCanvus.GetComponent<GameManager>().ShowRouteSelection();
            gamePlayCanvas.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("RouteSelected") == 1)
        {
            // Hiding marker child 1 also ends Update's parking hint for this stop, since the hint
            // tests that same child.
            start.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            start.gameObject.GetComponent<BusStop>().isPlayer = true;
            start.gameObject.GetComponent<BusStop>().isInvokeSit = true;
            CutScene();
            BusDoorOpen();
            start.GetComponent<BusStop>().ActivePlayers(wayPointsList, SeatPositsion);
            go = true;
            PlayerPrefs.SetInt("RouteSelected", 2);
            // Resets the mid-stop counter, so the finish needs two new mid visits after this
            // pickup.
            PlayerPrefs.SetInt("IsMidComplete", 0);
            pickDropCount++;
        }
    }

    /// <summary>
    /// Pauses all audio, which BusDoorOpen resumes only when no Driver was found. The drop itself
    /// waits one second, going through MidStop, which reads the stop saved in stop.
    /// </summary>
    private void MidTrigger()
    {
        AudioListener.pause = true;
        midStop.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        CutScene();
        BusDoorOpen();
        stop = midStop.gameObject;
        Invoke("MidStop", 1f);
        isMid = true;
       pickDropCount++;
    }

   /// <summary>
   /// Completes the level only when the counter shows two mid-stop visits. An earlier arrival gets
   /// a hint dialogue instead and leaves pickDropCount at 0, so the check repeats.
   /// </summary>
   private void FinishTrigger()
    {
        if (PlayerPrefs.GetInt("IsMidComplete") == 2)
        {
            finish.gameObject.GetComponent<BusStop>().isInvokeSit = false;
            sitPessenger = false;
            finish.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            CutScene();
            BusDoorOpen();
            finish.GetComponent<BusStop>().DropPessenger(allPessengerList);
            goAgain = true;
            pickDropCount++;
            Invoke("LevelCompleted",5f);
            allPessengerList.Clear();
        }
        else if (PlayerPrefs.GetInt("IsMidComplete") == 0 || PlayerPrefs.GetInt("IsMidComplete") == 1)
        {
            StopAllCoroutines();
            StartCoroutine(ShowDialogue("先让一些乘客在前面的公共汽车站下车，然后在这里下车"));
        }

      
    }

    private void StartEngine()
    {
        GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
    }

    private void FadeCameraOn()
    {
        animFadeCam.SetBool("isTrue",true);
    }

    /// <summary>
    /// With no Driver found, this unpauses audio and sets "IsStationBackground" to 1, which
    /// showControl sets back to 0.
    /// </summary>
    public void BusDoorOpen()
    {
        if (driver == null)
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("IsStationBackground", 1);
        }
        doorOpenAnim.SetBool("IsDoor",true);
    }

    public void BusDoorClose()
    {
        doorOpenAnim.SetBool("IsDoor", false);
    }

    private void PessengerSit()
    {
        sitPessenger = true;
    }

    /// <summary>
    /// Puts the bus into cut-scene mode. It disables the car controller, makes the body kinematic
    /// so it stays put, swaps the driving camera for the fade camera and hides the gameplay UI.
    /// showControl reverses each of these steps.
    /// </summary>
    private void CutScene()
    {
        GetComponent<RCC_CarControllerV3>().enabled=false;
        GetComponent<Rigidbody>().isKinematic = true;
        rccCam.SetActive(false);
        fadeCam.SetActive(true);
        gamePlayCanvas.SetActive(false);
        iSCutScene = true;
    }

    /// <summary>
    /// Hides the loading panel if it is still showing, then clears the fade animator's "isTrue"
    /// flag.
    /// </summary>
    private void FadeCameraOff()
    {
        if (gamePlayCanvus.GetComponent<GameManager>().loadingPanel.activeInHierarchy)
            gamePlayCanvus.GetComponent<GameManager>().loadingPanel.SetActive(false);
        animFadeCam.SetBool("isTrue",false);
    }

    /// <summary>
    /// Ends the cut-scene by restoring the driving camera, UI, physics and controller and unpausing
    /// audio. It also drops the Driver reference so Update stops watching its door flag.
    /// </summary>
    private void showControl()
    {
        
            PlayerPrefs.SetInt("IsStationBackground", 0);
        rccCam.SetActive(true);
        rccCam.GetComponent<RCC_Camera>().enabled = true;
        fadeCam.SetActive(false);
        gamePlayCanvas.SetActive(true);
        if (driver != null)
        {
            driver.iSDoorClose = false;
        }
        iSCutScene = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<RCC_CarControllerV3>().enabled=true;
        AudioListener.pause = false;
        if (driver != null)
        {
            driver = null;
        }
    }

    /// <summary>
    /// Shows the route hint once and sets "Instruction" to 0, which also stops the hint shown when
    /// entering "Instruction" triggers.
    /// </summary>
    private void Instruction()
    {
        if (PlayerPrefs.GetInt("Instruction") == 1)
        {
            StopAllCoroutines();
            StartCoroutine(ShowDialogue("现在去下一个公交车站，让其他乘客下车，然后去最后一个公交车站，让所有乘客下车"));
            PlayerPrefs.SetInt("Instruction", 0);
        }

    }

    private void Ad()
    {
        gamePlayCanvus.GetComponent<GameManager>().ShowMid();
    }

    private void MidStop()
    {
        stop.GetComponent<BusStop>().DropPessengerAtMidStop(wayPointsList);
    }

    private void LevelCompleted()
    {
        gamePlayCanvus.GetComponent<GameManager>().showlevelComplete();
    }



    /// <summary>
    /// Shows msg for four seconds, then hides the panel. Callers stop all coroutines first, so a
    /// new message replaces the old one without the earlier coroutine hiding it too soon.
    /// </summary>
    public IEnumerator ShowDialogue(string msg)
    {
        _DialoguePanel.gameObject.SetActive(true);
        _DialoguePanel.GetComponentInChildren<Text>().text = msg;
        yield return new WaitForSeconds(4);
        StopCoroutine("ShowDialogue");
        _DialoguePanel.gameObject.SetActive(false);
    }
}
