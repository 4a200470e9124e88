/*
 * Tests the chase. ChaseAI moves its own target object along a path of ChaseWaypoint points, and
 * ChaseController picks which car evades. ChaseObjectiveFailed fails the lesson once its objective
 * completes. Path and ChaseCar build the scene pieces, and each test repositions cars between
 * Host.Run calls to push the AI from one state to the next.
 */
using UnityEngine;
using Xunit;

public class ChaseTest : GameTest
{
    // The hooks that a chase car overrides to evade.
    class EvadingCar : ChaseAI
    {
        /// <summary>
        /// evades counts StartEvading calls, and evading is what IsEvading reports, set directly by
        /// the test.
        /// </summary>
        public int evades;
        public bool evading;
        public override bool IsEvading() { return evading; }
        public override void StartEvading() { evades++; }
    }

    static void Path(params float[] zs)
    {
        GameObject next = null;
        // Building back to front lets each point link to the one already made, and the last point
        // gets an empty nextWaypoints.
        for (int i = zs.Length - 1; i >= 0; i--)
        {
            GameObject point = Make("Path " + i, null, 0, 0, zs[i]);
            point.tag = "ChaseWaypoint";
            Add<Renderer>(point);
            Add<Waypoint>(point).nextWaypoints = next == null ? new GameObject[0] : new[] { next };
            next = point;
        }
    }

    static GameObject ChaseCar(float x, float z)
    {
        GameObject car = Truck(x, z, false);
        Add<DistanceFromPath>(car);
        ChaseAI chase = Add<ChaseAI>(car);
        chase.waypoint = Make("Chase target");
        // Make sets world positions, so these points sit 3.5 ahead of and behind the car's
        // starting z.
        chase.frontRaycastPoint = Make("Front", car, x, 0, z + 3.5f);
        chase.rearRaycastPoint = Make("Rear", car, x, 0, z - 3.5f);
        return car;
    }

    [Fact]
    public void ChaseCarsCatchUpRunBesideTheTruckAndFallBack()
    {
        GameObject truck = null, car = null;
        Host.Build(() =>
        {
            Hud(); MinimapAndAds();
            truck = Truck(3, 0);
            Add<DistanceFromPath>(truck);
            Path(0, 100, 200, 300);
            car = ChaseCar(-2, -100);
        });
        ChaseAI chase = car.GetComponent<ChaseAI>();
        // The truck runs at 10 along z with a lateral offset of 3, while the car starts 100 behind
        // it at offset -2.
        truck.rigidbody.velocity = new Vector3(0, 0, 10);
        Host.Run(20);
        Assert.True(HasIcon(car, "red"));
        Assert.Equal(3, truck.GetComponent<DistanceFromPath>().distance, 3);
        Assert.Equal(-2, car.GetComponent<DistanceFromPath>().distance, 3);
        Assert.Equal(truck.GetComponent<DistanceFromPath>().waypoint, GameObject.Find("Path 1"));
        // While the car is far behind, the expected waypointSpeed is 111, and its target sits on
        // the truck's offset, x 3, at z -70.
        Assert.Equal(36 + 75, chase.waypointSpeed, 2);
        Assert.False(chase.truckReached);
        Assert.Equal(0, Vector3.Distance(new Vector3(3, 0, -70), chase.waypoint.transform.position), 3);

        // Placing the car near the truck sets truckReached. The car is on the left at x -2, so
        // evadingDirection is -1, waypointSpeed drops to 56, and the target keeps the car's own
        // offset.
        car.transform.position = new Vector3(-2, 0, -20);
        Host.Run(40);
        Assert.True(chase.truckReached);
        Assert.Equal(-1, chase.evadingDirection);
        Assert.Equal(36 + 20, chase.waypointSpeed, 2);
        Assert.Equal(0, Vector3.Distance(new Vector3(-2, 0, 10), chase.waypoint.transform.position), 3);

        // Dropping back to z -60 clears truckReached and evadingDirection again.
        car.transform.position = new Vector3(-2, 0, -60);
        Host.Run(20);
        Assert.False(chase.truckReached);
        Assert.Equal(0, chase.evadingDirection);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnlyTheNearestCarThatReachedTheTruckEvades()
    {
        ChaseController controller = null; EvadingCar near = null, far = null;
        Host.Build(() =>
        {
            GameObject truck = Truck();
            near = Add<EvadingCar>(Make("Near", null, 0, 0, -10));
            far = Add<EvadingCar>(Make("Far", null, 0, 0, -20));
            controller = Add<ChaseController>(Make("Chase"));
            controller.player = truck;
            // Far is listed first, so the choice of car cannot come from list order.
            controller.vehicles = new[] { far.gameObject, near.gameObject };
        });
        far.truckReached = true;
        Host.Step();
        // The far car alone having reached the truck makes nobody evade, because the nearest car
        // has not reached it.
        Assert.Equal(0, far.evades + near.evades);

        near.truckReached = true;
        Host.Step();
        Assert.Equal(1, near.evades);
        Assert.Equal(0, far.evades);

        // While one car reports that it is evading, the controller holds evadeInProgress and does
        // not call StartEvading again.
        far.evading = true;
        Host.Step();
        Assert.True(controller.evadeInProgress);
        Assert.Equal(1, near.evades);
    }

    [Fact]
    public void TheChaseFailsWhenTheCarStopsOrIsPassed()
    {
        MissionController mission = null; GameObject van = null; TriggerArea ahead = null; GameObject car = null;
        // The build is kept as an action so it can run again after Host.Reset, reassigning the
        // captured locals.
        System.Action build = () => Host.Build(() =>
        {
            Hud(); Truck(); MinimapAndAds();
            Path(0, 100, 200);
            mission = Mission(1, 1, 1);
            van = Truck(0, 10, false);
            Add<DistanceFromPath>(van);
            ahead = Area("Ahead");
            ChaseObjectiveFailed failed = Add<ChaseObjectiveFailed>(mission.gameObject);
            failed.vehicle = van;
            failed.triggerArea = ahead.gameObject;
            car = ChaseCar(5, -50);
        });
        build();
        Host.Run(3);
        // The area ends up at z 30, 20 ahead of the van at z 10.
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 30), ahead.transform.position), 3);
        Assert.False(Shows("You've failed the lesson!"));

        // There is no failure until the objective completes, and with the van standing still the
        // lesson then fails.
        mission.ObjectiveCompleted();
        Host.Run(2);
        Assert.True(Shows("Label You've failed the lesson!"));

        Host.Reset();
        build();
        van.rigidbody.velocity = new Vector3(0, 0, 10);
        Host.Run(3);
        // In the second run the van moves and the chase car enters the area ahead, but failure
        // still waits for ObjectiveCompleted.
        Enter(ahead, car);
        Host.Run(2);
        Assert.False(Shows("You've failed the lesson!"));
        mission.ObjectiveCompleted();
        Host.Run(2);
        Assert.True(Shows("Label You've failed the lesson!"));
    }
}
