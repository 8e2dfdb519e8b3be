// Stand-in for the Realistic Car Controller asset (RCC_CarControllerV3, RCC_Camera). Driving input
// is not rebuilt: the host's move and push commands stand for it. It keeps the direction, the gear,
// the semi-automatic switch and the engine's running flag.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public int direction = 1;
    public int currentGear;
    public bool semiAutomaticGear;
    public bool engineRunning;

    public void KillOrStartEngine() => engineRunning = !engineRunning;

    /// <summary>Puts the car in that gear: -1 is reverse (direction -1), any other forward.</summary>
    public IEnumerator ChangingGear(int gear)
    {
        currentGear = gear;
        direction = gear == -1 ? -1 : 1;
        yield break;
    }
}

public class RCC_Camera : Behaviour
{
}
