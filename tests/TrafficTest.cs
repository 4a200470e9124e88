/*
 * These tests cover traffic lights. A controller cycles two groups of lights through their phases,
 * and each light tells AI vehicles about itself and flags a player who runs the red. Light builds
 * a light with red, yellow and green lamps, an AI detector and two player detectors. Lamps reports
 * the lamps in red, yellow, green order as a string of 1s and 0s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTest : GameTest
{
    static TrafficLight Light(string name)
    {
        TrafficLight light = Add<TrafficLight>(Make(name));
        light.redLight1 = Make("Red", light.gameObject);
        light.yellowLight1 = Make("Yellow", light.gameObject);
        light.greenLight1 = Make("Green", light.gameObject);
        foreach (GameObject lamp in new[] { light.redLight1, light.yellowLight1, light.greenLight1 }) Add<Renderer>(lamp);
        // The two player detectors are placed 5 units to either side of the light, and the order
        // in which the truck enters them decides whether it committed an offence.
        light.aiDetector = Area(name + " AI detector", light.gameObject).gameObject;
        light.playerDetector1 = Area(name + " detector 1", light.gameObject, 0, -5).gameObject;
        light.playerDetector2 = Area(name + " detector 2", light.gameObject, 0, 5).gameObject;
        return light;
    }

    static string Lamps(TrafficLight light)
    {
        // For example, "110" means red and yellow are on and green is off.
        return string.Concat(new[] { light.redLight1, light.yellowLight1, light.greenLight1 }.Select(l => l.renderer.enabled ? "1" : "0"));
    }

    [Fact]
    public void GroupsCycleInTurnAndLampsFollow()
    {
        TrafficLightController controller = null;
        TrafficLight first = null, second = null;
        Host.Build(() =>
        {
            controller = Add<TrafficLightController>(Make("Junction"));
            first = Light("North");
            second = Light("East");
            controller.trafficLightGroup1 = new[] { first.gameObject };
            controller.trafficLightGroup2 = new[] { second.gameObject };
            // The asserted status codes map to lamps as follows: 1 is red and yellow, 2 is green,
            // 3 is yellow and 0 is red alone. After group 1 returns to 0, activeGroupID moves to 2
            // and the second light starts its own cycle.
            controller.greenLightDuration = 3;
            controller.yellowLightDuration = 1;
        });
        Host.Step();
        Assert.Equal(1, first.status);
        Assert.Equal("110", Lamps(first));
        Assert.Equal("100", Lamps(second));
        Host.Run(110);
        Assert.Equal(2, first.status);
        Assert.Equal("001", Lamps(first));
        Host.Run(160);
        Assert.Equal(3, first.status);
        Assert.Equal("010", Lamps(first));
        Host.Run(55);
        Assert.Equal(0, first.status);
        Assert.Equal(2, controller.activeGroupID);
        Host.Run(55);
        Assert.Equal(1, second.status);
        Assert.Equal(0, first.status);

        // Setting outOfOrder on the controller marks both lights out of order, and the first light
        // then flashes yellow. Two samples taken 50 frames apart are sorted so they read "000" and
        // "010" in either order.
        controller.outOfOrder = true;
        Host.Run(110);
        Assert.True(first.outOfOrder && second.outOfOrder);
        string flash = Lamps(first);
        Host.Run(50);
        Assert.Equal(new[] { "000", "010" }, new[] { flash, Lamps(first) }.OrderBy(s => s));
    }

    [Fact]
    public void TheLightTellsAiVehiclesAndCatchesARedLightOffence()
    {
        TrafficLight light = null; GameObject truck = null, ai = null;
        Host.Build(() => { Hud(); truck = Truck(); ai = Truck(30, 0, false); Add<VehicleAI>(ai); light = Light("Crossing"); });
        Host.Step();
        // Entering the AI detector sets the vehicle's checkTrafficLight to this light, and leaving
        // the detector sets it back to null.
        Enter(light.aiDetector.GetComponent<TriggerArea>(), ai);
        Host.Step();
        Assert.Equal(light.gameObject, ai.GetComponent<VehicleAI>().checkTrafficLight);
        Enter(light.aiDetector.GetComponent<TriggerArea>(), ai, "OnTriggerExit");
        Host.Step();
        Assert.Null(ai.GetComponent<VehicleAI>().checkTrafficLight);

        TriggerArea detector1 = light.playerDetector1.GetComponent<TriggerArea>(), detector2 = light.playerDetector2.GetComponent<TriggerArea>();
        // Entering detector 2 before detector 1 is not an offence.
        Enter(detector2, truck);
        Host.Step();
        Enter(detector1, truck);
        Host.Run(2);
        Assert.False(Shows("Highway Code"));

        // Both exits are sent first so the next pass starts with the truck outside both detectors.
        // Entering detector 1 and then detector 2 must bring up the Highway Code label.
        Enter(detector1, truck, "OnTriggerExit");
        Enter(detector2, truck, "OnTriggerExit");
        Host.Step();
        Enter(detector1, truck);
        Host.Step();
        Enter(detector2, truck);
        Host.Run(2);
        Assert.True(Shows("Label You broke the Highway Code!"));
    }
}
