/*
 * Tests InGameGUI and the level flow on a level 2 that Level registers and loads. The builder
 * counts its loads and rebuilds the HUD, truck, minimap and a mission for the current mission id,
 * with one objective holding one checkpoint. hud, truck and mission are reassigned on every load,
 * so after a restart they point to the new objects. CompleteLevel drives the truck into that
 * single checkpoint. The tests cover touch controls, pausing, error messages, failing and
 * retrying, completion, and the game-complete screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTest : GameTest
{
    InGameGUI hud;
    GameObject truck;
    MissionController mission;
    int levelTwoLoads;

    // Level 2 as a driving level: the HUD, the truck, the minimap, and the current mission with one
    // objective of one checkpoint.
    void Level(System.Action<MissionController> setUp = null)
    {
        Host.RegisterLevel(2, () =>
        {
            // The load count lets the tests check restarts and retries.
            levelTwoLoads++;
            hud = Hud(); truck = Truck(); MinimapAndAds();
            mission = Mission(GlobalVariables.GetCurrentMission(), 1);
            if (setUp != null) setUp(mission);
        });
        Application.LoadLevel(2);
        Host.Run(2);
    }

    void CompleteLevel()
    {
        Enter(mission.objectives[0].objectList[0].GetComponent<TriggerArea>(), truck);
        Host.Run(4);
    }

    [Fact]
    public void TouchesOnTheArrowsRampThrottleAndSteer()
    {
        // A time limit of 125.5 is shown as 02:05, that is 2 minutes 5 seconds.
        Level(m => { m.objectives[0].hasTimeLimit = true; m.objectives[0].timeLimit = 125.5f; });
        Assert.True(Shows("Label 02:05"));
        PlayerControls controls = truck.GetComponent<PlayerControls>();
        Vehicle vehicle = truck.GetComponent<Vehicle>();

        Touch(690, 340);
        Host.Run(5);
        // The throttle ramps up by about 0.1 in five frames and reaches 1, while the vehicle's own
        // throttle is expected between 0.5 and 1.
        Assert.InRange(controls.throttle, 0.09f, 0.11f);
        Host.Run(60);
        Assert.Equal(1, controls.throttle);
        Assert.InRange(vehicle.throttle, 0.5f, 1);

        Touch(690, 440);
        Host.Run(80);
        // The lower arrow takes the throttle down to -0.55 and holds it there.
        Assert.Equal(-0.55f, controls.throttle);

        // With two fingers, steering jumps to -0.75 while the throttle climbs from -0.55 to about
        // -0.45, the same 0.1 per five frames as before.
        Touch(10, 420, 690, 340);
        Host.Run(5);
        Assert.Equal(-0.75f, controls.steer);
        Assert.InRange(controls.throttle, -0.46f, -0.44f);
        Assert.Equal(-0.75f, vehicle.steer);

        // Steering toward the other side passes -0.35 after two frames and settles at 0.75, and
        // the throttle drops straight to 0 with no throttle touch.
        Touch(150, 420);
        Host.Run(2);
        Assert.InRange(controls.steer, -0.36f, -0.34f);
        Assert.Equal(0, controls.throttle);
        Host.Run(10);
        Assert.Equal(0.75f, controls.steer);

        Touch();
        Host.Run(2);
        Assert.Equal(0, controls.steer);
        Assert.Equal(0, vehicle.steer);
    }

    [Fact]
    public void ThePauseMenuStopsTimeAndLeadsBackRestartOrToTheMenu()
    {
        Level(m => { m.startMessageHeader = "First lesson"; m.startMessageBody = "Follow the road."; });
        // The start message pauses the game until Continue is pressed.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shows("Label Follow the road."));

        Host.Click("Continue");
        Host.Run(2);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shows("Texture newObjectiveTexture"));
        Host.Run(270);
        Assert.False(Shows("Texture newObjectiveTexture"));

        Host.Click("MENU");
        Host.Run(2);
        // While paused, fixedTime does not advance.
        float now = Time.fixedTime;
        Host.Run(5);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(now, Time.fixedTime);
        Assert.True(Shows("Button RESTART LEVEL"));

        Host.Click("BACK TO GAME");
        Host.Run(2);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shows("Button RESTART LEVEL"));

        Host.Click("MENU");
        Host.Step();
        // Restarting reloads level 2, which raises the load count to 2.
        Host.Click("RESTART LEVEL");
        Host.Step();
        Assert.Equal(2, levelTwoLoads);

        Host.Step();
        Host.Click("Continue");
        Host.Step();
        Host.Click("MENU");
        Host.Step();
        Host.Click("MAIN MENU");
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void EachErrorShowsItsMessage()
    {
        var messages = new[] {
            "You've failed the lesson!", "You've caused an accident!", "You drove off the road!", "You've lost your cargo!",
            "You broke the Highway Code!", "You've hit a cone!", "You've failed the lesson!", "You've failed the lesson!",
            "You've ran out of time!", "You've failed the lesson!" };
        for (int type = 0; type < messages.Length; type++)
        {
            Host.Reset();
            Host.Build(() => { hud = Hud(); Truck(); });
            Host.Step();
            // Types 0 to 8 are sent as they are, and the last round sends 99, an unknown type,
            // which is expected to show the generic failed message.
            hud.ErrorMessage(type == 9 ? 99 : type);
            Host.Step();
            Assert.True(Shows("Label " + messages[type]), "error type " + type);
        }
    }

    [Fact]
    public void TheFailureScreenPausesSavesTheFailureAndRetries()
    {
        GlobalVariables.SetCurrentMission(4);
        Level(m => m.objectives[0].objectList[0].AddComponent<ForbiddenArea>());
        hud.errorMessageBuoy = "";
        hud.ErrorMessage(GlobalVariables.ERROR_MESSAGE_BUOY);
        Host.Run(2);
        // There is no failure screen yet: no retry button is shown and time keeps running.
        Assert.False(Shows("Button Retry Level"));
        Assert.Equal(1, Time.timeScale);

        Enter(mission.objectives[0].objectList[0].GetComponent<ForbiddenArea>(), truck);
        // After entering forbidden ground and then a crash error, the off-road label is the one
        // shown.
        hud.ErrorMessage(GlobalVariables.ERROR_MESSAGE_CRASH);
        Host.Run(2);
        Assert.True(Shows("Label You drove off the road!"));
        Assert.Equal(0, Time.timeScale);
        // The failure is also saved, and Mission4 holds -1, the value boot reads back as failed.
        Assert.Equal(GlobalVariables.LEVEL_STATUS_FAILED, GlobalVariables.GetMissionStatus(4));
        Assert.Equal(-1, PlayerPrefs.GetInt("Mission4", 0));

        Host.Click("Retry Level");
        Host.Step();
        Assert.Equal(2, levelTwoLoads);
        Host.Run(2);
        Assert.Equal(1, Time.timeScale);

        hud.ErrorMessage(GlobalVariables.ERROR_MESSAGE_OFFENCE);
        Host.Step();
        // After an offence error, Space also retries the level.
        Host.KeyDown(KeyCode.Space);
        Host.Step();
        Assert.Equal(3, levelTwoLoads);
    }

    [Fact]
    public void LevelCompletedLeadsToTheNextObjectiveOrTheMenu()
    {
        // An empty level 3 is registered so the next-objective load has something to load.
        Host.RegisterLevel(3, () => { });
        GlobalVariables.SetCurrentMission(7);
        Level();
        CompleteLevel();
        Assert.True(Shows("Button Next objective"));
        Assert.Equal(0, Time.timeScale);
        Host.Click("Next objective");
        Host.Step();
        // From mission 7, Next objective makes the current mission 14 and loads level 3.
        Assert.Equal(14, GlobalVariables.GetCurrentMission());
        Assert.Equal(3, Application.loadedLevel);

        GlobalVariables.SetCurrentMission(2);
        Level();
        CompleteLevel();
        Host.Click("Main menu");
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void AllObjectivesDoneContinuesToTheGameCompletedScreen()
    {
        // With missions 1 to 7 done, mission 8 offers no Next objective and leads to the completed
        // screen, which clears mission 1's completed status.
        for (int i = 1; i <= 7; i++) GlobalVariables.MissionCompleted(i);
        GlobalVariables.SetCurrentMission(8);
        Level();
        CompleteLevel();
        Assert.False(Shows("Button Next objective"));

        Host.Click("Continue");
        Host.Step();
        Assert.True(Shows("Button Back to Main Menu"));
        Assert.False(GlobalVariables.IsMissionCompleted(1));

        Host.Click("Back to Main Menu");
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void TheGameCompleteScreenCoversTheHud()
    {
        GameComplete complete = null;
        Level(m =>
        {
            m.objectives[0].FinalMission = true;
            complete = Add<GameComplete>(Make("Finish"));
            complete.minimapObject = GameObject.Find("Camera_Minimap");
            complete.Camera_Player = GameObject.Find("Camera_Player");
        });
        // GameComplete ignores the truck's TriggerCollider child and reacts to its body collider.
        complete.gameObject.SendMessage("OnTriggerEnter", truck.transform.Find("TriggerCollider").GetComponent<Collider>());
        Host.Step();
        Assert.False(GameComplete.completedTheGame);

        complete.gameObject.SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
        Host.Step();
        Assert.True(GameComplete.completedTheGame);
        Assert.True(Shows("Texture gameComplete"));
        // The completed screen disables the HUD and hides the minimap.
        Assert.False(hud.enabled);
        Assert.False(complete.minimapObject.active);

        Host.Click("Main menu");
        Host.Step();
        // Going to the main menu clears completedTheGame.
        Assert.False(GameComplete.completedTheGame);
        Assert.Equal(1, Application.loadedLevel);

        // Completing a FinalMission objective sets completedTheGame as well.
        Level(m => m.objectives[0].FinalMission = true);
        CompleteLevel();
        Assert.True(GameComplete.completedTheGame);
    }
}
