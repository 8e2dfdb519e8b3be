// The GamePlay scene, built in code in the creation order of DESIGN.md: the GameController object,
// the canvas tagged "GameController", the HUD, the bus, the driver, the cameras, the passengers,
// four cities with their stops and paths, the instruction triggers and one traffic car.
using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Builds the GamePlay scene into Player's object list for Player.Load, which runs it with waking
/// held back, so every reference can be wired before any Awake runs and behaviours then wake in
/// creation order. Public fields are assigned directly, and private serialized ones go through
/// Scenes.Set by field name. The layout per city c is fixed: its start stop and spawn points sit
/// around x = c * 1000, and each of its four paths p puts three stops in a column at x = c * 1000 +
/// 100p. CityNames, Distances and Prices supply the per-city and per-route figures, indexed from 0,
/// while cities, paths and route rows count from 1.
/// </summary>
public static class GamePlayScene
{
    /// <summary>
    /// Entry c - 1 is city c's starting name; the names must all differ, because each city's end
    /// list keeps every entry not equal to its own name.
    /// </summary>
    static readonly string[] CityNames = { "马德里", "柏林", "维也纳", "罗马" };
    /// <summary>
    /// Appended as the fourth end of every city, so path 4 of each city leads here.
    /// </summary>
    const string London = "伦敦";

    /// <summary>Kilometres from each city to the other three in order, then to London.</summary>
    static readonly int[,] Distances = { { 2300, 2400, 1950, 1700 }, { 2300, 680, 1500, 1100 }, { 2400, 680, 1100, 1450 }, { 1950, 1500, 1100, 1850 } };

    /// <summary>
    /// Price of route rows 1 to 4 in the selection panel, in row order; the first route costs 0.
    /// </summary>
    static readonly int[] Prices = { 0, 500, 1000, 2000 };

