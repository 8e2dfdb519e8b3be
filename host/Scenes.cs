// The MainMenu and Demo scenes, built in code as no Unity scene files are here, with the fewest
// objects that the game's scripts look up; sprites are blank named placeholders.
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Helpers shared with GamePlayScene through its static import, and the builders of the MainMenu
/// and Demo scenes that Host registers.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The parent is set first, then the tag, then the active flag last; a null tag leaves the
    /// object "Untagged".
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        // Setting the parent keeps the world position, so the new object stays at the origin.
        go.transform.parent = parent?.transform;
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// y is always 0, and the position is set after the parent, so x and z are world coordinates
    /// and the local offset follows from the parent's position.
    /// </summary>
    public static GameObject Obj(string name, float x, float z, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = Obj(name, parent, active, tag);
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    /// <summary>
    /// An active child carrying an empty Text.
    /// </summary>
    public static Text Label(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();

    public static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        var image = Obj(name, parent, active).AddComponent<Image>();
        // Each call makes its own Sprite, so two pictures with one sprite name share only the
        // name.
        image.sprite = new Sprite(sprite);
        return image;
    }

    /// <summary>
    /// Returned so a caller can move its center.
    /// </summary>
    public static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Sets a private serialized field, as Unity's scene loading does.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField looks only at the runtime type, where private fields of a base class are not
        // found; a name that is not found gives null, and SetValue then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>A panel holding one Text, as the dialogue boxes are.</summary>
    public static Transform Dialogue(string name, GameObject parent, bool active)
    {
        // Returns the Transform, the type of the _DialoguePanel fields it is given to.
        var panel = Obj(name, parent, active);
        Label(name + "Text", panel);
        return panel.transform;
    }

    /// <summary>
    /// Returns the Menu object, whose parent is the canvas; Demo relies on that.
    /// </summary>
    public static GameObject MainMenu()
    {
        var canvas = Obj("Canvas");
        var menu = Obj("Menu", canvas);
        var manager = menu.AddComponent<MenuManager>();
        var selection = menu.AddComponent<LevelSelection>();
        // Of the panels, only MenuPanel starts active.
        manager.MenuPanel = Obj("MenuPanel", canvas);
        manager.LevelSelectionPanel = Obj("LevelSelectionPanel", canvas, false);
        manager.QuitPanel = Obj("QuitPanel", canvas, false);
        manager.LoadingPanel = Obj("LoadingPanel", canvas, false);
        manager.StorePanel = Obj("StorePanel", canvas, false);
        manager.SettingPanel = Obj("SettingPanel", canvas, false);
        manager.WatchVideo = Obj("WatchVideo", canvas, false);
        manager.TotalCash1 = Label("TotalCash1", manager.MenuPanel);
        manager.TotalCash2 = Label("TotalCash2", manager.LevelSelectionPanel);
        manager.Musicbtn = Picture("MusicButton", manager.SettingPanel, "music_on");
        manager.Soundbtn = Picture("SoundButton", manager.SettingPanel, "sound_on");
        manager.MusicSoundOnOff = new[] { new Sprite("music_on"), new Sprite("music_off"), new Sprite("sound_on"), new Sprite("sound_off") };
        // StoreElements is an inactive root; the store dialogue inside is created active but stays
        // hidden with its parent.
        manager.StoreElements = Obj("StoreElements", null, false);
        manager.StoreElements.AddComponent<StoreManager>()._DialoguePanel = Dialogue("StoreDialogue", manager.StoreElements, true);
        manager.MenuElements = Obj("MenuElements");
        manager.backgroundMusic = Obj("BackgroundMusic").AddComponent<AudioSource>();
        selection._DialoguePanel = Dialogue("Dialogue", canvas, false);
        // Four inactive images, City1 to City4, all with the "selected" sprite.
        selection.citySelector = new Image[4];
        for (int i = 0; i < 4; i++) selection.citySelector[i] = Picture("City" + (i + 1), manager.LevelSelectionPanel, "selected", false);
        // No route rows here, unlike GamePlay, which fills four.
        selection.routes = new RoutesSelection[0];
        selection.routeDetail = new RouteDetail[0];
        selection.titleImages = new Sprite[0];
        var sharing = Obj("SocialMedia_Sharing").AddComponent<SocialMedia_Sharing>();
        // Component.name writes the owning object's name, so this object is renamed from
        // SocialMedia_Sharing and can no longer be found by that name.
        sharing.name = "Coach driving game";
        sharing.AppstoreLink = "https://play.google.com/store/apps/details?id=com.example.busdrive";
        Obj("TargetFrameRate").AddComponent<TargetFrameRate>();
        return menu;
    }

    /// <summary>The MainMenu content, the level field and the waypoint demo objects.</summary>
    public static void Demo()
    {
        var menu = MainMenu();
        // The field goes under the canvas, next to Menu.
        var field = Obj("LevelInput", menu.transform.parent.gameObject).AddComponent<InputField>();
        menu.AddComponent<LevelSelectionDemo>().LeveNo = field;

        // Mover gets a 20-unit path along x = -20 and keeps the default speed.
        var mover = Obj("Mover", -20, 0);
        var move = mover.AddComponent<splineMove>();
        move.path = new[] { new Vector3(-20, 0, 0), new Vector3(-20, 0, 20) };
        mover.AddComponent<CameraInputDemo>();

        var walker = Obj("Walker", -40, 0);
        // Walker moves 10 units along x at speed 2.
        walker.AddComponent<splineMove>().path = new[] { new Vector3(-40, 0, 0), new Vector3(-30, 0, 0) };
        walker.GetComponent<splineMove>().speed = 2;
        walker.AddComponent<Animator>();
        walker.AddComponent<PathInputDemo>();

        // A trigger cube at the origin whose event calls ApplyForce(500) on its own
        // EventCollisionTrigger.
        var trigger = Obj("Trigger", 0, 0);
        Box(trigger, 2, 2, 2, true);
        var events = trigger.AddComponent<EventCollisionTrigger>();
        events.myEvent = new UnityEngine.Events.UnityEvent();
        events.myEvent.AddListener(() => events.ApplyForce(500));

        // Ball lies 10 behind the trigger on the z axis and Crate 3 to its side; both are solid
        // and have a Rigidbody.
        var ball = Obj("Ball", 0, -10);
        ball.AddComponent<Rigidbody>();
        Box(ball, 1, 1, 1);

        var crate = Obj("Crate", 3, 0);
        crate.AddComponent<Rigidbody>();
        Box(crate, 1, 1, 1);

        // The agent's box is a trigger, unlike the other bodies here.
        var agent = Obj("Agent", -3, 1);
        agent.AddComponent<navMove>().path = new[] { new Vector3(-3, 0, 1), new Vector3(-3, 0, 3) };
        agent.AddComponent<NavMeshAgent>();
        agent.AddComponent<Rigidbody>();
        Box(agent, 1, 2, 1, true);
    }
}
