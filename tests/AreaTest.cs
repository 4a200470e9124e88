/*
 * Tests TriggerArea counting and what areas do in reaction. Each test builds its scene inside
 * Host.Build, fills locals from the lambda, and reads them after Build returns. Entries and exits
 * are sent as OnTriggerEnter and OnTriggerExit messages through Enter rather than by moving
 * bodies. Host.Step then lets per-frame reactions appear, such as HUD labels and the door angle.
 * The tests cover player, AI and trailer counts, layer masks, the aiOnly and triggerOnce filters,
 * and forbidden ground and cones failing the lesson.
 */
using UnityEngine;
using Xunit;

public class AreaTest : GameTest
{
    [Fact]
    public void TriggerAreasCountAiPlayerAndTrailer()
    {
        GameObject truck = null, ai = null, trailer = null, lamp = null;
        TriggerArea area = null, once = null, forbidden = null;
        Host.Build(() =>
        {
            Hud();
            truck = Truck();
            trailer = Trailer(truck, -3);
            truck.GetComponent<Carriage>().trailer = trailer;
            ai = Truck(20, 0, false);
            area = Area("Junction");
            lamp = Make("Lamp");
            area.enableOnEnter = new[] { lamp };
            once = Area("Once");
            once.triggerOnce = true;
            forbidden = Area("Grass");
            forbidden.forbiddenForPlayer = true;
        });
        lamp.SetActiveRecursively(false);
        Host.Step();
        Assert.False(area.renderer.enabled);

        // This sends the truck's body collider, not its TriggerCollider child, and the player
        // count stays 0, so only the child trigger collider is counted.
        area.gameObject.SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
        Assert.Equal(0, area.playerCount);

        Enter(area, ai);
        Assert.Equal(1, area.aiCount);
        Assert.True(lamp.active);
        Enter(area, truck);
        // The trailer, tagged Carriage, also adds to playerCount, so the total reaches 2.
        Enter(area, trailer);
        Assert.Equal(2, area.playerCount);
        Assert.True(area.isPlayerInside && area.isCarriageInside);
        Enter(area, truck, "OnTriggerExit");
        Enter(area, ai, "OnTriggerExit");
        // Once the truck has left, the trailer keeps playerCount at 1, yet isPlayerInside is false
        // because that flag follows the truck alone.
        Assert.Equal(1, area.playerCount);
        Assert.Equal(0, area.aiCount);
        Assert.False(area.isPlayerInside);

        Enter(once, ai);
        Enter(once, truck);
        // The AI entry fires the once area first, and the later truck entry is then not counted.
        Assert.Equal(0, once.playerCount);
        Host.Step();
        Assert.False(Shows("off the road"));

        // Only the area with forbiddenForPlayer set produces the off-road label.
        Enter(forbidden, truck);
        Host.Step();
        Assert.True(Shows("Label You drove off the road!"));
    }

    [Fact]
    public void AreasLeaveOutMaskedLayersAndTheKindsTheyFilter()
    {
        GameObject truck = null, ai = null;
        TriggerArea masked = null, aiOnce = null;
        Host.Build(() =>
        {
            Hud();
            truck = Truck();
            ai = Truck(20, 0, false);
            masked = Area("Default layer only");
            masked.layerMask = 1;
            aiOnce = Area("AI once");
            aiOnce.aiOnly = true;
            aiOnce.triggerOnce = true;
        });
        Host.Step();

        // A layerMask of 1 covers layer 0 only, so moving the AI's trigger collider to layer 8
        // makes both the enter and the exit be ignored, and the count never drops below 0.
        ai.transform.Find("TriggerCollider").gameObject.layer = 8;
        Enter(masked, ai);
        Assert.Equal(0, masked.aiCount);
        Enter(masked, ai, "OnTriggerExit");
        Assert.Equal(0, masked.aiCount);

        // The aiOnly area ignores the truck completely, and that entry does not use up
        // triggerOnce, so the AI is still counted afterwards.
        Enter(aiOnce, truck);
        Enter(aiOnce, truck, "OnTriggerExit");
        Assert.Equal(0, aiOnce.playerCount);
        Enter(aiOnce, ai);
        Assert.Equal(1, aiOnce.aiCount);
    }

    [Fact]
    public void ForbiddenGroundAndConesFailTheLesson()
    {
        foreach (string hazard in new[] { "ForbiddenArea", "Buoy" })
        {
            // Reset before each hazard keeps the two scenes apart.
            Host.Reset();
            GameObject truck = null, thing = null;
            Host.Build(() => { Hud(); truck = Truck(); thing = Make(hazard); });
            if (hazard == "Buoy") Add<Buoy>(thing); else Add<ForbiddenArea>(thing);
            Host.Step();
            // Enter only uses the component's gameObject, so whichever MonoBehaviour is found
            // there is enough.
            Enter(thing.GetComponent<MonoBehaviour>(), truck);
            Host.Step();
            Assert.True(Shows(hazard == "Buoy" ? "Label You've hit a cone!" : "Label You drove off the road!"));
        }
    }

    [Fact]
    public void AGateOpensForThePlayerAndTheViewDistanceChanges()
    {
        GameObject truck = null; Gate gate = null; TriggerArea view = null;
        Host.Build(() =>
        {
            Hud();
            truck = Truck();
            gate = Add<Gate>(Make("Gate"));
            gate.door = Make("Door", gate.gameObject);
            gate.playerDetector = Area("Gate detector");
            view = Area("Valley");
            Add<ChangeViewDistanceOnEnter>(view.gameObject);
        });
        Host.Step();
        Enter(gate.playerDetector, truck);
        Enter(view, truck);
        Host.Run(60);
        // After 60 frames the door is expected to be about 70 degrees off forward, compared to one
        // decimal place, and it returns to 0 once the truck has left.
        Assert.Equal(70, Vector3.Angle(gate.door.transform.forward, Vector3.forward), 1);
        Assert.Equal(350, Camera.main.farClipPlane);

        Enter(gate.playerDetector, truck, "OnTriggerExit");
        Host.Run(60);
        Assert.Equal(0, Vector3.Angle(gate.door.transform.forward, Vector3.forward), 1);
    }
}