    /// <summary>
    /// Registered by Host as the "GamePlay" builder; nothing added here wakes, so creation order
    /// matters only for wake order and for which object a name or tag lookup meets first.
    /// </summary>
    public static void Build()
    {
        var control = Obj("GameController");
        var game = control.AddComponent<GameController>();
        var timer = control.AddComponent<Timer>();

        // Tagged "GameController" while the object named GameController above carries no tag, so a
        // lookup of that tag finds this canvas with its GameManager, LevelSelection and
        // GameMangerExtra.
        var canvas = Obj("Canvas", null, true, "GameController");
        var manager = canvas.AddComponent<GameManager>();
        var selection = canvas.AddComponent<LevelSelection>();
        canvas.AddComponent<GameMangerExtra>();
        manager.gameController = control;
        // The six panels start inactive, so Host's show command lists none of their labels until
        // game code activates a panel.
        manager.PausePanel = Obj("PausePanel", canvas, false);
        manager.midStopPanel = Obj("MidStopPanel", canvas, false);
        manager.levelCompletePanel = Obj("LevelCompletePanel", canvas, false);
        manager.levelFailedPanel = Obj("LevelFailedPanel", canvas, false);
        manager.loadingPanel = Obj("LoadingPanel", canvas, false);
        manager.routeSelectionPanael = Obj("RouteSelectionPanel", canvas, false);
        manager.midcurrentCity = Label("MidCurrentCity", manager.midStopPanel);
        manager.midendCity = Label("MidEndCity", manager.midStopPanel);
        manager.midcash = Label("MidCash", manager.midStopPanel);
        manager.midtotalRevenue = Label("MidTotalRevenue", manager.midStopPanel);
        manager.currentCity = Label("CurrentCity", manager.levelCompletePanel);
        manager.endCity = Label("EndCity", manager.levelCompletePanel);
        manager.distanceTarvelled = Label("Distance", manager.levelCompletePanel);
        manager.cash = Label("Cash", manager.levelCompletePanel);
        manager.pessengerComfort = Label("ComfortBonus", manager.levelCompletePanel);
        manager.timeBouns = Label("TimeBonus", manager.levelCompletePanel);
        manager.totalRevenue = Label("TotalRevenue", manager.levelCompletePanel);
        manager.failedCurrentCity = Label("FailedCurrentCity", manager.levelFailedPanel);
        manager.failedEndCity = Label("FailedEndCity", manager.levelFailedPanel);
        // One inactive dialogue panel, shared by LevelSelection here and by PlayerController's
        // private _DialoguePanel further down.
        var dialogue = Dialogue("Dialogue", canvas, false);
        var routes = manager.routeSelectionPanael;
        selection._DialoguePanel = dialogue;
        selection.gameController = game;
        // No city images here, where MainMenu gives four; this scene fills the four route rows
        // instead, which MainMenu leaves empty.
        selection.citySelector = new Image[0];
        // Sprites title1 to title4, one per city; the shown title starts on title1.
        selection.titleImages = Enumerable.Range(1, 4).Select(c => new Sprite("title" + c)).ToArray();
        selection.showImage = Picture("CityTitle", routes, "title1");
        selection.imageSelect = new Sprite("select");
        selection.imageBuy = new Sprite("buy");
        selection.routes = new RoutesSelection[4];
        selection.routeDetail = new RouteDetail[4];
        for (int i = 1; i <= 4; i++)
        {
            // Row i holds the labels RouteiFrom, RouteiTo, RouteiDistance and RouteiTime
            // (Route2From for row 2), stored in routes[i - 1].
            var row = Obj("Route" + i, routes);
            selection.routes[i - 1] = new RoutesSelection
            {
                currentStation = Label("Route" + i + "From", row),
                nextStation = Label("Route" + i + "To", row),
                distance = Label("Route" + i + "Distance", row),
                time = Label("Route" + i + "Time", row),
            };
            // The Button goes on the same object as the "select" image, and the lock image is that
            // button's child, so hiding the button hides its lock too; routeDetail[i - 1] gets
            // Prices[i - 1], so Route1 is free and Route4 costs 2000.
            var button = Picture("Route" + i + "Button", row, "select");
            selection.routeDetail[i - 1] = new RouteDetail
            {
                BtnSelect = button.gameObject.AddComponent<Button>(),
                price = Prices[i - 1],
                LockImage = Picture("Route" + i + "Lock", button.gameObject, "lock"),
            };
        }

        // The HUD is a root object, not under the tagged canvas, so hiding that canvas leaves it
        // shown; GameManager reaches it through MainCanvus.
        var hud = Obj("MainCanvus");
        manager.MainCanvus = hud;
        // The Timer lives on the GameController object but writes to these HUD labels and reports
        // to the GameManager.
        timer.mins = Label("Minutes", hud);
        timer.secs = Label("Seconds", hud);
        timer.gameManager = manager;
        hud.AddComponent<MobileControl>().hornButton = Picture("HornButton", hud, "horn").gameObject;
        // GearSelector's two image fields are private, so they are set by name through Set.
        var gears = hud.AddComponent<GearSelector>();
        Set(gears, "GearUpwards", Picture("GearUp", hud, "gear_up"));
        Set(gears, "GearDownwards", Picture("GearDown", hud, "gear_down"));

        // The one bus, tagged "Player"; it stays at the origin during the build, which the
        // waypoint and seat positions below rely on.
        var bus = Obj("Bus", null, true, "Player");
        var player = bus.AddComponent<PlayerController>();
        bus.AddComponent<RCC_CarControllerV3>();
        bus.AddComponent<Rigidbody>();
        // Solid box 2.5 wide, 3 high and 12 long along z.
        Box(bus, 2.5f, 3, 12);
        manager.busHorn = bus.AddComponent<AudioSource>();
        // (x, z) of WayPoint0 to WayPoint6 in path order: from (4.5, 5) to (2, 5), then down x = 0
        // from z = 3.5 to -6.5. Obj sets world positions, which equal offsets from the bus only
        // because the bus is at the origin.
        float[,] ways = { { 4.5f, 5 }, { 2, 5 }, { 0, 3.5f }, { 0, 1 }, { 0, -1.5f }, { 0, -4 }, { 0, -6.5f } };
        player.wayPointsList = new List<Transform>();
        for (int i = 0; i < 7; i++)
        {
            // Each waypoint is an active trigger tagged "wayPoint" and a child of the bus, so it
            // moves with it; the list keeps creation order.
            var way = Obj("WayPoint" + i, ways[i, 0], ways[i, 1], bus, true, "wayPoint");
            Box(way, 0.5f, 2, 0.5f, true);
            player.wayPointsList.Add(way.transform);
        }
        player.SeatPositsion = new List<GameObject>();
        // Two seats per row at x = -1 and 1, rows at z = 2 - 3 * (i / 2) with integer division:
        // Seat1 (-1, 2), Seat2 (1, 2), Seat3 (-1, -1), and so on to Seat6 (1, -4).
        for (int i = 0; i < 6; i++) player.SeatPositsion.Add(Obj("Seat" + (i + 1), i % 2 == 0 ? -1f : 1f, 2 - 3 * (i / 2), bus));
        Set(player, "doorOpenAnim", Obj("Door", bus).AddComponent<Animator>());
        // A trigger tagged "DriverPoint" at (-2, 5) on the bus, holding an inactive SeatedDriver
        // child.
        var driverPoint = Obj("DriverPoint", -2, 5, bus, true, "DriverPoint");
        Box(driverPoint, 1.5f, 2, 1.5f, true);
        Obj("SeatedDriver", driverPoint, false);
        // Two near-identical field names, two objects: gamePlayCanvas gets the HUD, gamePlayCanvus
        // the tagged canvas.
        player.gamePlayCanvas = hud;
        player.gamePlayCanvus = canvas;
        Set(player, "_DialoguePanel", dialogue);

        // The walking driver is a root object at the origin, not a bus child, so moving the bus
        // leaves it where it is.
        var walker = Obj("Driver");
        var driver = walker.AddComponent<Driver>();
        Set(driver, "driverAnim", walker.AddComponent<Animator>());
        Box(walker, 0.5f, 1.8f, 0.5f);
        Set(driver, "buttonCanvus", hud);
        // GameController's private driver field gets the GameObject, not the Driver component.
        Set(game, "driver", walker);

        player.rccCam = Obj("RCCCamera");
        player.rccCam.AddComponent<RCC_Camera>();
        player.fadeCam = Obj("FadeCamera");
        var fade = player.fadeCam.AddComponent<FadeCamera>();
        var fadeAnimator = player.fadeCam.AddComponent<Animator>();
        // The callback for "isTrue" copies the bool into fade.IsFadeOn; the same Animator is
        // handed to PlayerController and to Driver, so both drive one fade.
        fadeAnimator.BindBool("isTrue", on => fade.IsFadeOn = on);
        Set(player, "animFadeCam", fadeAnimator);
        Set(driver, "camFade", fadeAnimator);

        var group = Obj("Passengers");
        game._Pessengers = group.transform;
        var passengers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The three passengers stand at x = 0, 1 and 2 under the Passengers group, and this
            // same array is given to every stop built below.
            passengers[i] = Obj("Passenger" + (i + 1), i, 0, group);
            var walk = passengers[i].AddComponent<Animator>();
            // The function given for "aniSpeed" turns a value below 1 into four times it and any
            // value from 1 up into 0: 0.25 gives 1, 0.5 gives 2, 1.2 gives 0.
            walk.BindRootMotion("aniSpeed", speed => speed < 1 ? speed * 4 : 0);
            Set(passengers[i].AddComponent<PassengerController>(), "anim", walk);
            passengers[i].AddComponent<Rigidbody>();
            Box(passengers[i], 0.5f, 1.8f, 0.5f);
        }

