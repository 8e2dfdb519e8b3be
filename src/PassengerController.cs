/*
 * Walks a passenger into and out of a bus along assigned waypoint lists, setting the Animator
 * float "aniSpeed" for each stage. MovementTowardbus hands over the boarding path and sets
 * inSideBus, while MovementOutwardFromBus or MovementOutwardFromBusAtMidStop add drop points and
 * set outsideBus. Update then faces wayPoints[currentWaypoint] and eases toward it. OnTriggerEnter
 * raises currentWaypoint during boarding and lowers it when leaving, each time the passenger
 * touches a "wayPoint"-tagged trigger. Start must run before either outward call, because it
 * creates the dropPoints list they append to.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassengerController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    /// <summary>
    /// Filled by MovementTowardbus or MovementOutwardFromBusAtMidStop, and Update indexes it, so
    /// one of these must run before either movement flag is set.
    /// </summary>
    private List<Transform> wayPoints;

    [HideInInspector]
    public bool inSideBus;

    [HideInInspector]
    public bool outsideBus;

    [SerializeField]
    private float speed = 0.1f;

    [HideInInspector]
    public int currentWaypoint;

    private List<Transform> dropPoints;
    /// <summary>
    /// Holds the Euler angles from Start, and Update copies only the LookAt yaw into it, so the
    /// passenger turns about the vertical axis and keeps its starting pitch and roll.
    /// </summary>
    private Vector3 initRotation;

    private int pessengerCount;

    /// <summary>
    /// Debounce timer for boarding. Update counts it down, and a waypoint trigger advances
    /// currentWaypoint only once it is 0.5 or less, after which it is reset to 1, so boarding
    /// advances come at least about half a second apart.
    /// </summary>
    private float deley = 1;

    private void Start()
    {
        dropPoints = new List<Transform>();
        initRotation = transform.eulerAngles;
        anim.SetFloat("aniSpeed", 0);
    }

    private void OnEnable()
    {
        anim.SetFloat("aniSpeed", 0);
    }

    private void Update()
    {
        if (inSideBus == true)
        {
            anim.SetFloat("aniSpeed", .3f);

            // Each lerp covers Time.deltaTime * speed of the remaining gap per frame, so with
            // speed 0.1 at 60 fps it closes about 0.17% per frame and slows as it nears the point.
            // At index 0 none of the branches below match, so the passenger only turns toward the
            // point.
            if (currentWaypoint < wayPoints.Count)
            {
                transform.LookAt(wayPoints[currentWaypoint].position);
                initRotation.y = transform.eulerAngles.y;
                transform.eulerAngles = initRotation;
                if (currentWaypoint == 1)
                {
                    anim.SetFloat("aniSpeed", .6f);
                    // From the second waypoint on, gravity and physics are switched off and the
                    // collider becomes a trigger, so the lerp alone moves the passenger and it no
                    // longer pushes against other colliders, while the waypoint triggers still
                    // fire.
                    GetComponent<Rigidbody>().useGravity = false;
                    GetComponent<Rigidbody>().isKinematic = true;
                    GetComponent<BoxCollider>().isTrigger = true;
                    transform.position = Vector3.Lerp(transform.position, wayPoints[currentWaypoint].position, Time.deltaTime * speed);
                }
                else if (currentWaypoint == 2)
                {
                    anim.SetFloat("aniSpeed", .3f);
                    transform.position = Vector3.Lerp(transform.position, wayPoints[currentWaypoint].position, Time.deltaTime * speed);
                }
                else if (currentWaypoint == 3)
                {
                    anim.SetFloat("aniSpeed", .6f);

                    transform.position = Vector3.Lerp(transform.position, wayPoints[currentWaypoint].position, Time.deltaTime * speed);
                }
                else if (currentWaypoint > 3)
                {
                    anim.SetFloat("aniSpeed", .3f);
                    transform.position = Vector3.Lerp(transform.position, wayPoints[currentWaypoint].position, Time.deltaTime * speed);
                }
            }
            else if (currentWaypoint == 7)
            {
                inSideBus = false;
                GetComponent<BoxCollider>().enabled = false;
                anim.SetFloat("aniSpeed", 1);
            }
            else if (currentWaypoint >= wayPoints.Count)
            {
                anim.SetFloat("aniSpeed", 0);
            }
        }
        // While leaving, the index counts down, since each waypoint trigger decrements
        // currentWaypoint. The passenger walks back along wayPoints at a fixed rate of
        // Time.deltaTime * 1.5.
        if (outsideBus == true && currentWaypoint >= -1)
        {
            if (currentWaypoint >= 0)
            {
                GetComponent<BoxCollider>().enabled = true;
                transform.LookAt(wayPoints[currentWaypoint].position);
                initRotation.y = transform.eulerAngles.y;
                transform.eulerAngles = initRotation;
                anim.SetFloat("aniSpeed", .3f);
                transform.position = Vector3.Lerp(transform.position, wayPoints[currentWaypoint].position, Time.deltaTime * 1.5f);
            }
            // At index 0 gravity and physics come back, so the passenger stands on the ground
            // again.
            if (currentWaypoint == 0)
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
            }
            // Given the outer check, only -1 gets here, and this runs for a single frame. It picks
            // one of the first three drop points: Random.Range with int bounds returns 0, 1 or 2,
            // so dropPoints needs at least three entries. It then faces that point, makes the
            // collider solid, takes one lerp step, moves the index to -2 to end the outward phase,
            // and idles the animation three seconds later.
            if (currentWaypoint >= -2 && currentWaypoint < 0)
            {
                int pass_drop_point_index = Random.Range(0, 3);
                transform.LookAt(dropPoints[pass_drop_point_index].position);
                initRotation.y = transform.eulerAngles.y;
                transform.eulerAngles = initRotation;
                anim.SetFloat("aniSpeed", .3f);
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<BoxCollider>().isTrigger = false;
                GetComponent<BoxCollider>().enabled = true;
                transform.position = Vector3.Lerp(transform.position, dropPoints[pass_drop_point_index].position, Time.deltaTime * speed);
                currentWaypoint--;
                Invoke("IdleAnimation", 3);
                outsideBus = false;
            }
        }
        if (deley >= 0)
        {
            deley = deley - Time.deltaTime;
        }
    }

    /// <summary>
    /// Leaves by reusing the boarding wayPoints list, so MovementTowardbus must have run first, and
    /// currentWaypoint still holds the index where boarding ended.
    /// </summary>
    public void MovementOutwardFromBus(List<Transform> sideObject)
    {
        GetComponent<BoxCollider>().enabled = true;

        // Drop points are appended, so entries from earlier calls stay in the list and the random
        // pick always draws from the first three ever added.
        foreach (Transform points in sideObject)
        {
            dropPoints.Add(points);
        }
        outsideBus = true;
        anim.SetFloat("aniSpeed", .3f);
    }

    /// <summary>
    /// Replaces wayPoints with a fresh copy of the given points before walking out, so the exit
    /// route can differ from the boarding route.
    /// </summary>
    public void MovementOutwardFromBusAtMidStop(List<Transform> sideObject, List<Transform> points)
    {
        GetComponent<BoxCollider>().enabled = true;

        wayPoints = new List<Transform>();
        foreach (Transform wayPoint in points)
        {
            wayPoints.Add(wayPoint);
        }

        foreach (Transform dropPoint in sideObject)
        {
            dropPoints.Add(dropPoint);
        }

        outsideBus = true;
        anim.SetFloat("aniSpeed", .3f);
    }

    /// <summary>
    /// Copies the points so that later changes to the caller's list do not affect the walk.
    /// currentWaypoint is not reset here.
    /// </summary>
    public void MovementTowardbus(List<Transform> points)
    {
        wayPoints = new List<Transform>();
        foreach (Transform wayPoint in points)
        {
            wayPoints.Add(wayPoint);
        }
        anim.SetFloat("aniSpeed", .3f);

        inSideBus = true;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("wayPoint") && deley <= .5f && inSideBus == true)
        {
            currentWaypoint++;
            deley = 1;
        }

        // Outward decrements have no debounce, so every waypoint trigger entered counts.
        if (col.gameObject.CompareTag("wayPoint") && outsideBus == true)
        {
            currentWaypoint--;
        }
    }

    /// <summary>
    /// Invoked three seconds after the final drop step to stop the walk animation.
    /// </summary>
    private void IdleAnimation()
    {
        anim.SetFloat("aniSpeed", 0f);
    }
}
