using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    public float speed;
  
    void Start()
    {
        speed = Time.deltaTime;
    }


    void Update()
    {
        wheelrotate();
    }

    public void wheelrotate()
    {
        // Turns a fixed 20° per frame, so spin follows the frame rate: 1200°/s at 60 fps. Stands
        // still while time is stopped (0) or almost stopped (0.000001).
        if(Time.timeScale > 0.000001f)
            transform.Rotate(20f, 0f , 0f );

    }
}
