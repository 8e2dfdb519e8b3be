using UnityEngine;
using SWS;
using DG.Tweening;

public class PathInputDemo : MonoBehaviour
{
    /*
     * This script allows you to control a character with 'splineMove' component.
     * "right arrow key":   progress forward
     * "left arrow key":    progress backward
     */
    public float progress;
    /// <summary>
    /// The default 10 gives mult 0.1, so progress moves 1 s of path time per second of key hold.
    /// </summary>
    public float speedMultiplier = 10f;
    splineMove move;
    Animator animator;


    void Start()
    {
        animator = GetComponent<Animator>();

        //store 'splineMove' component
        move = GetComponent<splineMove>();

        //initialize move
        move.StartMove();
        // Paused right after creation so Update can scrub the tween by hand.
        move.Pause(0f);

        progress = 0f;
    }

    void Update()
    {
        //multiplier for progressing
        float mult = speedMultiplier / 100;

        //path duration
        float pathDuration = move.tween.Duration(true);

        //'right arrow key': progress forward
        if (Input.GetKey(KeyCode.RightArrow))
        {
            progress += Time.deltaTime * 10f * mult;
            //make sure progress is in proper range
            progress = Mathf.Clamp(progress, 0f, pathDuration);
            // Setting fullPosition jumps the tween to that time, moving the character along the
            // path.
            move.tween.fullPosition = progress;
        }

        //'left arrow key': progress backward
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            progress -= Time.deltaTime * 10f * mult;
            //make sure progress is in proper range
            progress = Mathf.Clamp(progress, 0f, pathDuration);
            move.tween.fullPosition = progress;
        }

        //reset animation
        if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
        {
            // The walk animation plays only between the two ends. At 0 or the full duration it
            // stops even while a key is held.
            if(progress !=0f && progress != pathDuration)
            {
                animator.SetFloat("Speed", move.speed);
            }
            else
            {
                animator.SetFloat("Speed", 0f);
            }
        }
        else
        {
            animator.SetFloat("Speed", 0f);
        }
    }

    void LateUpdate()
    {
        //'left arrow key': progress backward
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Flips the facing by 180° each frame while moving backward, so the character looks
            // where it walks.
            Vector3 rot = transform.localEulerAngles;
            rot.y += 180f;
            transform.localEulerAngles = rot;
        }
    }
}
