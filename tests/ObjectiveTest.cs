/*
 * Enter sends trigger messages for the truck to each checkpoint's TriggerArea, and these tests use
 * it to walk a mission through its objectives. At each stage they check checkpoint icons and
 * markers, HUD textures, the checkpoint sound, saved progress and how many adverts have been
 * shown. Separate tests cover a time limit, a scene without a minimap and an objective that has no
 * checkpoints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectiveTest : GameTest
{
    [Fact]
    public void CheckpointsInOrderThenTheNextObjectiveThenTheLevelIsCompleted()
    {
        GlobalVariables.SetCurrentMission(3);
        InGameGUI hud = null; GameObject truck = null; MissionController mission = null;
        // The current mission is set to 3 before building so that mission 3 is the one that runs.
        // Its first objective has three checkpoints and its second has one.
        Host.Build(() => { hud = Hud(); truck = Truck(); MinimapAndAds(); mission = Mission(3, 3, 1); });
        GameObject[] checkpoints = mission.objectives[0].objectList;
        Host.Step();

        // Only the checkpoint due next shows the green icon and a visible marker, and entering it
        // moves both to the following checkpoint.
        Assert.True(HasIcon(checkpoints[0], "green"));
        Assert.True(checkpoints[0].transform.Find("Marker").renderer.enabled);

        Enter(checkpoints[0].GetComponent<TriggerArea>(), truck);
        Host.Run(3);

        Assert.False(HasIcon(checkpoints[0], "green"));
        Assert.False(checkpoints[0].transform.Find("Marker").renderer.enabled);
        Assert.True(HasIcon(checkpoints[1], "green"));
        Assert.True(checkpoints[1].transform.Find("Marker").renderer.enabled);
        Assert.True(Shows("Texture checkpointReachedTexture"));
        Assert.True(Private<AudioSource>(hud, "checkpointAS").isPlaying);

        Enter(checkpoints[1].GetComponent<TriggerArea>(), truck);
        Host.Run(3);
        // The last checkpoint of an objective shows a flag icon instead of the green one.
        Assert.True(HasIcon(checkpoints[2], "flag"));

        Enter(checkpoints[2].GetComponent<TriggerArea>(), truck);
        Host.Run(3);
        Assert.False(HasIcon(checkpoints[2], "flag"));
        // Finishing objective 0 activates objective 1, sets activeObjectiveID to 1, shows the
        // objective-complete texture and counts one advert.
        Assert.True(mission.objectives[0].isCompleted);
        Assert.True(mission.objectives[1].isActive);
        Assert.Equal(1, mission.activeObjectiveID);
        Assert.True(Shows("Texture objCompleteTexture"));
        Assert.Equal(1, GameObject.Find("AdvertPlugin").GetComponent<AdMobUIManager>().adsShown);

        GameObject last = mission.objectives[1].objectList[0];
        Assert.True(HasIcon(last, "flag"));
        Enter(last.GetComponent<TriggerArea>(), truck);
        Host.Run(3);

        Assert.True(mission.levelCompleted);
        Assert.True(Shows("Texture missionCompleteTexture"));
        Assert.True(Shows("Button Main menu"));
        // Completing the level stores 1 under the PlayerPrefs key "Mission3", marks mission 3
        // completed and shows a second advert.
        Assert.Equal(1, PlayerPrefs.GetInt("Mission3", 0));
        Assert.True(GlobalVariables.IsMissionCompleted(3));
        Assert.Equal(2, GameObject.Find("AdvertPlugin").GetComponent<AdMobUIManager>().adsShown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATimeLimitRunningOutFailsTheLesson()
    {
        MissionController mission = null;
        Host.Build(() =>
        {
            Hud(); Truck(); MinimapAndAds();
            mission = Mission(1, 1);
            // With a one-second limit, the failure label is not shown after the first 40 frames
            // but is shown after 20 more, so the limit runs out between these two runs.
            mission.objectives[0].hasTimeLimit = true;
            mission.objectives[0].timeLimit = 1;
        });

        Host.Run(40);
        Assert.False(Shows("ran out of time"));

        Host.Run(20);
        Assert.True(Shows("Label You've ran out of time!"));
    }

    [Fact]
    public void WithoutAMinimapTheLastCheckpointStillCompletesTheLevel()
    {
        GameObject truck = null; MissionController mission = null;
        // Only the advert object is created, with no minimap, so the last checkpoint has to
        // complete the level without one.
        Host.Build(() => { Hud(); truck = Truck(); Add<AdMobUIManager>(Make("AdvertPlugin")); mission = Mission(1, 1); });
        Host.Step();

        Enter(mission.objectives[0].objectList[0].GetComponent<TriggerArea>(), truck);
        Host.Run(3);

        Assert.True(mission.levelCompleted);
    }

    [Fact]
    public void AnObjectiveWithoutCheckpointsStaysInactive()
    {
        MissionController mission = null;
        // Mission(1, 0) gives the only objective no checkpoints, so that objective must stay
        // inactive and the level must not count as complete.
        Host.Build(() => { Hud(); Truck(); MinimapAndAds(); mission = Mission(1, 0); });

        Host.Run(3);

        Assert.False(mission.objectives[0].isActive);
        Assert.False(mission.levelCompleted);
    }
}
