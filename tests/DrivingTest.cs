/*
 * Tests Vehicle and related parts. On an AI truck it checks the gear table, rear-wheel torque,
 * steering and brakes, and it checks that a trailer lowers torque. Hit builds Collision values by
 * hand to find the crash threshold and to show that wheel contacts are ignored. It also covers
 * turning over for player and AI trucks, PlayerControls keys, touches and disabled controls, and
 * the Antiroll_Bar force.
 */
using UnityEngine;
using Xunit;

public class DrivingTest : GameTest
{
    static Collision Hit(Collider self, Collider other, float speed)
    {
        // Only relativeVelocity along z and one contact's own and other colliders are filled in.
        return new Collision { relativeVelocity = new Vector3(0, 0, speed), contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } } };
    }

    [Fact]
    public void GearsTorqueBrakesAndSteerFollowTheSpeedAndInputs()
    {
        GameObject ai = null;
        Host.Build(() => ai = Truck(0, 0, false));
        Vehicle vehicle = ai.GetComponent<Vehicle>();
        Host.Step();
        // The test pins eight gears: first at 15, second at 28.125, and top at about 78.8.
        Assert.Equal(8, vehicle.gearSpeeds.Length);
        Assert.Equal(15, vehicle.gearSpeeds[0], 3);
        Assert.Equal(28.125f, vehicle.gearSpeeds[1], 3);
        Assert.Equal(78.8f, vehicle.gearSpeeds[7], 1);

        vehicle.SetThrottle(1);
        // 45 km/h divided by 3.6 gives m/s. At full throttle this should be gear 3, with 125
        // torque on the rear wheels only and a steer ratio of 25.
        ai.rigidbody.velocity = new Vector3(0, 0, 45 / 3.6f);
        Host.Run(30);
        Assert.Equal(3, vehicle.currentGear);
        Assert.All(vehicle.rearWheels, w => Assert.Equal(125, w.motorTorque));
        Assert.All(vehicle.frontWheels, w => Assert.Equal(0, w.motorTorque));
        Assert.Equal(25, vehicle.currentSteerRatio, 3);
        vehicle.SetSteer(1);
        // Steering eases in, so 200 frames let the front wheels reach the 25 degree limit.
        Host.Run(200);
        Assert.Equal(25, vehicle.frontWheels[0].steerAngle, 1);

        // At 100 km/h the motor torque is cut in top gear (index 7), and moving backwards at 25
        // km/h sets reverse and also cuts torque.
        ai.rigidbody.velocity = new Vector3(0, 0, 100 / 3.6f);
        Host.Step();
        Assert.Equal(0, vehicle.rearWheels[0].motorTorque);
        Assert.Equal(7, vehicle.currentGear);
        ai.rigidbody.velocity = new Vector3(0, 0, -25 / 3.6f);
        Host.Step();
        Assert.True(vehicle.reverse);
        Assert.Equal(0, vehicle.rearWheels[0].motorTorque);

        // The brake puts 350 on the rear wheels, and the handbrake raises that to 525 with no
        // motor torque.
        vehicle.SetBrake(true);
        Host.Step();
        Assert.Equal(350, vehicle.rearWheels[0].brakeTorque);
        vehicle.SetHandbrake(true);
        Host.Step();
        Assert.Equal(525, vehicle.rearWheels[0].brakeTorque);
        Assert.Equal(0, vehicle.rearWheels[0].motorTorque);
    }

    [Fact]
    public void ACoupledTrailerLowersTheTorque()
    {
        GameObject truck = null;
        Host.Build(() => { truck = Truck(0, 0, false); GameObject trailer = Trailer(truck, -3); truck.GetComponent<Carriage>().trailer = trailer; });
        truck.GetComponent<Vehicle>().SetThrottle(1);
        Host.Run(2);
        Assert.True(truck.GetComponent<Carriage>().connected);
        // With the trailer connected, full throttle gives 80 instead of the trailer-free torque.
        Assert.Equal(80, truck.GetComponent<Vehicle>().rearWheels[0].motorTorque);
    }

    [Fact]
    public void AHardCollisionCrashesAndThePlayerFailsTheLesson()
    {
        GameObject truck = null; Collider wall = null;
        Host.Build(() => { Hud(); truck = Truck(); wall = Add<Collider>(Make("Wall", null, 0, 0, 10)); });
        Host.Step();
        Vehicle vehicle = truck.GetComponent<Vehicle>();

        // A contact on a wheel collider is ignored even at 20, and a body hit at 4 is below the
        // crash threshold.
        truck.SendMessage("OnCollisionEnter", Hit(vehicle.rearWheels[0], wall, 20));
        truck.SendMessage("OnCollisionEnter", Hit(truck.GetComponent<Collider>(), wall, 4));
        Host.Step();
        Assert.False(vehicle.crashed);

        // A body hit at 6 crashes, and the player's crash shows the accident label.
        truck.SendMessage("OnCollisionEnter", Hit(truck.GetComponent<Collider>(), wall, 6));
        Host.Run(2);
        Assert.True(vehicle.crashed);
        Assert.True(Shows("Label You've caused an accident!"));
    }

    [Fact]
    public void TurnedOverThePlayerFailsAndAnAiVehicleIsSetUpright()
    {
        GameObject truck = null, ai = null;
        Host.Build(() => { Hud(); truck = Truck(); ai = Truck(20, 0, false); });
        Host.Step();
        // A roll of 100 degrees marks the AI truck as turned over.
        ai.transform.rotation = Quaternion.Euler(0, 30, 100);
        ai.rigidbody.velocity = new Vector3(1, 2, 3);
        Host.Run(2);
        Assert.True(ai.GetComponent<Vehicle>().turnedOver);

        // After 150 frames the AI truck is set upright: roll 0, yaw 30 kept, height 0.5 and
        // velocity zeroed, with no accident label because it is not the player.
        Host.Run(150);
        Assert.False(ai.GetComponent<Vehicle>().turnedOver);
        Assert.Equal(0, ai.transform.localEulerAngles.z, 2);
        Assert.Equal(30, ai.transform.localEulerAngles.y, 2);
        Assert.Equal(0.5f, ai.transform.position.y, 3);
        Assert.Equal(Vector3.zero, ai.rigidbody.velocity);
        Assert.False(Shows("accident"));

        truck.transform.rotation = Quaternion.Euler(0, 0, 90);
        Host.Run(2);
        Assert.True(Shows("Label You've caused an accident!"));
    }

    [Fact]
    public void PlayerControlsHandbrakeHornBrakingAndDisabledControls()
    {
        GameObject truck = null;
        Host.Build(() => { Hud(); truck = Truck(); });
        Vehicle vehicle = truck.GetComponent<Vehicle>();
        PlayerControls controls = truck.GetComponent<PlayerControls>();
        Host.Step();

        // Holding Space and LeftControl together sets both handbrake and horn, and releasing them
        // clears both.
        Host.KeyDown(KeyCode.Space);
        Host.KeyDown(KeyCode.LeftControl);
        Host.Step();
        Assert.True(vehicle.handbrake);
        Assert.True(vehicle.horn);
        Host.KeyUp(KeyCode.Space);
        Host.KeyUp(KeyCode.LeftControl);
        Host.Step();
        Assert.False(vehicle.handbrake);
        Assert.False(vehicle.horn);

        truck.rigidbody.velocity = new Vector3(0, 0, 5);
        // The lower arrow brakes while the truck moves forward, and the upper arrow then clears
        // the braking.
        Touch(690, 440);
        Host.Run(3);
        Assert.True(vehicle.braking);
        Touch(690, 340);
        Host.Run(6);
        Assert.False(vehicle.braking);

        // Disabling the controls leaves the truck braked, with the handbrake on and zero throttle.
        controls.controlsEnabled = false;
        Host.Step();
        Assert.True(vehicle.braking);
        Assert.True(vehicle.handbrake);
        Assert.Equal(0, vehicle.throttle);
    }

    [Fact]
    public void TheAntiRollBarPushesAgainstTheRoll()
    {
        GameObject body = null; Antiroll_Bar bar = null;
        Host.Build(() =>
        {
            Add<Collider>(Make("Ground", null, 0, -0.5f, 0)).size = new Vector3(50, 1, 50);
            body = Make("Body", null, 0, 1, 0);
            Add<Rigidbody>(body).mass = 1000;
            bar = Add<Antiroll_Bar>(body);
            bar.WheelL = Add<WheelCollider>(Make("WheelL", body, -1, 0.55f, 0));
            bar.WheelR = Add<WheelCollider>(Make("WheelR", body, 1, 0.58f, 0));
        });

        Host.Step();
        Assert.Equal(0, body.rigidbody.velocity.y, 5);

        // Lifting the right wheel to y 2 pushes the body up. The expected change matches a force
        // of 2500 on 1000 kg over 0.02, which is 0.05.
        bar.WheelR.transform.position = new Vector3(1, 2, 0);
        Host.Step();
        Assert.Equal(2500 / 1000f * 0.02f, body.rigidbody.velocity.y, 4);

        body.rigidbody.velocity = Vector3.zero;
        bar.WheelR.transform.position = new Vector3(1, 0.58f, 0);
        // Lifting the left wheel instead gives a force of 1000, so the change is 0.02.
        bar.WheelL.transform.position = new Vector3(-1, 2, 0);
        Host.Step();
        Assert.Equal(1000 / 1000f * 0.02f, body.rigidbody.velocity.y, 4);
    }
}
