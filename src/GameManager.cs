/*
 * Runs the in-game overlay for a bus trip, switching among the pause, mid-stop, level-complete,
 * level-failed, loading and route-selection panels through SetActivePanel. The public show methods
 * start a coroutine that shows the loading screen, freezes time, waits three real seconds and then
 * calls the matching private routine. Those routines fill the panel texts from the
 * GameController's city and path data and add the earned cash to the persisted TotalCash. The
 * current level and path come from the one-based PlayerPrefs keys CurrentLevel and SelectedPath,
 * which must be set before any panel opens. Button handlers restore time scale, audio, cameras and
 * vehicle components, reset route markers and send a named event through CallAndroidUtil.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake.
    /// </summary>
    [HideInInspector]
    public GameManager instance;


    [Header("Game Manager")]
    public GameObject PausePanel;
    public GameObject midStopPanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject loadingPanel;
    public GameObject routeSelectionPanael;
    public GameObject gameController;
    public GameObject MainCanvus;
    public AudioSource busHorn;

    [Header("Game MidStop")]
    public Text midcurrentCity;
    public Text midendCity;
    public Text midcash;
    public Text midtotalRevenue;


    [Header("Game Complete")]
    public Text currentCity;
    public Text endCity;
    public Text distanceTarvelled;
    public Text cash;
    public Text pessengerComfort;
    public Text timeBouns;
    public Text totalRevenue;

    [Header("Game Failed")]
    public Text failedCurrentCity;
    public Text failedEndCity;

    /// <summary>
    /// Mirrors whether the pause panel is shown; SetActivePanel writes it on every call.
    /// </summary>
    bool isPause;
    bool isLevelComplete;
    bool islevelFailed;
    bool isLoading;
    AsyncOperation asyncLoader;
    /// <summary>
    /// Payout parts computed by mid and levelComplete; totalRevenueMoney is their sum and is the
    /// amount added to TotalCash.
    /// </summary>
    int jobMoney;
    int pessengerComfortMoney;
    int timeBonusMoney;
    int totalRevenueMoney;


    int previousCity;
    GameObject Player;
    /// <summary>
    /// Tiny nonzero time scale that ShowRouteSelection uses to nearly freeze gameplay, unlike the
    /// loading coroutine, which sets the scale to exactly 0.
    /// </summary>
    float ZeroTime = 0.000001f;

    /// <summary>
    /// Signature of the parameterless panel routines that LoadingFunctinWithAds runs after its
    /// delay.
    /// </summary>
    delegate void delegateDemo();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The player is looked up by tag only once, so an object tagged "Player" must exist when the
    /// scene starts; every handler below uses this reference.
    /// </summary>
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    public void showLoading()
    {
        MainCanvus.SetActive(false);
        SetActivePanel(false, false, false, false, true, false);
    }

    /// <summary>
    /// Waits three seconds in total (1 s + 2 s) of real time, because scaled-time waits would never
    /// finish at time scale 0. The called routine decides whether to unfreeze: mid and
    /// levelComplete set the scale back to 1, while Pause and LevelFailed leave it at 0 so the game
    /// stays frozen behind their panels.
    /// </summary>
    IEnumerator LoadingFunctinWithAds(delegateDemo funcName)
    {
        showLoading();
        TimeScale(0);
        yield return new WaitForSecondsRealtime(1f);
        yield return new WaitForSecondsRealtime(2f);
        funcName();
    }

    /// <summary>
    /// Mutes all audio through the global AudioListener.pause and nearly stops time; LevelSelection
    /// hides this panel and restores the scale to 1 once a route is picked.
    /// </summary>
    public void ShowRouteSelection()
    {
        AudioListener.pause = true;
        SetActivePanel(false, false, false, false, false, true);
        TimeScale(ZeroTime);
    }

    /// <summary>
    /// The pause panel appears only after the three-second loading delay, not at once.
    /// </summary>
    public void showPause()
    {
        StopCoroutine(LoadingFunctinWithAds(Pause));
        StartCoroutine(LoadingFunctinWithAds(Pause));
    }

    void Pause()
    {
        // Stops a second queued call from reopening the panel or sending the pause event twice.
        if (PausePanel.activeSelf)
        {
            return;
        }
        SetActivePanel(true, false, false, false, false, false);
        CallAndroidUtil.GetInstance.CallAndroid("pauseGame");

    }


    public void showLevelFailed()
    {
        if (levelFailedPanel.activeSelf)
        {
            return;
        }

        StopCoroutine(LoadingFunctinWithAds(LevelFailed));
        StartCoroutine(LoadingFunctinWithAds(LevelFailed));
    }

    /// <summary>
    /// Stops the trip timer and shows the start and end city names. For example, CurrentLevel 2 and
    /// SelectedPath 3 read cities[1].cityPath[2].
    /// </summary>
    void LevelFailed()
    {
        AudioListener.pause = true;
        gameController.GetComponent<Timer>().isTimeStart = false;
        failedCurrentCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].startingCityName;
        failedEndCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].endCityName;
        SetActivePanel(false, false, false, true, false, false);

    }

    public void ShowMid()
    {
        StopCoroutine(LoadingFunctinWithAds(mid));
        StartCoroutine(LoadingFunctinWithAds(mid));

    }
    void mid()
    {
        // Time is unfrozen before the guard, so even an early return leaves the game running.
        Time.timeScale = 1;
        if (midStopPanel.activeSelf)
        {
            return;
        }
        AudioListener.pause = true;
        gameController.GetComponent<Timer>().isTimeStart = false;
        midcurrentCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].startingCityName;
        midendCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].endCityName;
        // A mid stop pays a third of the route's cash, using integer division, so a route cash of
        // 1000 gives 333.
        jobMoney = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].cash / 3;
        midcash.text = " " + jobMoney;
        totalRevenueMoney = jobMoney;
        midtotalRevenue.text = " " + totalRevenueMoney;
        // The payout is saved at once, so a later level-complete payout adds on top of it.
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + totalRevenueMoney);

        SetActivePanel(false, true, false, false, false, false);
    }



    public void showlevelComplete()
    {

        if (levelCompletePanel.activeSelf)
        {
            return;
        }
        StopCoroutine(LoadingFunctinWithAds(levelComplete));
        StartCoroutine(LoadingFunctinWithAds(levelComplete));
    }
    void levelComplete()
    {
        // Restores normal time, mutes audio and hides the HUD before the results are shown.
        Time.timeScale = 1;
        AudioListener.pause = true;
        MainCanvus.SetActive(false);
        gameController.GetComponent<Timer>().isTimeStart = false;
        // Records the finished city and path as zero-based indices, unlike the one-based
        // CurrentLevel and SelectedPath.
        PlayerPrefs.SetInt("OldCity", PlayerPrefs.GetInt("CurrentLevel") - 1);
        PlayerPrefs.SetInt("OldPath", PlayerPrefs.GetInt("SelectedPath") - 1);
        // Re-enables the pick point's second child, hides this route's path markers and sprite,
        // and hides both mid stops after turning their first child back on, so the route starts
        // fresh next time.
        gameController.GetComponent<GameController>().pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].transform.GetChild(1).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].pathPointsObject[PlayerPrefs.GetInt("SelectedPath") - 1].SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].pathSprite.SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.transform.GetChild(0).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.gameObject.SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.transform.GetChild(0).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.gameObject.SetActive(false);


        currentCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].startingCityName;
        endCity.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].endCityName;
        distanceTarvelled.text = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].pathDistane.ToString() + " KM";

        jobMoney = gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].cash / 3;
        cash.text = "  " + jobMoney;
        // Comfort pays 1.75 per point, rounded down: comfort 100 gives 175, and comfort 57 gives
        // 99.75, which becomes 99.
        pessengerComfortMoney = Mathf.FloorToInt(1.75f * Player.GetComponent<PlayerController>().pessengerComfort);
        pessengerComfort.text = "  " + pessengerComfortMoney;
        // Pays 2 per remaining second, rounded down, so 42.7 s left gives 85.
        timeBonusMoney = Mathf.FloorToInt(gameController.GetComponent<Timer>().RemainingTime * 2);

        timeBouns.text = "  " + timeBonusMoney;
        // For example, 333 + 175 + 85 = 593, which is then added to the saved TotalCash.
        totalRevenueMoney = jobMoney + pessengerComfortMoney + timeBonusMoney;
        totalRevenue.text = "  " + totalRevenueMoney;
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + totalRevenueMoney);
        SetActivePanel(false, false, true, false, false, false);
    }
    /// <summary>
    /// Shows the loading panel, and LoadGamePlay switches to the MainMenu scene three seconds
    /// later.
    /// </summary>
    public void OnClickHome()
    {
        SetActivePanel(false, false, false, false, true, false);
        LoadGamePlay();
        CallAndroidUtil.GetInstance.CallAndroid("homeGame");

    }

    /// <summary>
    /// Audio and the HUD are turned off at once, while the pause panel appears after the loading
    /// delay.
    /// </summary>
    public void OnClickPause()
    {
        AudioListener.pause = true;
        MainCanvus.SetActive(false);
        showPause();
    }
    /// <summary>
    /// Undoes the pause by setting the time scale back from 0 to 1 and bringing back the HUD and
    /// audio.
    /// </summary>
    public void OnClickResume()
    {
        AudioListener.pause = false;
        MainCanvus.SetActive(true);
        PausePanel.SetActive(false);
        Time.timeScale = 1;
        CallAndroidUtil.GetInstance.CallAndroid("resumeGame");
    }
    public void OnClickHorn()
    {
        busHorn.Play();
    }

    /// <summary>
    /// Ends a mid-stop scene. It restarts the timer, switches back to the driving camera, makes the
    /// rigidbody dynamic again and re-enables the car controller so the player can drive.
    /// </summary>
    public void OnClickContinue()
    {
        PlayerPrefs.SetInt("IsStationBackground", 0);
        AudioListener.pause = false;
        gameController.GetComponent<Timer>().isTimeStart = true;
        Player.GetComponent<PlayerController>().iSCutScene = false;
        midStopPanel.SetActive(false);
        MainCanvus.SetActive(true);
        Player.GetComponent<PlayerController>().rccCam.SetActive(true);
        Player.GetComponent<PlayerController>().rccCam.GetComponent<RCC_Camera>().enabled = true;
        Player.GetComponent<PlayerController>().fadeCam.SetActive(false);
        Player.GetComponent<Rigidbody>().isKinematic = false;
        Player.GetComponent<RCC_CarControllerV3>().enabled = true;
        // IsMidComplete tells which mid stop was just served: 1 for the first, 2 for the second.
        // That stop is hidden and its first child turned back on.
        if (PlayerPrefs.GetInt("IsMidComplete") == 1)
        {
            gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.gameObject.SetActive(false);
            gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("IsMidComplete") == 2)
        {
            gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.gameObject.SetActive(false);
            gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.transform.GetChild(0).gameObject.SetActive(true);
        }
        // Clears the per-stop passenger count and the current mid-stop reference before the next
        // stop.
        Player.GetComponent<PlayerController>().pickDropCount = 0;
        Player.GetComponent<PlayerController>().midStop = null;
        CallAndroidUtil.GetInstance.CallAndroid("continueGame");
    }

    /// <summary>
    /// Chooses the next level from the names on the results panel, clears RouteSelected so a route
    /// must be picked again, resets the player and passengers, and rebuilds the level through
    /// _GameController with path 0. If the end-city text matches none of the listed names,
    /// CurrentLevel keeps its old value.
    /// </summary>
    public void OnClickNext()
    {
        PlayerPrefs.SetInt("IsStationBackground", 0);
        AudioListener.pause = false;
        PlayerPrefs.SetInt("RouteSelected", 0);
        // Compares the end-city text that levelComplete wrote; each of the first four end cities
        // maps straight to a level number.
        if (endCity.text == "马德里")
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        else if (endCity.text == "柏林")
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
        }


        else if (endCity.text == "维也纳")
        {
            PlayerPrefs.SetInt("CurrentLevel", 3);
        }

        else if (endCity.text == "罗马")
        {
            PlayerPrefs.SetInt("CurrentLevel", 4);
        }

        else if (endCity.text == "伦敦" && currentCity.text == "马德里")
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
        }
        else if (endCity.text == "伦敦" && currentCity.text == "柏林")
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        else if (endCity.text == "伦敦" && currentCity.text == "维也纳")
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
        }
        else if (endCity.text == "伦敦" && currentCity.text == "罗马")
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
        }


        // Comfort is reset to its full value of 100 before the new trip starts.
        Player.GetComponent<PlayerController>().pessengerComfort = 100;
        // Moves the passenger group to the spawn point of the new level, which is indexed by the
        // updated CurrentLevel minus one.
        gameController.GetComponent<GameController>()._Pessengers.position = gameController.GetComponent<GameController>().pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].position;
        gameController.GetComponent<GameController>()._Pessengers.rotation = gameController.GetComponent<GameController>().pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].rotation;
        gameController.GetComponent<Timer>().isTimeStart = false;
        MainCanvus.SetActive(true);
        SetActivePanel(false, false, false, false, false, false);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("NewPlay", 1);
        Player.GetComponent<PlayerController>().rccCam.SetActive(true);
        Player.GetComponent<PlayerController>().fadeCam.SetActive(false);
        Player.GetComponent<PlayerController>().iSCutScene = false;
        Player.GetComponent<Rigidbody>().isKinematic = false;
        Player.GetComponent<RCC_CarControllerV3>().enabled = true;
        // Builds the chosen level with path 0, after all the player components above have been
        // restored.
        gameController.GetComponent<GameController>()._GameController(PlayerPrefs.GetInt("CurrentLevel"), 0);
        CallAndroidUtil.GetInstance.CallAndroid("nextGame");
    }

    /// <summary>
    /// Restarts the current level. It hides the same route markers and mid stops as levelComplete,
    /// and also the drop point, then sets the Restart and IsStart flags and rebuilds the level with
    /// path 0. The player object is deactivated here and is not reactivated in this method.
    /// </summary>
    public void OnClickRestart()
    {

        AudioListener.pause = false;
        Player.GetComponent<PlayerController>().pessengerComfort = 100;
        gameController.GetComponent<Timer>().isTimeStart = false;
        Player.SetActive(false);
        MainCanvus.SetActive(true);
        PlayerPrefs.SetInt("RouteSelected", 0);
        PlayerPrefs.SetInt("Restart", 1);
        gameController.GetComponent<GameController>().pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].transform.GetChild(1).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].pathPointsObject[PlayerPrefs.GetInt("SelectedPath") - 1].SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].pathSprite.SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].pessengerDropPoint.gameObject.SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.transform.GetChild(0).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop1.gameObject.SetActive(false);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.transform.GetChild(0).gameObject.SetActive(true);
        gameController.GetComponent<GameController>().cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[PlayerPrefs.GetInt("SelectedPath") - 1].midStop2.gameObject.SetActive(false);

        gameController.GetComponent<GameController>().IsStart = true;
        SetActivePanel(false, false, false, false, false, false);
        Time.timeScale = 1;
        gameController.GetComponent<GameController>()._GameController(PlayerPrefs.GetInt("CurrentLevel"), 0);
        CallAndroidUtil.GetInstance.CallAndroid("restartGame");
    }

    public void OnClickRateUs()
    {
        // Opens the app's store listing outside the game.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.coachdrive");
    }

    /// <summary>
    /// Each call sets all six panels, so any panel not passed as true is hidden. With the default
    /// arguments, the call hides every panel.
    /// </summary>
    void SetActivePanel(bool ispause = false, bool isMidStop = false, bool islevelcomplete = false, bool islevelfailed = false, bool isloading = false, bool isrouteselection = false)
    {
        PausePanel.SetActive(ispause);
        isPause = ispause;
        midStopPanel.SetActive(isMidStop);
        levelCompletePanel.SetActive(islevelcomplete);
        levelFailedPanel.SetActive(islevelfailed);
        loadingPanel.SetActive(isloading);
        routeSelectionPanael.SetActive(isrouteselection);

    }

    void TimeScale(float value)
    {
        Time.timeScale = value;

    }

    public void LoadGamePlay()
    {

        // The time scale is set to 1 first, because the Invoke delay counts scaled time and would
        // never elapse at scale 0.
        Time.timeScale = 1;
        SetActivePanel(false, false, false, false, true, false);
        Invoke("loadlevelMain", 3f);

    }
    void loadlevelMain()
    {
        asyncLoader = SceneManager.LoadSceneAsync("MainMenu");
    }

}
