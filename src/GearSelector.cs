/*
 * Each frame, shows an up or a down gear icon according to the direction of the car controller on
 * the Player-tagged object. When GearChange is called, it flips a stored flag and asks that
 * controller to change gear.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GearSelector : MonoBehaviour
{
    [SerializeField]
    private Image GearUpwards;
    [SerializeField]
    private Image GearDownwards;

    private RCC_CarControllerV3 rcc;
    int gearDirectin;
    void Start()
    {
        rcc = GameObject.FindGameObjectWithTag("Player").GetComponent<RCC_CarControllerV3>();
      
    }

    // Update is called once per frame
    void Update()
    {
        GearSwitching();
    }
    public void GearSwitching()
    {
        if (rcc.direction == 1)
        {
            GearUpwards.gameObject.SetActive(true);
            GearDownwards.gameObject.SetActive(false);
        }
        else
        {
            GearUpwards.gameObject.SetActive(false);
            GearDownwards.gameObject.SetActive(true);
        }
    }
    public void GearChange()
    {
        // gearDirectin starts at 0, so the first call sets it to 1 and requests ChangingGear with
        // -1. The next call sets it back to 0 and requests gear 0.
        gearDirectin = gearDirectin == 1 ? 0 : 1;
        rcc.semiAutomaticGear = true;
        if (gearDirectin==1)
		{
            rcc.StartCoroutine("ChangingGear", -1);
        }
        else
		{
            rcc.StartCoroutine("ChangingGear", 0);
        }
    }
}
