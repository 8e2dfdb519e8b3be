/*
 * Plays a GamePlay level for city 2 the way a user does, from the menu through parking, route
 * choice, boarding, stops and the end panels, and checks panels, texts, saved prefs and component
 * state after timed waits. Play's Level, Board and Mids chain the shared steps: Level picks the
 * city and waits out loading and the driver intro, Board parks at Start2, takes route 1 and waits
 * until the passengers sit, and Mids serves both mid stops. Each test starts a fresh Play, so
 * prefs begin from Play.With's lines or from none.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level of GamePlay, reached from the menu as a user does (city 2, 柏林).</summary>
public class GamePlayTests
{
    /// <summary>
    /// Riders are every object named with "(Clone)" plus the three scene passengers; after boarding
    /// on route 1 there are six.
    /// </summary>
    static GameObject[] Riders(Play g) => g.Clones.Concat(new[] { g["Passenger1"], g["Passenger2"], g["Passenger3"] }).ToArray();

    [Fact]
    public void SetUpPlacesBusDriverAndPassengersForTheCity()
    {
        // intro: false only skips the extra 10-second wait, so these positions are read right
        // after loading, before the intro has run.
        var g = new Play().Level(2, intro: false);
        Assert.Equal(g["BusSpawn2"].transform.position, g["Bus"].transform.position);
        Assert.Equal(g["DriverSpawn2"].transform.position, g["Driver"].transform.position);
        Assert.Equal(g["PassengerSpawn2"].transform.position, g["Passengers"].transform.position);
        Assert.True(g.Active("Start2"));
        Assert.False(g.Active("Start1"));
        Assert.Equal(("00", "00"), (g.Text("Minutes"), g.Text("Seconds")));
        Assert.IsType<GameManager>(typeof(GameMangerExtra).GetField("GM", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameMangerExtra.instance));
        Assert.Equal("", g.Errors);
    }

    [Fact]
    public void DriverIntroRunsByItself()
    {
        var g = new Play().Level(2, intro: false);
        // Intro timeline after loading: by 1.5 s the door is open, the fade is on and MainCanvus
        // is hidden; by 5.5 s the seated driver has replaced the walking one; by 9.9 s the canvas,
        // the RCC camera and the running bus are back.
        g.Do("wait 1.5");
        Assert.True(g.Get<Animator>("Door").GetBool("IsDoor"));
        Assert.True(g.Get<FadeCamera>("FadeCamera").IsFadeOn);
        Assert.False(g.Active("MainCanvus"));
        g.Do("wait 4");
        Assert.True(g.Active("SeatedDriver"));
        Assert.False(g.Active("Driver"));
        g.Do("wait 4.4");
        Assert.True(g.Active("MainCanvus"));
        Assert.True(g.Get<RCC_Camera>("RCCCamera").enabled && g.Active("RCCCamera"));
        var car = g.Get<RCC_CarControllerV3>("Bus");
        Assert.True(car.enabled);
        Assert.True(car.engineRunning);
    }

    [Fact]
    public void FadeTextureDarkensWhileIsTrueAndClearsAfter()
    {
        var g = new Play().Level(2, intro: false);
        // The invariant culture parses the decimal point after texture alpha= the same on any
        // machine.
        float Alpha(string shown) => float.Parse(Regex.Match(shown, @"texture alpha=([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
        // Samples at 2, 4, 6 and 7 s: alpha grows from 2 to 4 s while isTrue holds; once isTrue is
        // false it is under 1 at 6 s and lower still at 7 s.
        var early = Alpha(g.Do("wait 2", "show"));
        var later = Alpha(g.Do("wait 2", "show"));
        Assert.True(g.Get<Animator>("FadeCamera").GetBool("isTrue"));
        Assert.True(0 < early && early < later);
        var afterOff = Alpha(g.Do("wait 2", "show"));
        var last = Alpha(g.Do("wait 1", "show"));
        Assert.False(g.Get<Animator>("FadeCamera").GetBool("isTrue"));
        Assert.True(last < afterOff && afterOff < 1);
    }

    [Fact]
    public void ParkingOpensRouteSelectionAndOffCentreShowsTheHint()
    {
        var g = new Play().Level();
        // Shifted 2 units on x, the bus is off-centre in the Start2 box and only gets the hint; at
        // x 0 with the same angle the route panel opens and game time nearly stops.
        g.Do("move Bus Start2 2 0 5", "wait 0.2");
        Assert.Equal("请将车正确停在绿箱内", g.Text("DialogueText"));
        Assert.False(g.Active("RouteSelectionPanel"));
        g.Do("move Bus Start2 0 0 5", "wait 0.2");
        Assert.True(g.Active("RouteSelectionPanel"));
        Assert.True(Time.timeScale < 0.001f);
        // From city 2 the four routes lead to these cities in this order; each starts in 柏林, and
        // only route 1 starts unlocked.
        Assert.Equal(new[] { "马德里", "维也纳", "罗马", "伦敦" }, Enumerable.Range(1, 4).Select(i => g.Text($"Route{i}To")));
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal("柏林", g.Text($"Route{i}From"));
            Assert.EndsWith(" 千米", g.Text($"Route{i}Distance"));
            Assert.Matches(@"^\d\d 小时 \d\d 分钟$", g.Text($"Route{i}Time"));
            Assert.Equal(i > 1, g.Active($"Route{i}Lock"));
        }
    }

    [Fact]
    public void ALockedRouteNeedsItsPriceThenIsBoughtAndTaken()
    {
        // With 600 cash, route 3's price of 1000 is refused and nothing is spent; route 2 then
        // costs 500, leaving 100.
        var g = Play.With("TotalCash=600").Level();
        g.Do("move Bus Start2 0 0 5", "wait 0.2", "click LevelSelection.OnClickUnlockRoute 3");
        Assert.Equal("没有足够的金币! 需要1000 解锁", g.Text("DialogueText"));
        Assert.Equal(600, PlayerPrefs.GetInt("TotalCash"));
        Assert.True(g.Active("Route3Lock"));
        g.Do("click LevelSelection.OnClickUnlockRoute 2");
        Assert.Equal("解锁成功!", g.Text("DialogueText"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        Assert.False(g.Active("Route2Lock"));
        Assert.Equal("select", g.Get<Image>("Route2Button").sprite.name);
        Assert.True(g.Active("RouteSelectionPanel"));
        // A second click on the now unlocked route 2 selects it and starts a 240-second countdown;
        // 0.1 s later 239.9 s remain and show as 03:59, so seconds round down.
        g.Do("click LevelSelection.OnClickUnlockRoute 2", "wait 0.1");
        Assert.False(g.Active("RouteSelectionPanel"));
        Assert.True(g.Active("Mid2-2-1") && g.Active("Mid2-2-2") && g.Active("Finish2-2"));
        Assert.False(g.Active("Mid2-1-1"));
        Assert.Equal(240, g.Get<Timer>("GameController").gameTime);
        Assert.Equal(("03", "59"), (g.Text("Minutes"), g.Text("Seconds")));
    }

    [Fact]
    public void BoardingWalksSixPassengersInAndSeatsThem()
    {
        var g = new Play().Level();
        g.Do("move Bus Start2 0 0 5", "wait 0.2", "click LevelSelection.OnClickSelect 1", "wait 0.2");
        Assert.True(g.Active("Mid2-1-1") && g.Active("Finish2-1"));
        Assert.True(g.Get<Timer>("GameController").isTimeStart);
        var riders = Riders(g);
        Assert.Equal(6, riders.Length);
        var door = g["WayPoint0"].transform.position;
        var before = riders.Select(p => Vector3.Distance(p.transform.position, door)).ToArray();
        g.Do("wait 1.5");
        Assert.All(riders.Select((p, i) => Vector3.Distance(p.transform.position, door) < before[i]), Assert.True);
        g.Do("wait 20");
        // After 20 more seconds every rider is a child of the bus at waypoint index 7, and the
        // canvas and car controller are on again.
        Assert.All(riders, p => Assert.Equal(g["Bus"].transform, p.transform.parent));
        Assert.All(riders, p => Assert.Equal(7, p.GetComponent<PassengerController>().currentWaypoint));
        Assert.True(g.Active("MainCanvus"));
        Assert.True(g.Get<RCC_CarControllerV3>("Bus").enabled);
    }

    [Fact]
    public void MidStopsLetThreeOffPayAThirdAndInstructOnce()
    {
        var g = new Play().Level().Board();
        g.Do("move Bus Mid2-1-1 0 0 5", "wait 2");
        Assert.Equal(6, g.Clones.Length);
        Assert.Equal(3, g.Clones.Count(c => c.GetComponent<PassengerController>().outsideBus));
        g.Do("wait 9");
        Assert.True(g.Active("MidStopPanel"));
        Assert.Equal(("柏林", "马德里", " 200"), (g.Text("MidCurrentCity"), g.Text("MidEndCity"), g.Text("MidCash")));
        // Each mid stop adds 200 to TotalCash, which starts at 0 here: 200 after the first panel
        // and 400 after the second.
        Assert.Equal(200, PlayerPrefs.GetInt("TotalCash"));
        Assert.Contains("[android] continueGame", g.Do("click GameManager.OnClickContinue"));
        Assert.False(g.Active("Mid2-1-1"));
        Assert.True(g.Active("MainCanvus"));
        g.Do("wait 9");
        // The next-stop instruction appears 9 s after the first continue; 6 s after the second
        // continue no dialogue is shown, so it is not repeated.
        Assert.Equal("现在去下一个公交车站，让其他乘客下车，然后去最后一个公交车站，让所有乘客下车", g.Text("DialogueText"));
        g.Do("move Bus Mid2-1-2 0 0 5", "wait 11");
        Assert.Equal(400, PlayerPrefs.GetInt("TotalCash"));
        g.Do("click GameManager.OnClickContinue", "wait 6");
        Assert.False(g.Active("Dialogue"));
    }

    [Fact]
    public void FinalStopBeforeBothMidStopsOnlyHints()
    {
        var g = new Play().Level().Board();
        // With neither mid stop served, the finish only shows a hint, and 10 s after arriving no
        // cutscene runs and the completion panel stays hidden.
        g.Do("move Bus Finish2-1 0 0 5", "wait 1");
        Assert.Equal("先让一些乘客在前面的公共汽车站下车，然后在这里下车", g.Text("DialogueText"));
        g.Do("wait 9");
        Assert.False(g.Get<PlayerController>("Bus").iSCutScene);
        Assert.False(g.Active("LevelCompletePanel"));
    }

    [Fact]
    public void FinalStopLetsAllOffAndPaysRouteComfortAndTime()
    {
        var g = new Play().Level().Board().Mids();
        g.Do("move Bus Finish2-1 0 0 5", "wait 2");
        Assert.All(Riders(g), p => Assert.True(p.GetComponent<PassengerController>().outsideBus));
        g.Do("wait 7");
        Assert.True(g.Active("LevelCompletePanel"));
        // Time bonus is twice the remaining countdown rounded down: 60.7 s left gives 121. Revenue
        // is route cash 200 plus comfort 175 plus that bonus, 496 in that case, and TotalCash
        // becomes 400 from the mid stops plus 375 plus the bonus, 896.
        var bonus = Mathf.FloorToInt(g.Get<Timer>("GameController").RemainingTime * 2);
        Assert.True(bonus > 0);
        Assert.Equal(new[] { "2300 KM", "  200", "  175", "  " + bonus, "  " + (375 + bonus) },
            new[] { "Distance", "Cash", "ComfortBonus", "TimeBonus", "TotalRevenue" }.Select(g.Text));
        Assert.Equal(400 + 375 + bonus, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void CountdownReachingZeroFailsTheLevel()
    {
        var g = new Play().Level();
        // The failed panel is still hidden 179 s after the route is chosen and shows 4.5 s later.
        g.Do("move Bus Start2 0 0 5", "wait 0.2", "click LevelSelection.OnClickSelect 1", "wait 179");
        Assert.False(g.Active("LevelFailedPanel"));
        g.Do("wait 4.5");
        Assert.True(g.Active("LevelFailedPanel"));
        Assert.Equal(("柏林", "马德里"), (g.Text("FailedCurrentCity"), g.Text("FailedEndCity")));
    }

    [Fact]
    public void ThreeHitsAt20DrainComfortAndFailTheLevel()
    {
        var g = new Play().Level();
        g.Do("move Bus Start2 0 0 5", "wait 0.2", "move Bus Traffic 6 0", "click LevelSelection.OnClickSelect 1", "wait 0.1");
        var bus = g.Get<PlayerController>("Bus");
        for (int hit = 1; hit <= 3; hit++)
        {
            g.Do("move Bus Traffic 6 0", "push Bus -20 0 0", "wait 0.5", "push Bus 0 0 0");
            // Each 0.5 s push at -20 on x into the traffic car costs 35 comfort, from 100 to 65,
            // 30 and then -5; the failed panel follows within 3.5 s.
            Assert.Equal(100 - 35 * hit, bus.pessengerComfort, 3);
        }
        g.Do("wait 3.5");
        Assert.True(g.Active("LevelFailedPanel"));
        Assert.Equal(("柏林", "马德里"), (g.Text("FailedCurrentCity"), g.Text("FailedEndCity")));
    }

    [Fact]
    public void PauseShowsAfterLoadingAndResumeReturns()
    {
        var g = new Play().Level();
        // Pause hides MainCanvus at once, but the pauseGame message and the pause panel, with
        // timeScale 0, come only after the 3.1 s wait.
        Assert.DoesNotContain("[android] pauseGame", g.Do("click GameManager.OnClickPause"));
        Assert.False(g.Active("MainCanvus"));
        Assert.Contains("[android] pauseGame", g.Do("wait 3.1"));
        Assert.True(g.Active("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[android] resumeGame", g.Do("click GameManager.OnClickResume"));
        Assert.False(g.Active("PausePanel"));
        Assert.True(g.Active("MainCanvus"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartPutsPassengersBackAndTheBusAtTheStart()
    {
        var g = new Play().Level().Board();
        // Within 0.1 s restart removes the clones, puts the three passengers back under Passengers
        // at waypoint 0, returns the bus to BusSpawn2 and hides route 1's stops.
        Assert.Contains("[android] restartGame", g.Do("click GameManager.OnClickRestart", "wait 0.1"));
        Assert.Empty(g.Clones);
        foreach (var name in new[] { "Passenger1", "Passenger2", "Passenger3" })
        {
            Assert.Equal(g["Passengers"].transform, g[name].transform.parent);
            Assert.True(g.Active(name));
            Assert.Equal(0, g.Get<PassengerController>(name).currentWaypoint);
        }
        Assert.Equal(g["BusSpawn2"].transform.position, g["Bus"].transform.position);
        Assert.False(g.Active("Mid2-1-1") || g.Active("Finish2-1"));
    }

    [Fact]
    public void RetryAfterAFinishedRouteLetsThePassengersOffAgain()
    {
        var g = new Play().Level().Board().Mids();
        g.Do("move Bus Finish2-1 0 0 5", "wait 9", "click GameManager.OnClickRestart", "wait 0.1");
        g.Board().Mids().Do("move Bus Finish2-1 0 0 5", "wait 2");
        Assert.All(Riders(g), p => Assert.True(p.GetComponent<PassengerController>().outsideBus));
    }

    [Fact]
    public void NextLevelStartsFromTheEndCity()
    {
        var g = new Play().Level().Board().Mids();
        g.Do("move Bus Finish2-1 0 0 5", "wait 9");
        Assert.Contains("[android] nextGame", g.Do("click GameManager.OnClickNext", "wait 0.1"));
        // Next saves CurrentLevel 1, whose Start1 stop then offers routes from 马德里, the end city
        // of the route just finished.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(g.Active("Start2") || g.Active("Finish2-1"));
        g.Do("move Bus Start1 0 0 5", "wait 0.2");
        Assert.True(g.Active("RouteSelectionPanel"));
        Assert.Equal("马德里", g.Text("Route1From"));
    }

    [Fact]
    public void HomeLoadsTheMenuShowingTheNewCash()
    {
        var g = Play.With("TotalCash=600").Level();
        g.Do("move Bus Start2 0 0 5", "wait 0.2", "click LevelSelection.OnClickUnlockRoute 2", "click LevelSelection.OnClickSelect 2",
            "click GameManager.OnClickPause", "wait 3.1");
        Assert.Contains("[android] homeGame", g.Do("click GameManager.OnClickHome"));
        // MainMenu loads between 2.9 and 3.1 s after Home and shows the 100 left after route 2
        // cost 500 of the 600.
        Assert.DoesNotContain("[scene]", g.Do("wait 2.9"));
        Assert.Contains("[scene] MainMenu", g.Do("wait 0.2"));
        Assert.Equal("100", g.Text("TotalCash1"));
    }

    [Fact]
    public void HornSoundsAndRateUsOpensTheStorePage()
    {
        var g = new Play().Level();
        g.Do("click GameManager.OnClickHorn");
        Assert.True(g.Get<AudioSource>("Bus").isPlaying);
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.coachdrive", g.Do("click GameManager.OnClickRateUs"));
    }

    [Fact]
    public void GearsToggleReverseAndControlSchemesShowTheHorn()
    {
        var g = Play.With("Controller=2").Level();
        Assert.False(g.Active("HornButton"));
        var car = g.Get<RCC_CarControllerV3>("Bus");
        g.Do("click GearSelector.GearChange", "wait 0.1");
        Assert.Equal(-1, car.direction);
        Assert.True(car.semiAutomaticGear);
        Assert.True(g.Active("GearDown") && !g.Active("GearUp"));
        g.Do("click GearSelector.GearChange", "wait 0.1");
        Assert.Equal(1, car.direction);
        Assert.True(g.Active("GearUp") && !g.Active("GearDown"));
        // Schemes 0 and 1 show the horn and 2 hides it; scheme 5 leaves the horn hidden and the
        // saved scheme at 2.
        foreach (var (scheme, horn, saved) in new[] { (0, true, 0), (2, false, 2), (5, false, 2), (1, true, 1) })
        {
            g.Do($"click MobileControl.ChangeController {scheme}");
            Assert.Equal((horn, saved), (g.Active("HornButton"), PlayerPrefs.GetInt("Controller")));
        }
    }

    [Fact]
    public void TrafficStopsForTheBusInFrontAndMovesOnAfterIt()
    {
        var g = new Play().Level(2, intro: false);
        var car = g["Traffic"].transform;
        var z = car.position.z;
        var spin = g["Wheel1"].transform.eulerAngles.x;
        // Traffic drives forward on z with spinning wheels; with the bus placed ahead it stops
        // within 0.2 s, turns kinematic and disables every WheelRotation, then moves again by 0.7
        // s after the bus leaves.
        g.Do("wait 0.5");
        Assert.True(car.position.z > z);
        Assert.NotEqual(spin, g["Wheel1"].transform.eulerAngles.x);
        g.Do("move Bus Traffic 0 10", "wait 0.2");
        z = car.position.z;
        g.Do("wait 0.5");
        Assert.Equal(z, car.position.z);
        Assert.True(g.Get<Rigidbody>("Traffic").isKinematic);
        Assert.All(g["Traffic"].GetComponentsInChildren<WheelRotation>(), w => Assert.False(w.enabled));
        g.Do("move Bus 0 0 -500", "wait 0.4");
        Assert.Equal(z, car.position.z);
        g.Do("wait 0.3");
        Assert.True(car.position.z > z);
        Assert.False(g.Get<Rigidbody>("Traffic").isKinematic);
        Assert.All(g["Traffic"].GetComponentsInChildren<WheelRotation>(), w => Assert.True(w.enabled));
    }

    [Fact]
    public void ABusInLineWithAYawZeroStopIsTakenAndOne20DegreesOffIsNot()
    {
        var g = new Play().Level();
        // The third number is the bus's yaw in degrees against the stop: 20 is refused and 0
        // accepted, as is the 5 the other tests use.
        g.Do("move Bus Start2 0 0 20", "wait 0.2");
        Assert.False(g.Active("RouteSelectionPanel"));
        g.Do("move Bus Start2 0 0 0", "wait 0.2");
        Assert.True(g.Active("RouteSelectionPanel"));
    }
}