        game.bus = new[] { bus };
        // Four slots each, one per city, filled at index c - 1 in the loop.
        game.pessengerPickPoints = new Transform[4];
        game.busStartSpwan = new Transform[4];
        game.driverSpwan = new Transform[4];
        game.pessengersSpwan = new Transform[4];
        game.cities = new City[4];
        for (int c = 1; c <= 4; c++)
        {
            // City strips at x = 1000, 2000, 3000 and 4000; a city's objects reach at most about x
            // + 408, so no two strips overlap.
            float x = c * 1000;
            // The start stop, tagged "Start", has children at (x + 6, 2), (x, 0) and (x + 8, -2).
            game.pessengerPickPoints[c - 1] = Stop("Start" + c, "Start", x, 0, game, group, passengers, new[] { (6f, 2f), (0f, 0f), (8f, -2f) });
            // Spawn points below the start: bus at (x, -30), driver at (x - 2, -25), passengers at
            // (x + 7, -1).
            game.busStartSpwan[c - 1] = Obj("BusSpawn" + c, x, -30).transform;
            game.driverSpwan[c - 1] = Obj("DriverSpawn" + c, x - 2, -25).transform;
            game.pessengersSpwan[c - 1] = Obj("PassengerSpawn" + c, x + 7, -1).transform;
            var city = game.cities[c - 1] = new City { startingCityName = CityNames[c - 1], cityPath = new CityPaths[4], pathPointsObject = new GameObject[4] };
            // The other three names in table order, then London; for city 2 that is city 1, city
            // 3, city 4, London, which is the column order of Distances.
            var ends = CityNames.Where(n => n != city.startingCityName).Append(London).ToArray();
            for (int p = 1; p <= 4; p++)
            {
                // Path p's column: city 2, path 3 lies at x = 2300, with its stops at z = 100, 200
                // and 300.
                float px = x + 100 * p;
                // Child offsets shared by this path's three stops: one at the stop itself, then
                // (6, 0) and (6, 4).
                var drop = new[] { (0f, 0f), (6f, 0f), (6f, 4f) };
                // Stops are named like Mid2-3-1, Mid2-3-2 and Finish2-3 for city 2, path 3; Stop
                // creates them inactive.
                var mid1 = Stop($"Mid{c}-{p}-1", "Mid", px, 100, game, group, passengers, drop);
                var mid2 = Stop($"Mid{c}-{p}-2", "Mid", px, 200, game, group, passengers, drop);
                var finish = Stop($"Finish{c}-{p}", "Finish", px, 300, game, group, passengers, drop);
                var km = Distances[c - 1, p - 1];
                // An empty, inactive root object per path.
                city.pathPointsObject[p - 1] = Obj($"Points{c}-{p}", null, false);
                // gameTime 120 + 60p gives 180 to 360; gameShowTime is km * 45, so 2300 gives
                // 103500; cash 300 + 300p gives 600 to 1500; distanceWaypoints lists both mid
                // stops, then the finish.
                city.cityPath[p - 1] = new CityPaths
                {
                    endCityName = ends[p - 1],
                    pathSprite = Obj($"Map{c}-{p}", null, false),
                    gameTime = 120 + 60 * p,
                    gameShowTime = km * 45,
                    pathDistane = km,
                    cash = 300 + 300 * p,
                    midStop1 = mid1,
                    midStop2 = mid2,
                    pessengerDropPoint = finish,
                    distanceWaypoints = new[] { mid1, mid2, finish },
                };
            }
            // One active instruction trigger per city, 25 past its start stop along z.
            Box(Obj("Instruction" + c, x, 25, null, true, "Instruction"), 8, 4, 4, true);
        }

