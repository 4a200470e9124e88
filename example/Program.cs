// Does the engine's part for the game's scripts, and no more: a scene builder per level (scenes are
// not written, so each is built in code with blank placeholder art), then level 0 is loaded and one
// lesson is played as a player would, printing each new screen and the saved results at the end.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component
    {
        T c = g.AddComponent<T>();
        Host.Placeholders(c);
        return c;
    }

    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return camera;
    }

    static WheelCollider Wheel(GameObject truck, float x, float z)
    {
        return Add<WheelCollider>(Make("Wheel", truck, x, z));
    }

    static GameObject Checkpoint(string name, GameObject parent, float z)
    {
        GameObject g = Make(name, parent, 0, z);
        Add<Renderer>(g);
        Add<Collider>(g).size = new Vector3(10, 10, 10);
        Add<TriggerArea>(g).layerMask = -1;
        Add<Renderer>(Make("Marker", g)).enabled = false;
        Add<Checkpoint>(g);
        return g;
    }

    // Levels 2 to 6: the HUD, the player's truck, the minimap, the ad plugin, the game-complete
    // screen, and the current mission with a start message and one objective of two checkpoints
    // (the game's last when the mission is 14, the menu's "Objective 8").
    static void DrivingLevel()
    {
        GameObject camera = MainCamera();
        Add<InGameGUI>(camera);
        GameObject truck = Make("Truck");
        truck.tag = "Player";
        Add<Rigidbody>(truck).mass = 1000;
        Add<Collider>(Make("TriggerCollider", truck));
        Vehicle vehicle = Add<Vehicle>(truck);
        vehicle.frontWheels = new[] { Wheel(truck, -1, 2), Wheel(truck, 1, 2) };
        vehicle.rearWheels = new[] { Wheel(truck, -1, -2), Wheel(truck, 1, -2) };
        Add<PlayerControls>(truck);
        GameObject minimap = Make("Camera_Minimap");
        Add<Minimap>(minimap).icons = new[] { "Icon green", "Icon red", "Icon flag" }.Select(icon => Host.MakePrefab(Make(icon))).ToArray();
        Add<AdMobUIManager>(Make("AdvertPlugin"));
        GameComplete gameComplete = Add<GameComplete>(Make("GameComplete"));
        gameComplete.minimapObject = minimap;
        gameComplete.Camera_Player = camera;

        GameObject missionObject = Make("Mission");
        MissionController mission = Add<MissionController>(missionObject);
        mission.missionID = GlobalVariables.GetCurrentMission();
        mission.startMessageHeader = "Lesson " + mission.missionID;
        mission.startMessageBody = "Drive through both checkpoints.";
        Objective objective = Add<Objective>(Make("Objective", missionObject));
        objective.objectiveText = "Reach the checkpoints";
        objective.FinalMission = mission.missionID == 14;
        objective.objectList = new[] { Checkpoint("Checkpoint 1", objective.gameObject, 50), Checkpoint("Checkpoint 2", objective.gameObject, 100) };
        mission.objectives = new[] { objective };
        Add<LevelController>(Make("Level")).missionObjects = new[] { missionObject };
    }

    static string[] shown = new string[0];

    // One frame; the screen is printed when it changed (the fade's alpha aside).
    static void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            int level = Application.loadedLevel;
            Host.Step();
            string[] screen = Host.GuiLines.Select(line => line.Split(" a=")[0]).ToArray();
            if (screen.SequenceEqual(shown)) continue;
            shown = screen;
            Console.WriteLine("--- screen (level " + level + ") ---");
            foreach (string line in screen) Console.WriteLine("  " + line);
        }
    }

    static void Click(string text)
    {
        Console.WriteLine("> click \"" + text + "\"");
        Host.Click(text);
        Frame(3);
    }

    static int Main()
    {
        Host.RegisterLevel(0, () => Make("Boot").AddComponent<GlobalVariables>());
        Host.RegisterLevel(1, () => Add<Main_Menu>(MainCamera()));
        for (int level = 2; level <= 6; level++) Host.RegisterLevel(level, DrivingLevel);

        Application.LoadLevel(0);
        Frame(10);
        Click("Play game");
        int objective = Enumerable.Range(1, 8).FirstOrDefault(i => !GlobalVariables.IsMissionCompleted(i));
        Click("Objective " + Math.Max(objective, 1));
        Click("Continue");

        Console.WriteLine("> hold the up arrow");
        Input.touches = new[] { new Touch { position = new Vector2(0.86f * Screen.width, 0.44f * Screen.height) } };
        Frame(25);
        GameObject truck = GameObject.FindWithTag("Player");
        Console.WriteLine("  throttle " + truck.GetComponent<PlayerControls>().throttle.ToString("0.00"));
        Input.touches = new Touch[0];

        foreach (string name in new[] { "Checkpoint 1", "Checkpoint 2" })
        {
            Console.WriteLine("> drive into " + name);
            GameObject checkpoint = GameObject.Find(name);
            truck.transform.position = checkpoint.transform.position;
            checkpoint.SendMessage("OnTriggerEnter", truck.transform.Find("TriggerCollider").GetComponent<Collider>());
            Frame(4);
        }
        int mission = GlobalVariables.GetCurrentMission();
        // The level-completed screen with the mission saved, or the game-complete screen.
        bool completed = Host.GuiLines.Contains("Button Main menu") && PlayerPrefs.GetInt("Mission" + mission, 0) == 1 || GameComplete.completedTheGame;
        Click("Main menu");

        Console.WriteLine("Saved results (" + Host.PlayerPrefsPath + "):");
        for (int i = 1; i <= 8; i++) Console.WriteLine("  Mission" + i + " = " + PlayerPrefs.GetInt("Mission" + i, 0));
        foreach (string error in Host.Errors) Console.WriteLine("error: " + error);
        return completed ? 0 : 1;
    }
}
