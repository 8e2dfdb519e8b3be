/*
 * Runs a bus stop's passenger cycle. ActivePlayers spawns riders and sends them walking to the
 * bus, and flags on the player's PlayerController then seat them on the bus and later hide them.
 * DropPessenger and DropPessengerAtMidStop send riders out at a stop, and PlayerPrefs flags reset
 * everything for a retry or the next level. Update works as a frame-driven state machine: the
 * public methods only set flags and copy lists, and the work happens on the next frame. The
 * counters count and newCount stop each one-shot block from running again until they are reset.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BusStop : MonoBehaviour {
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private GameObject pessengerParent; 

    [SerializeField]
    private GameObject[] PessengerArr;
    [HideInInspector]
    public GameObject player;

    [HideInInspector]
    public int NoofPassengers;

    
    /// <summary>
    /// Riders handled by this stop; after ActivePlayers it holds the PessengerArr entries followed
    /// by three spawned copies.
    /// </summary>
    List<GameObject> psg;
    List<GameObject> newPsg;

    bool isPessengerGenrate, isMoving, dropPessenger, isPessengersDroped;

    int count,newCount;

    /// <summary>
    /// These hold copies of the caller's lists, so later edits by the caller do not change paths
    /// already in use.
    /// </summary>
    List<Transform> newWayPoints, pickWayPoints;
    List<GameObject> seatsList;

    [HideInInspector]
    public bool isPick = true, isPlayer, isInvokeSit;
    Transform Side;
    List<Transform> stopSide;
    /// <summary>
    /// loopClose lets waypoint indices be forced only before the first seating pass; after that
    /// pass it stays false.
    /// </summary>
    bool loopClose = true,isMidStop;

    void Start () {
        psg = new List<GameObject>();
        // Child 0 is the spawn anchor for generated riders; children 0 to 2 also serve as exit
        // sides in Update.
        Side = transform.GetChild(0);
	}

    private void OnDisable()
    {
        // Resetting count lets the walk-to-bus and drop blocks run again after the stop is
        // re-enabled.
        psg.Clear();
        count = 0;
    }

    void Update () {
        //Passenger Droped Check
        if (player != null && player.GetComponent<PlayerController>().isPessengerDrooped && !isPessengersDroped)
        {
            // The flag is cleared at once, so each raise schedules one hide six seconds later;
            // isPessengersDroped blocks further hides after one has run, until DropPessenger
            // clears it.
            Invoke("PessengerDroped", 6.0f);
            player.GetComponent<PlayerController>().isPessengerDrooped = false;
        }

        //Passengers sitting on seats
        if(player!=null && player.GetComponent<PlayerController>().sitPessenger)
        {
            // Runs every frame while sitPessenger is set, pinning rider i to seat i and parenting
            // it to the bus so it rides along; seatsList needs at least as many entries as psg.
            for (int i = 0; i < psg.Count; i++)
            {
                psg[i].transform.position = seatsList[i].transform.position;
                psg[i].transform.rotation = seatsList[i].transform.rotation;
                if (loopClose)
                {
                    psg[i].GetComponent<PassengerController>().currentWaypoint = 5;
                }
                psg[i].transform.parent = player.transform;
            }
            loopClose = false;
            if (isInvokeSit)
            {
                // Clearing isInvokeSit here makes SitPessenger fire once, three seconds later.
                Invoke("SitPessenger", 3.0f);
                isInvokeSit = false;
            }
        }

        //Check For Retry Level Button pressed
        if (PlayerPrefs.GetInt("Restart") == 1)
        {
            // The first non-Mid stop to see the flag clears it, so stops checked after it skip the
            // reset.
            RestartLevel();
        }

        //Check for Next Level Button Pressed
        if (PlayerPrefs.GetInt("NewPlay") == 1)
        {
            NextLevel();
        }

        // Passengers Generate at end
        if (isPessengerGenrate)
        {
            psg.Clear();
            for (int i = 0; i < PessengerArr.Length; i++)
            {
                psg.Add(PessengerArr[i]);
            }

            Vector3 pos = Side.position;

            // Spawns three random rider copies at the anchor, each offset by (1,0,2) from the
            // last: with the anchor at P they stand at P, P+(1,0,2) and P+(2,0,4).
            for (int i = 0; i < 3; i++)
            {
                var go = PessengerArr[Random.Range(0, PessengerArr.Length)];
                psg.Add(Instantiate(go, pos, Side.rotation));
                pos = pos + new Vector3(1, 0, 2);
            }

            isPessengerGenrate = false;
            isMoving = true;

        }
        // Passengers moving towards bus
        if (isMoving && count < psg.Count)
        {
            // count climbs to psg.Count here, so this block does not run again until count is
            // reset.
            foreach (var item in psg)
            {
                item.GetComponent<PassengerController>().MovementTowardbus(pickWayPoints);
                count++;
            }
            isMoving = false;
        }

        // Passengers Moving outwards from mid Stop
        if(isMidStop && newCount < newPsg.Count)
        {
            // The exit sides are the stop's first three children.
            stopSide = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                stopSide.Add(transform.GetChild(i));
            }
            // Waypoint index 2 is forced only on a fresh mid-stop drop and only while loopClose is
            // still true.
            if(newCount == 0)
            {
                for (int i = 0; i < newPsg.Count; i++)
                {
                    if (loopClose)
                    {
                        newPsg[i].GetComponent<PassengerController>().currentWaypoint = 2;
                    }
                }
            }
           
            foreach (var item in newPsg)
            {
                item.GetComponent<PassengerController>().MovementOutwardFromBusAtMidStop(stopSide, newWayPoints);
                newCount++;
            }
            isMidStop = false;
            // Spawned mid-stop riders are destroyed seven seconds after they start walking out.
            Invoke("DestroyMidStopPassengers", 7.0f);
        }
        // Passengers Moving outwards
        else if (dropPessenger && count < psg.Count)
        {
           
            // This branch is only evaluated on frames where the mid-stop block did not run.
            stopSide = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                stopSide.Add(transform.GetChild(i));
            }

            if (count == 0)
            {
                for (int i = 0; i < psg.Count; i++)
                {
                    if (loopClose)
                    {
                        psg[i].GetComponent<PassengerController>().currentWaypoint = 4;
                    }
                }
            }

            foreach (var item in psg)
            {
                item.GetComponent<PassengerController>().MovementOutwardFromBus(stopSide);
                count++;
            }
            dropPessenger = false;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        // Only non-Mid stops record the player, and only once for each time isPlayer is raised.
        if (col.CompareTag("Player") && isPlayer && !gameObject.CompareTag("Mid"))
        {
            player = col.gameObject;
            isPlayer = false;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player") && !gameObject.CompareTag("Mid"))
        {
            // Replaces the player's list with this stop's riders each time the bus leaves, so the
            // player carries the current set onward.
            col.gameObject.GetComponent<PlayerController>().allPessengerList.Clear();
            foreach (var item in psg)
            {
                col.gameObject.GetComponent<PlayerController>().allPessengerList.Add(item);
            }
        }
    }

    void SitPessenger()
    {
        for (int i = 0; i < psg.Count; i++)
        {
            psg[i].GetComponent<PassengerController>().currentWaypoint = 7;
        }

    }

    public void DropPessenger(List<GameObject> Pessengers)
    {
        // Copies the riders the bus brings; Update then walks them out through the stop's exit
        // sides.
        dropPessenger = true;
        isPessengersDroped = false;
        psg.Clear();
        foreach (var item in Pessengers)
        {
            psg.Add(item);
        }
    }

    public void DropPessengerAtMidStop(List<Transform> wayPoints)
    {
        newCount = 0;
        newWayPoints = new List<Transform>();
        foreach (var item in wayPoints)
        {
            newWayPoints.Add(item);
        }
        newPsg = new List<GameObject>();

        // Needs at least three waypoints; riders spawn half a unit below waypoint 2, each offset
        // by (0.2,0,0.5) from the one before.
        var pos = newWayPoints[2].position;
        pos = new Vector3(pos.x,pos.y-0.5f,pos.z);
        for (int i = 0; i < 3; i++)
        {
            var go = PessengerArr[Random.Range(0, PessengerArr.Length)];
            newPsg.Add(Instantiate(go, pos,newWayPoints[2].rotation));
            pos = pos + new Vector3(0.2f, 0, 0.5f);
        }

        isMidStop = true;
    }

    void PessengerDroped()
    {
        for (int i = 0; i < psg.Count; i++)
        {
            // Riders are deactivated rather than destroyed, so RestartLevel and NextLevel can
            // reuse the first three.
            psg[i].SetActive(false);
        }
        isPessengersDroped = true;
    }

    void DestroyMidStopPassengers()
    {
        for (int i = 0; i < newPsg.Count; i++)
        {
            Destroy(newPsg[i].gameObject);
        }
        newPsg.Clear();
    }

    void RestartLevel()
    {
        // Mid stops leave the flag untouched.
        if(gameObject.tag != "Mid")
        {
            PlayerPrefs.SetInt("Restart", 0);

            count = 0;

            player.GetComponent<PlayerController>().sitPessenger = false;

            // Moves the first three riders back under pessengerParent at the poses of its first
            // three children; psg must hold at least three entries and player must be set.
            for (int i = 0; i < 3; i++)
            {
                psg[i].transform.parent = pessengerParent.transform;
                psg[i].transform.position = pessengerParent.transform.GetChild(i).gameObject.transform.position;
                psg[i].transform.rotation = pessengerParent.transform.GetChild(i).gameObject.transform.rotation;
            }

            // For i from 3 to 5 the entry at position 3 is destroyed and removed each time, so up
            // to three entries after the first three are dropped; Destroy waits until the end of
            // the frame, so the reference still works for Remove.
            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    // Turns physics and collision back on and rewinds the rider's path to waypoint
                    // 0.
                    psg[i].GetComponent<Rigidbody>().isKinematic = false;
                    psg[i].GetComponent<Rigidbody>().useGravity = true;
                    psg[i].GetComponent<BoxCollider>().isTrigger = false;
                    psg[i].GetComponent<BoxCollider>().enabled = true;
                    psg[i].GetComponent<PassengerController>().currentWaypoint = 0;
                    psg[i].SetActive(true);
                }
                else
                {
                    psg[3].GetComponent<PassengerController>().currentWaypoint = 0;
                    psg[3].SetActive(true);
                    Destroy(psg[3].gameObject);
                    psg.Remove(psg[3].gameObject);
                }

            }
            // Leaves psg empty; ActivePlayers must run again before this stop has riders.
            psg.Clear();
        }

    }

    /// <summary>
    /// Performs the same rider reset as RestartLevel, then also hides the previous city's pick
    /// point and the previous path's drop point.
    /// </summary>
    void NextLevel()
    {
        if (gameObject.tag != "Mid")
        {
            PlayerPrefs.SetInt("NewPlay", 0);

            count = 0;

            player.GetComponent<PlayerController>().sitPessenger = false;

            for (int i = 0; i < 3; i++)
            {
                psg[i].transform.parent = pessengerParent.transform;
                psg[i].transform.position = pessengerParent.transform.GetChild(i).gameObject.transform.position;
                psg[i].transform.rotation = pessengerParent.transform.GetChild(i).gameObject.transform.rotation;
            }

            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    psg[i].GetComponent<Rigidbody>().isKinematic = false;
                    psg[i].GetComponent<Rigidbody>().useGravity = true;
                    psg[i].GetComponent<BoxCollider>().isTrigger = false;
                    psg[i].GetComponent<BoxCollider>().enabled = true;
                    psg[i].GetComponent<PassengerController>().currentWaypoint = 0;
                    psg[i].SetActive(true);
                }
                else
                {
                    psg[3].GetComponent<PassengerController>().currentWaypoint = 0;
                    psg[3].SetActive(true);
                    Destroy(psg[3].gameObject);
                    psg.Remove(psg[3].gameObject);
                }

            }

            // OldCity and OldPath in PlayerPrefs index gameController's arrays, so they must be in
            // range.
            gameController.pessengerPickPoints[PlayerPrefs.GetInt("OldCity")].gameObject.SetActive(false);
            gameController.cities[PlayerPrefs.GetInt("OldCity")].cityPath[PlayerPrefs.GetInt("OldPath")].pessengerDropPoint.gameObject.SetActive(false);
        }
    }

    public void ActivePlayers(List<Transform> wayPoints, List<GameObject> seats)
    {
        // Copying and spawning happen in the next Update, which needs pickWayPoints to be filled
        // here first.
        isPessengerGenrate = true;

        pickWayPoints = new List<Transform>();
        seatsList = new List<GameObject>();
        foreach (var item in wayPoints)
        {
            pickWayPoints.Add(item);
        }
        foreach (var item in seats)
        {
            seatsList.Add(item);
        }
    }


}
