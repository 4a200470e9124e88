/*
 * These tests check that LevelController activates only the mission object that matches
 * GlobalVariables' current mission. They also check that it shows that mission's start message and
 * activates its first objective. When the current mission has no entry, the first mission object
 * is used.
 */
using UnityEngine;
using Xunit;

public class MissionTest : GameTest
{
    [Fact]
    public void OnlyTheCurrentMissionIsActiveAndStartsItsFirstObjective()
    {
        GlobalVariables.SetCurrentMission(2);
        MissionController first = null, second = null;
        Host.Build(() =>
        {
            Hud(); Truck(); MinimapAndAds();
            first = Mission(1, 1);
            second = Mission(2, 1, 1);
            second.startMessageHeader = "Lesson two";
            second.startMessageBody = "Reverse into the bay.";
            // Index 0 holds null so that each mission sits at the index of its own number, which
            // puts mission 2 at element 2.
            Add<LevelController>(Make("Level")).missionObjects = new[] { null, first.gameObject, second.gameObject };
        });

        Host.Step();

        Assert.False(first.gameObject.active);
        // The inactive mission's checkpoint objects must be switched off as well.
        Assert.False(first.objectives[0].objectList[0].active);
        Assert.True(second.gameObject.active);
        Assert.True(Shows("Label Lesson two"));
        Assert.True(Shows("Label Reverse into the bay."));
        Assert.True(second.objectives[0].isActive);
        Assert.False(second.objectives[1].isActive);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnUnknownMissionFallsBackToTheFirstAndAnEmptyBodyShowsNoMessage()
    {
        // Mission 7 has no entry, so the first mission runs. Its header is set but its body is
        // left empty, and then neither the message nor its Continue button may appear.
        GlobalVariables.SetCurrentMission(7);
        MissionController first = null, second = null;
        Host.Build(() =>
        {
            Hud(); Truck(); MinimapAndAds();
            first = Mission(1, 1);
            first.startMessageHeader = "Lesson one";
            second = Mission(2, 1);
            Add<LevelController>(Make("Level")).missionObjects = new[] { first.gameObject, second.gameObject };
        });

        Host.Step();

        Assert.True(first.gameObject.active);
        Assert.False(second.gameObject.active);
        Assert.True(first.objectives[0].isActive);
        Assert.False(Shows("Continue"));
        Assert.False(Shows("Lesson one"));
    }
}
