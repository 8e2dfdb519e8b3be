using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionDemo : MonoBehaviour
{
    public InputField LeveNo;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }

        if (!PlayerPrefs.HasKey("UnlockLevel"))
        {
            PlayerPrefs.SetInt("UnlockLevel1", 1);
        }
    }
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("CurrentLevel", 1);
        LeveNo.text = (PlayerPrefs.GetInt("CurrentLevel")).ToString();


    }

    //go to main menu
    public void onClickBack()
    {
        GetComponent<MenuManager>().ShowMenu();

    }
    public void OnClickNext()
    {
        // int.Parse throws on an empty or non-numeric field, and then neither the level is saved
        // nor the loading screen shown.
        PlayerPrefs.SetInt("CurrentLevel", int.Parse(LeveNo.text));
        // GetComponent only searches this GameObject, so MenuManager must sit beside this script.
        GetComponent<MenuManager>().LoadGamePlay();
    }
}
