/*
 * Drives the bathroom scene through the same text commands a player types, then checks the scene's
 * objects by name. The constructor reloads the scene before every test. Do feeds command lines to
 * Program.Run, the small helpers read renderers, colliders and transforms back, and Animate raises
 * the tub animation's events by hand so a test need not wait for them.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Pivot = DragToChangeCurtain.DraggingPivotPoint;

// The scene lives in statics, as Unity's does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the bathroom, run through the example's commands on a freshly loaded scene.
/// </summary>
public class BathroomTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test starts from a freshly
    /// loaded bathroom rather than from what the previous test left.
    /// </summary>
    public BathroomTests()
    {
        Engine.UnloadScene(true);
        BathroomScene.Load();
    }

    /// <summary>
    /// One writer serves every line, so the result holds the output of all the commands in order.
    /// </summary>
    private static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Program.Run(line, output);
        }
        return output.ToString();
    }

    /// <summary>
    /// The object is found by name on each call, so it reaches the new object after a reload; an
    /// unknown name throws NullReferenceException rather than failing an assertion.
    /// </summary>
    private static T Part<T>(string name) => GameObject.Find(name).GetComponent<T>();
    private static bool Shown(string name) => Part<SpriteRenderer>(name).enabled;
    private static bool Takes(string name) => Part<BoxCollider2D>(name).enabled;
    private static Vector3 Position(string name) => Part<Transform>(name).position;
    private static float ScaleX(string name) => Part<Transform>(name).localScale.x;
    private static void Animate(string eventName) => GameObject.Find("InsideWater").SendMessage(eventName);
    private static bool Condition(Shower.ShowerConditions condition) => GameController.Instance.GetBathRoomCondition(condition);

    /// <summary>
    /// Fills the tub without waiting: the plug goes in, then the water event and the end event are
    /// raised in that order.
    /// </summary>
    private static void FillTub()
    {
        Do("click Plug");
        Animate("BathTubeContainWater");
        Animate("EndOfAnimation");
    }

    [Fact]
    public void ShowerheadTurnsWaterAndSoundOnAndOff()
    {
        Do("click Showerhead");
        Assert.True(Shown("ShowerheadWater"));
        Assert.True(Part<AudioSource>("Showerhead").isPlaying);
        Assert.True(Shown("OutsideWater"));
        Do("click Showerhead");
        Assert.False(Shown("ShowerheadWater"));
        Assert.False(Part<AudioSource>("Showerhead").isPlaying);
        Assert.False(Shown("OutsideWater"));
    }

    [Fact]
    public void PlugSwitchesAndSoundsByWhetherTheTubIsFull()
    {
        Do("click Plug");
        Assert.True(Shown("PlugIn"));
        Assert.False(Shown("PlugOut"));
        Do("click Plug");
        // The clip played on unplugging depends on whether the tub was full, and a speed of -1 on
        // the water Animator runs the fill backwards.
        Assert.Equal("PlugOutNoWater", Part<AudioSource>("Plug").lastOneShotClip.name);
        FillTub();
        Do("click Plug");
        Assert.Equal("PlugOutWithWater", Part<AudioSource>("Plug").lastOneShotClip.name);
        Assert.Equal(-1, Part<Animator>("InsideWater").GetFloat("Speed"));
    }

    [Fact]
    public void TubFillsWhilePluggedAndDrainsWhenUnplugged()
    {
        // With water running and the plug in, 4.1 seconds reach normalizedTime 1, which turns on
        // the water's collider and the WaterInBathTub condition. After unplugging, 4.1 seconds
        // bring it back to 0 and clear them.
        Do("click Showerhead", "click Plug", "wait 4.1");
        Assert.Equal(1, Part<Animator>("InsideWater").normalizedTime);
        Assert.True(Takes("InsideWater"));
        Assert.True(Condition(Shower.ShowerConditions.WaterInBathTub));
        Do("click Showerhead", "click Plug");
        Assert.True(Shown("OutsideWater"));
        Do("wait 4.1");
        Assert.Equal(0, Part<Animator>("InsideWater").normalizedTime);
        Assert.False(Takes("InsideWater"));
        Assert.False(Shown("OutsideWater"));
        Assert.False(Condition(Shower.ShowerConditions.WaterInBathTub));
    }

    [Fact]
    public void TubReachingTheEndUnpluggedIsNotFull()
    {
        // An end event while the tub is unplugged must not count as full.
        Animate("EndOfAnimation");
        Assert.False(Takes("InsideWater"));
        Assert.False(Condition(Shower.ShowerConditions.WaterInBathTub));
        // Half a second of filling followed by 4.1 seconds of draining leaves the water near an
        // eighth, not at 0.
        Do("click Showerhead", "click Plug", "wait 0.5", "click Plug", "wait 4.1");
        Assert.InRange(Part<Animator>("InsideWater").normalizedTime, 0.12f, 0.13f);
    }

    [Fact]
    public void SoapBubblesStayOnlyOnWaterAndGoWithIt()
    {
        Do("click SoapBottle", "wait 1.1");
        Assert.False(Shown("SoapBubbles"));
        Assert.False(Part<Animator>("SoapBottle").GetBool("Show"));
        FillTub();
        Do("click SoapBottle", "wait 1.1");
        Assert.True(Shown("SoapBubbles"));
        Do("click Plug");
        // The bubbles vanish once the drain reaches the animation's start, which is raised here by
        // hand.
        Animate("BeginningOfAnimation");
        Assert.False(Shown("SoapBubbles"));
    }

    [Fact]
    public void FuzzyFallsIntoTheBathAndLeavesItWhenPickedUp()
    {
        FillTub();
        // While the Fuzzy is carried, the tub water and the right window take no input.
        Do("drag Fuzzy", "move -4 -1");
        Assert.False(Takes("InsideWater"));
        Assert.False(Takes("WindowRight"));
        Do("drop Shower");
        // Dropped on the Shower, the Fuzzy sits at y -1 with the bath sprite and the Shower's
        // sound playing. Lifting it out and dropping it at x 1 undoes all three and clears the
        // condition.
        Assert.Equal(-1f, Position("Fuzzy").y);
        Assert.Equal("FuzzyInBath", Part<SpriteRenderer>("Fuzzy").sprite.name);
        Assert.True(Part<AudioSource>("Shower").isPlaying);
        Assert.True(Takes("WindowRight"));
        Do("drag Fuzzy", "move 1 -2", "drop");
        Assert.Equal("Fuzzy", Part<SpriteRenderer>("Fuzzy").sprite.name);
        Assert.False(Part<AudioSource>("Shower").isPlaying);
        Assert.False(Condition(Shower.ShowerConditions.HasFuzzyInBathTub));
        Assert.Equal(1f, Position("Fuzzy").x);
    }

    [Fact]
    public void BathToyStaysOnlyInAFullTub()
    {
        Do("drag BathToy", "move -2 -1 InsideWater", "drop InsideWater");
        // An empty tub sends the toy back to x 4; a full one keeps it at x -3.6.
        Assert.Equal(4f, Position("BathToy").x);
        FillTub();
        Do("drag BathToy", "move -2 -1 InsideWater", "drop InsideWater");
        Assert.Equal(-3.6f, Position("BathToy").x);
        Assert.True(Part<BathroomToy>("BathToy").isInBathTub);
        // Two seconds pass in quarter-second steps, and the toy's height must stay within about
        // 0.05 of -1.5 throughout.
        for (int quarter = 0; quarter < 8; quarter++)
        {
            Do("wait 0.25");
            Assert.InRange(Position("BathToy").y, -1.551f, -1.449f);
        }
        Do("drag BathToy");
        Assert.False(Part<BathroomToy>("BathToy").isInBathTub);
    }

    [Fact]
    public void CurtainsScaleMirrorClampAndSave()
    {
        bool full = false;
        // The test keeps the last flag the curtain reports: false at x scale -0.6, true once the
        // scale reaches -1.
        Part<DragToChangeCurtain>("LeftCurtain").draggedToFullEvent += isFull => full = isFull;
        Do("drag LeftCurtain", "move 0 2");
        Assert.Equal(-0.6, ScaleX("LeftCurtain"), 3);
        Assert.False(full);
        // Moving far right stops the left curtain at -1 and saves 1. Its scale is negative, while
        // the right curtain's stays positive.
        Do("move 9 2", "drop");
        Assert.Equal(-1, ScaleX("LeftCurtain"), 3);
        Assert.True(full);
        Assert.Equal(1, GameController.Instance.GetCurtainValue(Pivot.LeftSide));
        Do("drag RightCurtain", "move 0.5 2", "drop");
        Assert.Equal(0.4, ScaleX("RightCurtain"), 3);
        Do("drag ShowerCurtain", "move -5 0", "drop");
        Assert.Equal(0.5, GameController.Instance.showerCurtainValue, 3);
    }

    [Fact]
    public void QuiltsAreNotMirroredAndSavePerType()
    {
        // A lone quilt is made with its fields set by name. A 1-unit move over a range of 2 with a
        // top scale of 1 must give an unmirrored 0.5, saved for the top quilt only.
        Engine.LoadScene(() => BathroomScene.Add<DragToChangeCurtain>(BathroomScene.Make("Quilt", null, 0, 0),
            "_thisTypeOfCurtain", DragToChangeCurtain.TypeOfCurtain.TopBedQuilt, "_isQuilt", true, "_topScale", 1f, "_dragingRange", 2f));
        Do("drag Quilt", "move 1 0", "drop");
        Assert.Equal(0.5, ScaleX("Quilt"), 3);
        Assert.Equal(0.5, GameController.Instance.GetQuiltValue(DragToChangeCurtain.TypeOfCurtain.TopBedQuilt), 3);
        Assert.Equal(0, GameController.Instance.GetQuiltValue(DragToChangeCurtain.TypeOfCurtain.BottomBedQuilt));
    }

    [Fact]
    public void CurtainsDoNotMoveWhileTheFuzzyIsDragged()
    {
        // While the Fuzzy counts as dragged, the curtain keeps its x scale of -0.2 and saves 0.
        GameController.Instance.DraggingFuzzy(true);
        Do("drag LeftCurtain", "move 1 2", "drop");
        Assert.Equal(-0.2, ScaleX("LeftCurtain"), 3);
        Assert.Equal(0, GameController.Instance.GetCurtainValue(Pivot.LeftSide));
    }

    [Fact]
    public void ClosedCurtainDimsTheLightAndGatesItsWindowPart()
    {
        Color sunny = Part<SpriteRenderer>("Room").color;
        // Closing the left curtain blocks its half of the window and drops the room's red to 0.65,
        // while the weather stays sunny. Opening it again restores the exact colour.
        Do("drag LeftCurtain", "move 1 2", "drop", "click WindowLeft");
        Assert.False(Takes("WindowLeft"));
        Assert.Equal(0.65f, Part<SpriteRenderer>("Room").color.r, 3);
        Assert.Equal(WeatherTypes.Sunny, GameController.Instance.GetWeatherTypeOfCurrentRoom());
        Do("drag Fuzzy", "drop");
        Assert.False(Takes("WindowLeft"));
        Assert.True(Takes("WindowRight"));
        Do("drag LeftCurtain", "move -1 2", "drop");
        Assert.Equal(sunny, Part<SpriteRenderer>("Room").color);
    }

    [Fact]
    public void WindowScrollsAndCyclesItsWeather()
    {
        // After one second the x offset is 0.1; the bound after eight seconds rules out a plain
        // 0.8.
        Do("wait 1");
        Assert.Equal(0.1, Part<MeshRenderer>("Window").material.mainTextureOffset.x, 3);
        Do("wait 7");
        Assert.InRange(Part<MeshRenderer>("Window").material.mainTextureOffset.x, 0f, 0.796f);
        // One window click gives rain: texture row y 0.33, the rain clip playing and red at 0.6.
        // Two more clicks bring y back to 0.
        Do("click WindowRight");
        Assert.Equal(0.33f, Part<MeshRenderer>("Window").material.mainTextureOffset.y);
        Assert.Equal("Rain", Part<AudioSource>("Window").clip.name);
        Assert.True(Part<AudioSource>("Window").isPlaying);
        Assert.Equal(WeatherTypes.Rainy, GameController.Instance.GetWeatherTypeOfCurrentRoom());
        Assert.Equal(0.6f, Part<SpriteRenderer>("Room").color.r);
        Do("click WindowLeft", "click WindowRight");
        Assert.Equal(0f, Part<MeshRenderer>("Window").material.mainTextureOffset.y);
    }

    [Fact]
    public void TowelIsPickedUpUsedAndPutBack()
    {
        // The sprite follows the towel: hanging, new when picked up, in use over the Fuzzy. Each
        // drop returns it to x 5, including a drop on the water, and no error is written.
        Assert.Equal("TowelHanging", Part<SpriteRenderer>("Towel").sprite.name);
        Do("drag Towel");
        Assert.Equal("TowelNew", Part<SpriteRenderer>("Towel").sprite.name);
        Do("move 2 -2 Fuzzy");
        Assert.Equal("TowelInUse", Part<SpriteRenderer>("Towel").sprite.name);
        Do("drop");
        Assert.Equal(5f, Position("Towel").x);
        FillTub();
        Assert.DoesNotContain("error", Do("drag Towel", "move -4 -1 InsideWater", "drop InsideWater"));
        Assert.Equal(5f, Position("Towel").x);
    }

    [Fact]
    public void HairdryerBlowsOverTheFuzzyFacingItsLastMove()
    {
        // With the Fuzzy dropped at x 1, the hairdryer blows while over it and ends at x scale -1
        // after a second move there. It stops blowing once off the Fuzzy, even when dropped onto
        // it, and returns to x 6. With both at x 2, the same steps end at scale 1.
        Do("drag Fuzzy", "move 1 -2", "drop", "drag Hairdryer", "move 1 -2 Fuzzy");
        Assert.True(Shown("Air"));
        Assert.True(Part<Animator>("Hairdryer").enabled);
        Do("move 1 -2 Fuzzy");
        Assert.Equal(-1, ScaleX("Hairdryer"));
        Do("move 3 3");
        Assert.False(Shown("Air"));
        Do("drop Fuzzy");
        Assert.False(Shown("Air"));
        Assert.Equal(6f, Position("Hairdryer").x);
        Do("drag Fuzzy", "move 2 -2", "drop", "drag Hairdryer", "move 2 -2 Fuzzy", "drop");
        Assert.Equal(1, ScaleX("Hairdryer"));
    }

    [Fact]
    public void BathroomComesBackAfterAReload()
    {
        // After the reload Shower.Instance is a new object, but the Fuzzy is the same GameObject,
        // and each saved state checked below comes back.
        Shower shower = Shower.Instance;
        GameObject fuzzy = GameObject.Find("Fuzzy");
        FillTub();
        Do("click Showerhead", "click SoapBottle", "wait 1.1", "click WindowRight", "drag RightCurtain", "move 0 2", "drop",
            "drag Fuzzy", "drop Shower", "reload");
        Assert.NotSame(shower, Shower.Instance);
        Assert.Same(fuzzy, GameObject.Find("Fuzzy"));
        Assert.True(Shown("PlugIn"));
        Assert.True(Shown("ShowerheadWater"));
        Assert.True(Shown("SoapBubbles"));
        Assert.Equal(1, Part<Animator>("InsideWater").normalizedTime);
        Assert.True(Takes("InsideWater"));
        Assert.Equal(0.33f, Part<MeshRenderer>("Window").material.mainTextureOffset.y);
        Assert.Equal(0.6, ScaleX("RightCurtain"), 3);
        Assert.True(Condition(Shower.ShowerConditions.HasFuzzyInBathTub));
        // Lifting the kept Fuzzy out still clears its bath condition after the reload.
        Do("drag Fuzzy", "drop");
        Assert.False(Condition(Shower.ShowerConditions.HasFuzzyInBathTub));
    }

    [Fact]
    public void DuplicateShowerLeavesInstanceAlone()
    {
        // A second Shower leaves Shower.Instance as it was, and its whole object is gone.
        Shower shower = Shower.Instance;
        Engine.LoadScene(() => BathroomScene.Add<Shower>(BathroomScene.Make("Duplicate", null, 0, 0)));
        Assert.Same(shower, Shower.Instance);
        Assert.Null(GameObject.Find("Duplicate"));
    }

    [Fact]
    public void MistypedCommandsAreReportedAndTheLoopGoesOn()
    {
        // Each bad line writes one error ending in a newline, and the scene still takes a valid
        // command afterwards.
        Assert.Equal("error: unknown command jump\n", Do("jump"));
        Assert.Equal("error: no object named Sink\n", Do("click Sink"));
        Assert.Equal("error: nothing is dragged\n", Do("drop"));
        Assert.StartsWith("error:", Do("wait soon"));
        Assert.Contains("plug: in", Do("click Plug"));
    }
}
