/*
 * Runs the main menu. PanelActivity sets each of six panels from its own flag and pauses the
 * background music only while the loading panel shows; every call to it in this class sets at most
 * one flag. Music and sound choices persist in PlayerPrefs as 1 or 0 and are mirrored onto button
 * sprites, and the cash total is read from PlayerPrefs into two labels. Play runs the Loading
 * coroutine to reach the store, while LoadGamePlay shows the loading panel and starts the GamePlay
 * scene four seconds later. The static instance points at the most recently awakened menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [Header("Panels")]
    public GameObject MenuPanel;
    public GameObject LevelSelectionPanel;
    public GameObject QuitPanel;
    public GameObject LoadingPanel;
    public GameObject StorePanel;
    public GameObject SettingPanel;
    public GameObject WatchVideo;

    public Text TotalCash1;
    public Text TotalCash2;
    public static MenuManager instance;
    [Header("Settings")]
    public Image Musicbtn;
    public Image Soundbtn;
    /// <summary>
    /// Indexed as music on, music off, sound on, sound off (0 to 3), so it needs at least four
    /// sprites.
    /// </summary>
    public Sprite[] MusicSoundOnOff;

    [Header("Store")]
    public GameObject StoreElements;
    public GameObject MenuElements;
    public AudioSource backgroundMusic;
    AsyncOperation asyncLoader;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Restores normal speed if time was left frozen, for example by ShowQuit setting it to 0.
        if (Time.timeScale < 0.1)
        {
            Time.timeScale = 1;
        }
        // isMusicSet acts as a first-run flag. On the first start both audio options are forced
        // on, then the flag is cleared so later starts keep the player's choices.
        if (!PlayerPrefs.HasKey("isMusicSet"))
        {
            PlayerPrefs.SetInt("isMusicSet", 1);
        }
        if (PlayerPrefs.GetInt("isMusicSet") == 1)
        {
            PlayerPrefs.SetInt("IsMusicAuio", 1);
            PlayerPrefs.SetInt("IsSoundAuio", 1);
            PlayerPrefs.SetInt("isMusicSet", 0);
        }
        AudioListener.pause = false;
        backgroundMusic.gameObject.SetActive(false);
        backgroundMusic.gameObject.SetActive(true);
        backgroundMusic.Play();
        PanelActivity(true);
 
        // Re-saves each stored audio value and sets the matching sprite; any stored value other
        // than 1 counts as off.
        CheckAudioBackup();
        _TotalCash = PlayerPrefs.GetInt("TotalCash");
        TotalCash1.text = _TotalCash.ToString();
        TotalCash2.text = _TotalCash.ToString();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ShowMenu()
    {
        // Only TotalCash1 is refreshed here; TotalCash2 is refreshed by ShowLevelSelection.
        _TotalCash = PlayerPrefs.GetInt("TotalCash");
        TotalCash1.text = _TotalCash.ToString();
        ShowMenuObjects(true);
        ShowStore(false);
        PanelActivity(true);
        Time.timeScale = 1;
    }
    public void ShowQuit()
    {
        // Repeated presses while the quit prompt is already open do nothing.
        if (QuitPanel.activeSelf)
        {
			return;
        }
        else
        {
            PanelActivity(false, false, false, true);
            // Freezes time while asking. OnClickNO returns through ShowMenu, which sets it back to
            // 1.
            Time.timeScale = 0;
        }
    }

    public void OnClickSetting()
    {
        PanelActivity(false,true);
        CallAndroidUtil.GetInstance.CallAndroid("settingGame");
    }
    public void OnclickPlay()
    {
        // Stopping by name first keeps two Loading coroutines from running at once if Play is
        // pressed again; this works because both calls use the string form.
        StopCoroutine("Loading");
        StartCoroutine("Loading", "Store");
        CallAndroidUtil.GetInstance.CallAndroid("playGame");
    }

    public void OnClickYES()
    {
        Application.Quit();
    }
    public void OnClickNO()
    {
        ShowMenu();

    }
    public void OnClickRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busdrive");
    }

    public void OnClickMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void OnClickAddCash()
    {
        WatchVideo.SetActive(true);
    }

    public void OnClickCancel()
    {
        WatchVideo.SetActive(false);
    }

    void ShowMenuObjects(bool isTrue = false)
    {
        
        MenuElements.SetActive(isTrue);
    }

    void ShowStore(bool isTrue = false)
    {
        StoreElements.SetActive(isTrue);
        if (isTrue == true)
        {
            // Needs a StoreManager in the scene whenever the store is shown; its dialogue panel is
            // hidden each time the store opens.
            if (FindObjectOfType<StoreManager>()._DialoguePanel.gameObject.activeSelf)
            {
                FindObjectOfType<StoreManager>()._DialoguePanel.gameObject.SetActive(false);
            }
        }

    }

    public void ShowLevelSelection()
    {
        _TotalCash = PlayerPrefs.GetInt("TotalCash");
        TotalCash2.text = _TotalCash.ToString();
        ShowStore(false);
        PanelActivity(false, false, true);

    }

    public void PanelActivity(bool isMenu = false, bool isSetting = false, bool isLevelSelection = false, bool isQuit = false,
        bool isLoading = false, bool isStore = false)
    {
        // Music pauses only when the loading panel is requested; any other call resumes it.
        if (isLoading)
        {
            backgroundMusic.Pause();
        }
        else
        {
            backgroundMusic.UnPause();
        }
        MenuPanel.SetActive(isMenu);
        LevelSelectionPanel.SetActive(isLevelSelection);
        SettingPanel.SetActive(isSetting);
        QuitPanel.SetActive(isQuit);
        LoadingPanel.SetActive(isLoading);
        StorePanel.SetActive(isStore);
    }
    void StartLoading()
    {
        PanelActivity(true);

    }
    public void OnClickMusic()
    {
        // Toggle: a stored 0 turns music on, and any other value turns it off.
        if (PlayerPrefs.GetInt("IsMusicAuio") == 0)
        {
            SetMusicAudioButton(true);
        }
        else
        {
            SetMusicAudioButton(false);
        }
    }
    public void OnClickSound()
    {
        if (PlayerPrefs.GetInt("IsSoundAuio") == 0)
        {
            SetSoundAudioButton(true);
        }
        else
        {
            SetSoundAudioButton(false);
        }
    }

    public void CheckAudioBackup()
    {

        if (PlayerPrefs.GetInt("IsMusicAuio") == 1)
        {
            SetMusicAudioButton(true);
        }
        else
        {
            SetMusicAudioButton(false);
        }

        if (PlayerPrefs.GetInt("IsSoundAuio") == 1)
        {
            SetSoundAudioButton(true);
        }
        else
        {
            SetSoundAudioButton(false);
        }
    }

    public void SetMusicAudioButton(bool isMusic = true)
    {
        if (isMusic)
        {
            PlayerPrefs.SetInt("IsMusicAuio", 1);
            Musicbtn.sprite = MusicSoundOnOff[0];
        }
        else
        {
            PlayerPrefs.SetInt("IsMusicAuio", 0);
            Musicbtn.sprite = MusicSoundOnOff[1];
        }
    }
    public void SetSoundAudioButton(bool isSound = true)
    {
        if (isSound)
        {
            PlayerPrefs.SetInt("IsSoundAuio", 1);
            Soundbtn.sprite = MusicSoundOnOff[2];
        }
        else
        {
            PlayerPrefs.SetInt("IsSoundAuio", 0);
            Soundbtn.sprite = MusicSoundOnOff[3];
        }
    }


    public IEnumerator Loading(string text)
    {
        PanelActivity(false, false, false, false, true);
        // Lets a frame pass so the loading panel appears before the longer wait.
        yield return new WaitForSeconds(0.001f);


        // Store waits 1.5 s and then opens the store, and Back waits 2 s and then returns to the
        // menu; any other text leaves the loading panel up.
        if (text == "Store")
        {
            yield return new WaitForSeconds(1.5f);
            Store();
        }
        if (text == "Back")
        {
            yield return new WaitForSeconds(2f);
            print("Back");
            ShowMenu();
        }


    }
    public void Store()
    {
        ShowMenuObjects(false);
        ShowStore(true);

        PanelActivity(false, false, false, false, false, true);

    }
    private float _TotalCash;

    bool isLoadingComplete;
    public void LoadGamePlay()
    {
        PanelActivity(false, false, false, false, true);
        // Invoke calls loadlevelMain by name after 4 seconds, so the loading panel stays up at
        // least that long with the music paused.
        Invoke("loadlevelMain", 4);

    }
    void loadlevelMain()
    {
        // Loads by scene name, so a scene called GamePlay must be in the build settings.
        asyncLoader = SceneManager.LoadSceneAsync("GamePlay");

    }

    public void quitGame()
    {
        CallAndroidUtil.GetInstance.CallAndroid("quitGame");
    }
}
