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

    /// <summary>The main camera with the HUD, its art and sounds.</summary>
    protected static InGameGUI Hud()
    {
        GameObject camera = Make("Camera_Player");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return Add<InGameGUI>(camera);
    }

    /// <summary>The player's truck: body, four wheels, a trigger collider, Vehicle and PlayerControls.</summary>
    protected static GameObject Truck(float x = 0, float z = 0)
    {
        GameObject truck = Make("Truck", null, x, 0, z);
        truck.tag = "Player";
        Add<Rigidbody>(truck).mass = 1000;
        Add<Collider>(truck).size = new Vector3(2, 2, 6);
        Add<Collider>(Make("TriggerCollider", truck));
        Vehicle vehicle = Add<Vehicle>(truck);
        vehicle.frontWheels = new[] { Wheel(truck, -1, 2), Wheel(truck, 1, 2) };
        vehicle.rearWheels = new[] { Wheel(truck, -1, -2), Wheel(truck, 1, -2) };
        Add<PlayerControls>(truck);
        return truck;
    }

    protected static WheelCollider Wheel(GameObject vehicle, float x, float z)
    {
        return Add<WheelCollider>(Make("Wheel", vehicle, vehicle.transform.position.x + x, 0, vehicle.transform.position.z + z));
    }

    /// <summary>A trigger area as levels place them, reacting to every layer.</summary>
    protected static TriggerArea Area(string name, float x = 0, float z = 0)
    {
        GameObject g = Make(name, null, x, 0, z);
        Add<Renderer>(g);
        Add<Collider>(g).size = new Vector3(10, 10, 10);
        TriggerArea area = Add<TriggerArea>(g);
        area.layerMask = -1;
        return area;
    }

    /// <summary>The physics engine's message for a vehicle's trigger collider entering or leaving an area.</summary>
    protected static void Enter(Component area, GameObject vehicle, string message = "OnTriggerEnter")
    {
        area.gameObject.SendMessage(message, vehicle.transform.Find("TriggerCollider").GetComponent<Collider>());
    }

    protected static bool Shows(string text)
    {
        return Host.GuiLines.Any(line => line.Contains(text));
    }
}
