/*
 * Lets the player pick a level. On Awake it seeds a default current level and the first unlock
 * flag. It shows the saved level in a text field. Next stores the typed number and has the sibling
 * MenuManager load gameplay.
 */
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

        if (!PlayerPrefs.HasKey("UnlockLevel1"))
        {
            PlayerPrefs.SetInt("UnlockLevel1", 1);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Overwrites any saved level, so the field always opens showing 1.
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
        // An empty or non-numeric field keeps the saved level.
        int level;
        if (int.TryParse(LeveNo.text, out level))
        {
            PlayerPrefs.SetInt("CurrentLevel", level);
        }
        GetComponent<MenuManager>().LoadGamePlay();
    }
}
