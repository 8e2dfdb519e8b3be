/*
 * Drives the waypoint demo and the level-selection screen in the Demo scene and checks positions,
 * velocities, animator values and printed output. Each test starts from Demo(), a new host folder
 * with the scene freshly loaded, and game time passes only through the wait and key commands it
 * sends.
 */
using SWS;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>The waypoint demo scripts and LevelSelectionDemo, in the Demo scene reached by load.</summary>
public class DemoTests
{
    static Play Demo()
    {
        var g = new Play();
        g.Do("load Demo");
        return g;
    }

    [Fact]
    public void UpArrowResumesThePausedMoverAndHidesItsBox()
    {
        var g = Demo();
        var shown = g.Do("show");
        Assert.Contains("box", shown);
        Assert.Contains("label: Welcome to this customized input example", shown);
        Assert.Equal(0, g["Mover"].transform.position.z);
        // Holding UpArrow for one second both hides the box and carries Mover from z 0 to beyond
        // 4.
        Assert.DoesNotContain("box", g.Do("key UpArrow 1", "show"));
        Assert.True(g["Mover"].transform.position.z > 4);
        g.Do("click CameraInputDemo.ShowInformation hello");
        Assert.Contains("label: hello", g.Do("wait 4", "show"));
    }

    [Fact]
    public void ArrowKeysScrubTheWalkerAlongItsPath()
    {
        var g = Demo();
        var walker = g["Walker"].transform;
        var animator = g.Get<Animator>("Walker");
        // The walker scrubs at 2 units per second: 2 s of RightArrow takes it to x -36 with Speed
        // 2, and 0.5 s of LeftArrow brings it back to -37, facing yaw 270.
        g.Do("key RightArrow 2");
        Assert.Equal(-36, walker.position.x, 2);
        Assert.Equal(2, animator.GetFloat("Speed"));
        g.Do("key LeftArrow 0.5");
        Assert.Equal(-37, walker.position.x, 2);
        Assert.Equal(270, walker.eulerAngles.y, 2);
        // Two more seconds left would reach -41, but the walker stops at the path start, -40, with
        // Speed 0; six seconds right from there would reach -28, but it stops at the end, -30.
        g.Do("key LeftArrow 2");
        Assert.Equal(-40, walker.position.x, 2);
        Assert.Equal(0, animator.GetFloat("Speed"));
        g.Do("key RightArrow 6");
        Assert.Equal(-30, walker.position.x, 2);
        Assert.Equal(0, animator.GetFloat("Speed"));
    }

    [Fact]
    public void BallInTheTriggerPushesCrateAndAgentAway()
    {
        var g = Demo();
        g.Do("move Ball Trigger", "wait 0.1");
        var crate = g.Get<Rigidbody>("Crate").velocity;
        var agent = g.Get<Rigidbody>("Agent").velocity;
        Assert.True(crate.x > 0 && crate.y > 0);
        Assert.True(agent.x < 0 && agent.y > 0);
        Assert.False(g.Get<NavMeshAgent>("Agent").enabled);
        Assert.False(g.Get<BoxCollider>("Agent").isTrigger);
        // With navigation back on and velocity zeroed, the agent stays put for 0.5 s, so its
        // motion came only from the velocity set by the trigger.
        g.Get<NavMeshAgent>("Agent").enabled = true;
        g.Get<Rigidbody>("Agent").velocity = Vector3.zero;
        var at = g["Agent"].transform.position;
        g.Do("wait 0.5");
        Assert.Equal(at, g["Agent"].transform.position);
    }

    [Fact]
    public void WithOnTriggerOffTheBallFiresNothing()
    {
        var g = Demo();
        g.Get<EventCollisionTrigger>("Trigger").onTrigger = false;
        g.Do("move Ball Trigger", "wait 0.1");
        Assert.Equal(Vector3.zero, g.Get<Rigidbody>("Crate").velocity);
        Assert.True(g.Get<NavMeshAgent>("Agent").enabled);
    }

    [Fact]
    public void LevelFieldLoadsGamePlayWithThatLevel()
    {
        var g = Demo();
        Assert.Equal("1", g.Get<UnityEngine.UI.InputField>("LevelInput").text);
        g.Do("click MenuManager.ShowLevelSelection", "click LevelSelectionDemo.onClickBack");
        Assert.True(g.Active("MenuPanel"));
        g.Do("type LevelInput 3", "click LevelSelectionDemo.OnClickNext");
        Assert.Contains("[scene] GamePlay", g.Do("wait 4.1"));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        // A type command with no text empties the field, and Next then saves level 1, with no
        // errors logged.
        g.Do("load Demo", "type LevelInput", "click LevelSelectionDemo.OnClickNext");
        Assert.Contains("[scene] GamePlay", g.Do("wait 4.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("", g.Errors);
    }
}
