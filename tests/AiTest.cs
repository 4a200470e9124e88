/*
 * Runs the traffic and pedestrian AI through the host. Each test builds a scene inside Host.Build,
 * then advances it with Host.Step or Host.Run and checks the AI components' state. Point makes
 * waypoints and AiTruck makes AI-driven trucks; Make, Add, Truck, Hud and Area are inherited
 * helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AiTest : GameTest
{
    /// <summary>
    /// Places the waypoint at (x, 0, z) with a Renderer. Only the pedestrian test overrides the
    /// VehicleWaypoint tag, passing CivilianWaypoint.
    /// </summary>
    static Waypoint Point(string name, float x, float z, float speed, string tag = "VehicleWaypoint")
    {
        GameObject g = Make(name, null, x, 0, z);
        g.tag = tag;
        Add<Renderer>(g);
        Waypoint waypoint = Add<Waypoint>(g);
        waypoint.speed = speed;
        return waypoint;
    }

    static GameObject AiTruck(float x, float z)
    {
        GameObject ai = Truck(x, z, false);
        VehicleAI driver = Add<VehicleAI>(ai);
        // The front and rear ray points sit 3.5 units ahead of and behind the truck along z.
        driver.frontRaycastPoint = Make("Front", ai, x, 0, z + 3.5f);
        driver.rearRaycastPoint = Make("Rear", ai, x, 0, z - 3.5f);
        return ai;
    }

    [Fact]
    public void FollowsWaypointsStopsWhenBlockedAndLeavesAtThePathsEnd()
    {
        VehicleManager manager = null; GameObject ai = null; Waypoint first = null, last = null; TrafficLight light = null;
        Host.Build(() =>
        {
            manager = Add<VehicleManager>(Make("Vehicle manager"));
            ai = AiTruck(0, 0);
            first = Point("First", 10, 30, 50);
            last = Point("Last", 0, 60, 30);
            first.nextWaypoints = new[] { last.gameObject };
            light = Add<TrafficLight>(Make("Light"));
            light.outOfOrder = true;
        });
        Vehicle vehicle = ai.GetComponent<Vehicle>();
        VehicleAI driver = ai.GetComponent<VehicleAI>();
        // The asserts after one step expect the driver to have picked First and the manager to
        // list the truck. Steering is checked only after a second step.
        Host.Step();
        Assert.Equal(first.gameObject, driver.waypoint);
        Assert.Equal(1, manager.vehicles.length);
        Host.Step();
        // The expected steer is the sideways part of the unit direction from the origin to First
        // at (10, 0, 30): 10 / 31.62 ≈ 0.316.
        Assert.Equal(10 / Mathf.Abs(new Vector3(10, 0, 30).magnitude), vehicle.steer, 3);
        Assert.Equal(1, vehicle.throttle);

        // (9, 0, 28) is about 2.24 from First, so the driver is expected to move on to Last and
        // pick up Last's speed of 30, give or take 3.
        ai.transform.position = new Vector3(9, 0, 28);
        Host.Step();
        Assert.Equal(last.gameObject, driver.waypoint);
        Assert.InRange(driver.waypointSpeed, 27, 33);

        // 45 / 3.6 = 12.5 m/s, which is 45 km/h and above Last's 30. The truck should therefore
        // brake with zero throttle.
        ai.rigidbody.velocity = new Vector3(0, 0, 45 / 3.6f);
        Host.Run(2);
        Assert.True(vehicle.braking);
        Assert.Equal(0, vehicle.throttle);

        ai.rigidbody.velocity = Vector3.zero;
        // Once the light is no longer out of order, status 0 should block the path and status 2
        // should clear it.
        light.status = 0;
        light.outOfOrder = false;
        driver.checkTrafficLight = light.gameObject;
        Host.Run(20);
        Assert.True(driver.pathBlocked);
        light.status = 2;
        Host.Run(20);
        Assert.False(driver.pathBlocked);
        Assert.Equal(1, vehicle.throttle);

        // The wall box spans x 4 to 14 and z 32 to 33, across the truck's way toward Last.
        GameObject wall = Make("Wall", null, 9, 0, 32.5f);
        Add<Collider>(wall).size = new Vector3(10, 4, 1);
        Host.Run(20);
        Assert.True(driver.pathBlocked);
        Assert.True(vehicle.braking);
        Object.Destroy(wall);

        // z 58 is 2 units short of Last, which has no next waypoint. The truck is expected to be
        // destroyed and dropped from the manager's list.
        ai.transform.position = new Vector3(0, 0, 58);
        Host.Run(2);
        Assert.False(ai);
        Assert.Equal(0, manager.vehicles.length);
    }

    [Fact]
    public void TheManagerSpawnsUnseenBetween80And200AndDespawnsFarOnes()
    {
        VehicleManager manager = null;
        GameObject[] points = null;
        Host.Build(() =>
        {
            Hud().transform.position = new Vector3(0, 2, 0);
            Truck();
            manager = Add<VehicleManager>(Make("Vehicle manager"));
            manager.prefabs = new[] { Host.MakePrefab(AiTruck(0, 0)) };
            manager.maxVehicleCount = 5;
            manager.maxSimultaneousSpawn = 2;
            // With the camera at (0, 2, 0), only the point behind the wall and the one behind the
            // camera should get trucks. The point 50 away is too near, the one in sight is
            // visible, and the one with aiCount 1 is occupied.
            points = new[] { ("Behind a wall", 0f, 150f), ("Behind the camera", 0f, -120f), ("Too near", 0f, 50f), ("In sight", 30f, 150f), ("Occupied", 0f, -150f) }
                .Select(p => { TriggerArea a = Area(p.Item1, null, p.Item2, p.Item3); a.tag = "VehicleSpawnPoint"; a.GetComponent<Collider>().size = new Vector3(4, 4, 4); return a.gameObject; }).ToArray();
            Add<Collider>(Make("Wall", null, 0, 0, 100)).size = new Vector3(10, 10, 1);
            points[4].GetComponent<TriggerArea>().aiCount = 1;
        });

        Host.Step();

        Assert.Equal(2, manager.vehicles.length);
        GameObject[] spawned = manager.vehicles.Cast<GameObject>().ToArray();
        Assert.Equal(new[] { -120f, 150f }, spawned.Select(v => v.transform.position.z).OrderBy(z => z));
        Assert.All(spawned, v => Assert.Equal(-1.75f, v.transform.position.y, 3));
        Assert.All(spawned, v => Assert.Equal(0, v.transform.position.x, 3));

        // z 500 is far beyond the 200 limit, so this truck should be despawned and removed from
        // the list while the other survives.
        spawned[0].transform.position = new Vector3(0, 0, 500);
        Host.Run(251);
        Assert.False(spawned[0]);
        Assert.DoesNotContain(spawned[0], manager.vehicles.Cast<GameObject>());
        Assert.True(spawned[1]);
    }

    [Fact]
    public void PedestriansWalkTheWaypointsBothWaysAndAreSpawnedLikeTraffic()
    {
        PedestrianAI walker = null; Waypoint a = null, b = null; PedestrianManager manager = null;
        Host.Build(() =>
        {
            Hud().transform.position = new Vector3(0, 2, 0);
            Truck();
            // A at z 3 and B at (1, 0, 6) are linked both ways. The walker goes A to B, then back.
            a = Point("A", 0, 3, 0, "CivilianWaypoint");
            b = Point("B", 1, 6, 0, "CivilianWaypoint");
            a.range = b.range = 0.3f;
            a.nextWaypoints = new[] { b.gameObject };
            b.prevWaypoints = new[] { a.gameObject };
            GameObject person = Make("Pedestrian", null, 0, 0, 0);
            person.tag = "Pedestrian";
            Add<CharacterController>(person);
            Add<Animation>(person);
            walker = Add<PedestrianAI>(person);
            walker.waypoint = a.gameObject;
            manager = Add<PedestrianManager>(Make("Pedestrian manager"));
            manager.prefabs = new[] { Host.MakePrefab(Make("Pedestrian prefab")) };
            manager.maxPedestrianCount = 3;
            manager.maxSimultaneousSpawn = 1;
            GameObject spawn = Make("Spawn point", null, 90, 0, 20);
            spawn.tag = "CivilianWaypoint";
            Add<Collider>(spawn);
        });
        Host.Run(30);
        Assert.Equal("Take 001", walker.animation.playing);
        Assert.Equal(WrapMode.Loop, walker.animation["Take 001"].wrapMode);
        Assert.Equal(2, manager.pedestrians.length);
        Assert.Equal(new Vector3(90, 0.25f, 20), manager.pedestrians.Cast<GameObject>().Last().transform.position);

        Host.Run(150);
        Assert.Equal(b.gameObject, walker.waypoint);
        Host.Run(200);
        Assert.Equal(a.gameObject, walker.waypoint);
        Assert.InRange(walker.transform.position.z, 3.5f, 6);
        // On the way back from B to A the walker should face down z.
        Assert.True(walker.transform.forward.z < -0.9f);

        // Moving the walker 300 away should get it despawned, with nothing logged as an error.
        walker.transform.position = new Vector3(0, 0, 300);
        Host.Run(500);
        Assert.False(walker);
        Assert.Empty(Host.Errors);
    }
}
