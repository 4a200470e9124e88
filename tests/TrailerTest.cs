/*
 * These tests cover coupling a trailer to the truck: at start, through a connect area or by a
 * direct call. They also check the joint limits that follow the trailer's angle, refusal of a
 * trailer turned too far, uncoupling, and losing or crashing a trailer. Build places the trailer
 * at offset -6 from the truck with a given yaw, can link it to the truck's Carriage, and steps
 * once so the coupling runs. The truck, trailer and carriage fields that Build sets are what each
 * test then works with.
 */
using UnityEngine;
using Xunit;

public class TrailerTest : GameTest
{
    GameObject truck, trailer;
    Carriage carriage;

    /// <summary>
    /// Passing false for coupled leaves carriage.trailer unset, for tests that couple through an
    /// area or a direct call.
    /// </summary>
    void Build(float trailerYaw, bool coupled = true)
    {
        Host.Build(() =>
        {
            Hud();
            truck = Truck();
            trailer = Trailer(truck, -6);
            trailer.transform.rotation = Quaternion.Euler(0, trailerYaw, 0);
            carriage = truck.GetComponent<Carriage>();
            if (coupled) carriage.trailer = trailer;
        });
        Host.Step();
    }

    [Fact]
    public void CouplesOnStartFollowsTheAngleAndUncouples()
    {
        Build(20);
        ConfigurableJoint joint = truck.GetComponent<ConfigurableJoint>();
        Assert.True(carriage.connected);
        Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
        Assert.Equal(ConfigurableJointMotion.Limited, joint.angularXMotion);
        // Linear X is locked at the hitch, and angular X is limited to the range -140 to 100
        // degrees.
        Assert.Equal(-140, joint.lowAngularXLimit.limit, 3);
        Assert.Equal(100, joint.highAngularXLimit.limit, 3);
        Assert.Equal(0, Vector3.Distance(carriage.anchor.position, trailer.GetComponent<Trailer>().anchor.position), 4);
        Assert.Equal(truck, trailer.GetComponent<Trailer>().owner);
        Assert.False(trailer.rigidbody.isKinematic);
        // At a yaw of 20, 90 - 20 = 70, so the Y limit is 5 + 5 * 70 / 90 ≈ 8.889 and the Z limit
        // is 10 - 5 * 70 / 90 ≈ 6.111. At a yaw of 0 they are 10 and 5.
        Assert.Equal(5 + 5 * 70 / 90f, joint.angularYLimit.limit, 3);
        Assert.Equal(10 - 5 * 70 / 90f, joint.angularZLimit.limit, 3);

        trailer.transform.rotation = Quaternion.Euler(0, 0, 0);
        Host.Step();
        Assert.Equal(10, joint.angularYLimit.limit, 3);
        Assert.Equal(5, joint.angularZLimit.limit, 3);

        // Uncoupling frees the joint's motion, clears its connected body, makes the trailer
        // kinematic and clears the trailer's owner.
        carriage.DisconnectTrailer();
        Assert.False(carriage.connected);
        Assert.Equal(ConfigurableJointMotion.Free, joint.xMotion);
        Assert.Equal(ConfigurableJointMotion.Free, joint.angularYMotion);
        Assert.Null(joint.connectedBody);
        Assert.True(trailer.rigidbody.isKinematic);
        Assert.Null(trailer.GetComponent<Trailer>().owner);
    }

    [Fact]
    public void RefusesATrailerTurnedPastSixtyDegrees()
    {
        // At 70 degrees the trailer is past the sixty-degree limit in the test name, so it is not
        // coupled.
        Build(70);
        Assert.False(carriage.connected);
    }

    [Fact]
    public void ALostTrailerAndATrailerCrashFailTheLesson()
    {
        Build(0);
        // A broken joint is imitated by sending OnJointBreak with a force of 1000 and then
        // destroying the joint.
        truck.SendMessage("OnJointBreak", 1000f);
        Object.Destroy(truck.GetComponent<ConfigurableJoint>());
        Host.Step();
        Assert.True(carriage.lostTrailer);
        Assert.False(carriage.connected);
        Assert.True(Shows("Label You've lost your cargo!"));

        // A crash after the loss must still mark both the trailer and the truck as crashed.
        CrashTheTrailer();
        Assert.True(trailer.GetComponent<Trailer>().crashed);
        Assert.True(truck.GetComponent<Vehicle>().crashed);
    }

    [Fact]
    public void ATrailerCoupledInAnAreaFailsTheLessonWhenItCrashes()
    {
        Build(20, false);
        TriggerArea connect = null;
        Host.Build(() => Add<ConnectTrailer>((connect = Area("Connect area")).gameObject).trailer = trailer);
        Enter(connect, truck);
        // The trailer is placed 0.3 from the carriage's anchor so the connect area can couple it.
        trailer.transform.position = carriage.anchor.position + new Vector3(0.3f, 0, 0);
        Host.Run(2);
        Assert.True(carriage.connected);

        CrashTheTrailer();
        Assert.True(truck.GetComponent<Vehicle>().crashed);
        Assert.True(Shows("Label You've caused an accident!"));
    }

    /// <summary>The physics engine's message for the trailer's body hitting a wall at 9.2 m/s.</summary>
    void CrashTheTrailer()
    {
        // A collider is added so the contact point has one to name, and the same collider is used
        // for both sides of the contact.
        Collider body = Add<Collider>(trailer);
        trailer.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 9.2f), contacts = new[] { new ContactPoint { thisCollider = body, otherCollider = body } } });
        Host.Run(2);
    }

    [Fact]
    public void AreasCoupleAndUncoupleThePlayersTrailerOnce()
    {
        Build(10, false);
        TriggerArea connect = null;
        TriggerArea disconnect = null;
        Host.Build(() =>
        {
            connect = Area("Connect area");
            Add<ConnectTrailer>(connect.gameObject).trailer = trailer;
            disconnect = Area("Disconnect area", null, 0, 100);
            Add<DisconnectTrailer>(disconnect.gameObject);
        });
        // Entering the area alone does not couple, because the trailer is still far from the
        // anchor.
        Enter(connect, truck);
        Host.Run(2);
        Assert.False(carriage.connected);

        trailer.transform.position = carriage.anchor.position + new Vector3(0.3f, 0, 0);
        Host.Run(2);
        Assert.True(carriage.connected);
        Assert.True(connect.GetComponent<ConnectTrailer>().isDone);

        // While the truck moves at 2 m/s inside the disconnect area the trailer stays coupled.
        // Once the truck stands still the trailer comes off, and the area's isDone is set.
        truck.rigidbody.velocity = new Vector3(0, 0, 2);
        Enter(disconnect, truck);
        Host.Run(2);
        Assert.True(carriage.connected);
        truck.rigidbody.velocity = Vector3.zero;
        Host.Run(2);
        Assert.False(carriage.connected);
        Assert.True(disconnect.GetComponent<DisconnectTrailer>().isDone);

        // Both areas have finished their work, but a direct ConnectTrailer call must still couple
        // the trailer again.
        carriage.ConnectTrailer(trailer);
        Host.Run(2);
        Assert.True(carriage.connected);
    }

    [Fact]
    public void ACarriageWithoutAnAnchorDisablesItself()
    {
        Build(0);
        Carriage second = null;
        // The Carriage added to this second truck must be disabled after one step, which the test
        // name puts down to its missing anchor.
        Host.Build(() => second = Add<Carriage>(Truck(50, 0, false)));
        Host.Step();
        Assert.False(second.enabled);
    }
}