        // The traffic car runs at x = -100, clear of every city strip.
        var traffic = Obj("Traffic", -100, 0, null, true, "Traffic");
        var spline = traffic.AddComponent<splineMove>();
        // A 400-unit straight run from z = 0 to 400, started at once because onStart is set.
        spline.path = new[] { new Vector3(-100, 0, 0), new Vector3(-100, 0, 400) };
        spline.speed = 8;
        spline.onStart = true;
        traffic.AddComponent<FrontTrigger>();
        traffic.AddComponent<Rigidbody>();
        // Solid body 4 long, from z = -2 to 2; the trigger is 3 long and centred 3.5 ahead, so it
        // covers z = 2 to 5, just in front of the body.
        Box(traffic, 2, 2, 4);
        Box(traffic, 2, 2, 3, true).center = new Vector3(0, 0, 3.5f);
        // The x of -100 is the car's own, so the wheels sit 1.5 ahead of and behind its centre.
        Obj("Wheel1", -100, 1.5f, traffic).AddComponent<WheelRotation>();
        Obj("Wheel2", -100, -1.5f, traffic).AddComponent<WheelRotation>();
    }

    /// <summary>A stop facing yaw 0 with a wide trigger and three children (0 the marker).</summary>
    static Transform Stop(string name, string tag, float x, float z, GameController game, GameObject group, GameObject[] passengers, (float, float)[] children)
    {
        // A root object, inactive and tagged, so its BusStop is not woken at load and gets Awake
        // only once something activates the stop.
        var stop = Obj(name, x, z, null, false, tag);
        // Trigger 6 wide, 4 high and 14 long along z.
        Box(stop, 6, 4, 14, true);
        var busStop = stop.AddComponent<BusStop>();
        // BusStop's private references, set by name: the controller, the passenger group and the
        // shared three passengers.
        Set(busStop, "gameController", game);
        Set(busStop, "pessengerParent", group);
        Set(busStop, "PessengerArr", passengers);
        // Reads exactly three offsets, so children needs at least three entries; child i is named
        // after the stop plus "-i" and placed at the stop's position plus that offset.
        for (int i = 0; i < 3; i++) Obj(name + "-" + i, x + children[i].Item1, z + children[i].Item2, stop);
        return stop.transform;
    }
}
