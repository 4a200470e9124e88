using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene and the game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, new game statics and an empty saved-results file, and
/// builds what it needs in code with the real components, as a level's scene would hold them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.PlayerPrefsPath = Path.GetTempFileName();
        typeof(GlobalVariables).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GlobalVariables.missionStatus = new int[9];
        GlobalVariables.currentMissionID = 0;
        GlobalVariables.gamePaused = false;
        GlobalVariables.guiActive = false;
        Main_Menu.doubleLoad = 0;
        GameComplete.completedTheGame = false;
    }

    public void Dispose()
    {
        File.Delete(Host.PlayerPrefsPath);
    }

    protected static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    protected static T Add<T>(GameObject g) where T : Component
    {
        T c = g.AddComponent<T>();
        Host.Placeholders(c);
        return c;
    }

    /// <summary>Loads level 1, the main menu, and lets it do its own two reloads.</summary>
    protected static Main_Menu MainMenu()
    {
        Host.RegisterLevel(1, () =>
        {
            GameObject camera = Make("Main Camera");
            camera.tag = "MainCamera";
            Add<Camera>(camera);
            Add<Main_Menu>(camera);
        });
        Application.LoadLevel(1);
        Host.Run(4);
        return GameObject.Find("Main Camera").GetComponent<Main_Menu>();
    }

    /// <summary>The main camera with the HUD, its art and sounds.</summary>
    protected static InGameGUI Hud()
    {
        GameObject camera = Make("Camera_Player");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return Add<InGameGUI>(camera);
    }

    /// <summary>The player's truck: body, four wheels, a trigger collider, Vehicle and PlayerControls.</summary>
    protected static GameObject Truck(float x = 0, float z = 0, bool player = true)
    {
        GameObject truck = Make("Truck", null, x, 0, z);
        truck.tag = player ? "Player" : "AI";
        Add<Rigidbody>(truck).mass = 1000;
        Add<Collider>(truck).size = new Vector3(2, 2, 6);
        Add<Collider>(Make("TriggerCollider", truck));
        Vehicle vehicle = Add<Vehicle>(truck);
        vehicle.frontWheels = new[] { Wheel(truck, -1, 2), Wheel(truck, 1, 2) };
        vehicle.rearWheels = new[] { Wheel(truck, -1, -2), Wheel(truck, 1, -2) };
        if (player) Add<PlayerControls>(truck);
        return truck;
    }

    /// <summary>Gives the truck a Carriage with its anchor behind the cab, and makes a trailer for it.</summary>
    protected static GameObject Trailer(GameObject truck, float z = -4)
    {
        Carriage carriage = Add<Carriage>(truck);
        carriage.anchor = Make("Anchor", truck, 0, 0, -3).transform;
        GameObject trailer = Make("Trailer", null, 0, 0, z);
        trailer.tag = "Carriage";
        Add<Rigidbody>(trailer).isKinematic = true;
        Add<Collider>(Make("TriggerCollider", trailer));
        Add<Trailer>(trailer).anchor = Make("Anchor", trailer, 0, 0, z).transform;
        return trailer;
    }

    protected static WheelCollider Wheel(GameObject vehicle, float x, float z)
    {
        return Add<WheelCollider>(Make("Wheel", vehicle, vehicle.transform.position.x + x, 0, vehicle.transform.position.z + z));
    }

    /// <summary>A trigger area as levels place them, reacting to every layer.</summary>
    protected static TriggerArea Area(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        GameObject g = Make(name, parent, x, 0, z);
        Add<Renderer>(g);
        Add<Collider>(g).size = new Vector3(10, 10, 10);
        TriggerArea area = Add<TriggerArea>(g);
        area.layerMask = -1;
        return area;
    }

    /// <summary>The minimap camera with its icon prefabs (green, red, flag), and the ad plugin.</summary>
    protected static Minimap MinimapAndAds()
    {
        Add<AdMobUIManager>(Make("AdvertPlugin"));
        Minimap minimap = Add<Minimap>(Make("Camera_Minimap"));
        minimap.icons = new[] { "green", "red", "flag" }.Select(icon => Host.MakePrefab(Make("Icon " + icon))).ToArray();
        return minimap;
    }

    /// <summary>A mission object with its objectives, each a child holding its checkpoints.</summary>
    protected static MissionController Mission(int id, params int[] checkpointsPerObjective)
    {
        GameObject mission = Make("Mission " + id);
        MissionController controller = Add<MissionController>(mission);
        controller.missionID = id;
        controller.objectives = checkpointsPerObjective.Select((count, o) =>
        {
            Objective objective = Add<Objective>(Make("Objective " + o, mission));
            objective.objectiveText = "Objective text " + o;
            objective.objectList = Enumerable.Range(0, count).Select(c => Checkpoint("Checkpoint " + o + "." + c, objective.gameObject).gameObject).ToArray();
            return objective;
        }).ToArray();
        return controller;
    }

    protected static Checkpoint Checkpoint(string name, GameObject parent = null)
    {
        TriggerArea area = Area(name, parent, 0, 50);
        Add<Renderer>(Make("Marker", area.gameObject)).enabled = false;
        return Add<Checkpoint>(area.gameObject);
    }

    protected static bool HasIcon(GameObject target, string icon)
    {
        return target.transform.Find("Icon " + icon + "(Clone)") != null;
    }

    /// <summary>The physics engine's message for a vehicle's trigger collider entering or leaving an area.</summary>
    protected static void Enter(Component area, GameObject vehicle, string message = "OnTriggerEnter")
    {
        area.gameObject.SendMessage(message, vehicle.transform.Find("TriggerCollider").GetComponent<Collider>());
    }

    /// <summary>Fingers on the screen at these GUI points (x, y from the top left).</summary>
    protected static void Touch(params float[] guiXY)
    {
        Input.touches = Enumerable.Range(0, guiXY.Length / 2).Select(i => new Touch { position = new Vector2(guiXY[2 * i], Screen.height - guiXY[2 * i + 1]) }).ToArray();
    }

    protected static T Private<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    protected static bool Shows(string text)
    {
        return Host.GuiLines.Any(line => line.Contains(text));
    }
}
