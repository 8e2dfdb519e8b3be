/*
 * Runs the route-selection screen for the city stored in CurrentLevel. Each route row gets its
 * start and end city, distance and remaining time, and only the chosen city's highlight is shown.
 * Route ownership lives in PlayerPrefs keys RouteLock0, RouteLock1 and so on, and cash lives in
 * TotalCash. CheckBuyStatus copies the lock state into isBuy and the button art, and
 * OnClickUnlockRoute either spends cash or starts the route. Another script can ask for a refresh
 * by setting HitTrigger to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// One row of texts; routes[i] shows cityPath[i] of the current city.
/// </summary>
[System.Serializable]
public class RoutesSelection
{
    public Text currentStation;
    public Text nextStation;
    public Text distance;
    public Text time;
}
/// <summary>
/// Purchase data for one route; index i pairs with the key RouteLock + i.
/// </summary>
[System.Serializable]
public class RouteDetail
{
    public Button BtnSelect;
    public int price;
    public Image LockImage;
}
public class LevelSelection : MonoBehaviour
{
    public Transform _DialoguePanel;
    public Image[] citySelector;
    public RoutesSelection[] routes;
    public Sprite[] titleImages;
    public Image showImage;
    public GameController gameController;
    /// <summary>
    /// Time.time is recorded in t at Start; TimeConversion measures elapsed from it.
    /// </summary>
    float elapsed;
    float t;
    float gameTime;
    float RemainingTime;
    int hours;
    int minutes;
    bool inti = true;
    public Sprite imageSelect;
    public Sprite imageBuy;
    public RouteDetail[] routeDetail;
    float _TotalCash;
    /// <summary>
    /// True means the route is still locked. The array is sized 4 in Start, so routeDetail may hold
    /// at most four entries.
    /// </summary>
    bool[] isBuy;
    void Start()
    {
        _TotalCash = PlayerPrefs.GetInt("TotalCash");
        isBuy = new bool[4];
        // The first route is marked as owned every time the screen starts.
        PlayerPrefs.SetInt("RouteLock0", 1);

        Selector();
        t = Time.time;
        FillAll();
    }

   
    void Update()
    {
        // Polls the flag every frame and clears it after refreshing, so each request triggers one
        // refill.
        if (PlayerPrefs.GetInt("HitTrigger") == 1)
        {
            FillAll();
            PlayerPrefs.SetInt("HitTrigger", 0);
        }
    }

    public void FillAll()
    {
        CheckBuyStatus();
        for (int i = 0; i < routes.Length; i++)
        {


            showImage.sprite = titleImages[PlayerPrefs.GetInt("CurrentLevel") - 1];

            routes[i].currentStation.text = gameController.cities[PlayerPrefs.GetInt("CurrentLevel") - 1].startingCityName;

            routes[i].nextStation.text = gameController.cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[i].endCityName;

            routes[i].distance.text = gameController.cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[i].pathDistane.ToString() + " 千米";

            gameTime = gameController.cities[PlayerPrefs.GetInt("CurrentLevel") - 1].cityPath[i].gameShowTime;


            TimeConversion();

            // The format "{00:00}" pads to two digits, so 1 hour and 5 minutes display as 01 and
            // 05.
            routes[i].time.text = string.Format("{00:00}", hours) + " 小时 " + string.Format("{00:00}", minutes) + " 分钟";


        }
    }



    /// <summary>
    /// Subtracts the seconds since Start from gameTime, clamps the result at 0 and splits it into
    /// whole hours and minutes, dropping seconds. For example, 5000 s gives 1 hour and (5000 −
    /// 3600) / 60 = 23 minutes.
    /// </summary>
    void TimeConversion()
    {
        elapsed = Time.time - t;
        RemainingTime = gameTime - elapsed;
        if (RemainingTime < 0)
        {
            RemainingTime = 0;
        }
        hours = Mathf.FloorToInt(RemainingTime / 3600);
        minutes = Mathf.FloorToInt((RemainingTime - (hours * 3600)) / 60);
    }


    /// <summary>
    /// path is one-based, matching GameManager's SelectedPath − 1 indexing.
    /// </summary>
    public void OnClickSelect(int path)
    {
        PlayerPrefs.SetInt("SelectedPath", path);
        gameController._GameController(PlayerPrefs.GetInt("CurrentLevel"), path);
        PlayerPrefs.SetInt("RouteSelected", 1);
        GetComponent<GameManager>().routeSelectionPanael.SetActive(false);
        Time.timeScale = 1;
    }

    public void onClickBack()
    {
        GetComponent<MenuManager>().Store();
    }

    /// <summary>
    /// The game can continue only after a city has been chosen; otherwise a hint is shown.
    /// </summary>
    public void OnClickNext()
    {
        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            GetComponent<MenuManager>().LoadGamePlay();
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(ShowDialogue("请先选择出发城市"));
        }

    }


    public void onClickLevel(int Level_No)
    {
        PlayerPrefs.SetInt("CurrentLevel", Level_No);
        Selector();
    }

    /// <summary>
    /// Shows only the highlight whose index equals CurrentLevel − 1; nothing changes if no city has
    /// been chosen yet.
    /// </summary>
    void Selector()
    {
        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            for (int i = 0; i < citySelector.Length; i++)
            {
                if (i == PlayerPrefs.GetInt("CurrentLevel") - 1)
                {
                    citySelector[i].gameObject.SetActive(true);
                }
                else
                {
                    citySelector[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Shows the message for three seconds of scaled game time. Callers stop all coroutines first,
    /// so an older message cannot hide a newer one early.
    /// </summary>
    public IEnumerator ShowDialogue(string msg)
    {
        _DialoguePanel.gameObject.SetActive(true);
        _DialoguePanel.GetComponentInChildren<Text>().text = msg;
        yield return new WaitForSeconds(3.0f);
        StopCoroutine("ShowDialogue");
        _DialoguePanel.gameObject.SetActive(false);
    }

    void CheckBuyStatus()
    {
        for (int i = 0; i < routeDetail.Length; i++)
        {
            if (PlayerPrefs.GetInt("RouteLock" + i) == 1)
            {
                routeDetail[i].BtnSelect.GetComponent<Image>().sprite = imageSelect;
                routeDetail[i].LockImage.transform.gameObject.SetActive(false);
                isBuy[i] = false;
            }
            else
            {
                routeDetail[i].BtnSelect.GetComponent<Image>().sprite = imageBuy;
                routeDetail[i].LockImage.transform.gameObject.SetActive(true);
                isBuy[i] = true;

            }
        }
    }

    /// <summary>
    /// path is one-based: path 2 uses routeDetail[1] and the key RouteLock1. With 500 cash and a
    /// price of 300, 200 is saved and the route unlocks.
    /// </summary>
    public void OnClickUnlockRoute(int path)
    {
        _TotalCash = PlayerPrefs.GetInt("TotalCash");
        if (isBuy[path - 1])
        {
            if (_TotalCash >= routeDetail[path - 1].price)
            {
                _TotalCash -= routeDetail[path - 1].price;
                PlayerPrefs.SetInt("TotalCash", Mathf.RoundToInt(_TotalCash));
                PlayerPrefs.SetInt("RouteLock" + (path - 1), 1);
                CheckBuyStatus();
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("解锁成功!"));
                isBuy[path - 1] = false;
            }
            else
            {
                print("没有足够的金币!");
                StopAllCoroutines();
                StartCoroutine(ShowDialogue("没有足够的金币! 需要" + routeDetail[path - 1].price + " 解锁"));

            }
        }
        else
        {
            // For an owned route, this does the same as OnClickSelect.
            PlayerPrefs.SetInt("SelectedPath", path);
            gameController._GameController(PlayerPrefs.GetInt("CurrentLevel"), path);
            PlayerPrefs.SetInt("RouteSelected", 1);
            GetComponent<GameManager>().routeSelectionPanael.SetActive(false);
            Time.timeScale = 1;
        }
    }


}
