/*
 * Tests Checkpoint behaviour: activation, trailer coupling and uncoupling, and the timed progress
 * bar. Build makes the HUD, the truck and one checkpoint at z 50, runs the optional setUp inside
 * the same build, then steps once. ProgressBarWidth reads the drawn bar back from Host.GuiLines,
 * so the bar checks go through what the HUD actually drew.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CheckpointTest : GameTest
{
    InGameGUI hud;
    GameObject truck;
    Checkpoint checkpoint;

    void Build(System.Action<Checkpoint> setUp = null)
    {
        Host.Build(() =>
        {
            hud = Hud();
            truck = Truck();
            checkpoint = Checkpoint("Checkpoint");
            // setUp runs inside the build, so it can use the truck and checkpoint fields that were
            // just assigned.
            if (setUp != null) setUp(checkpoint);
        });
        Host.Step();
    }

    [Fact]
    public void APlainCheckpointIsReachedOnlyOnceActive()
    {
        Build();
        Enter(checkpoint.GetComponent<TriggerArea>(), truck);
        Host.Step();
        // An inactive checkpoint ignores the truck even when the truck is inside it.
        Assert.False(checkpoint.CheckpointReached());

        // Activating it while the truck is already inside reaches it on the next step, and
        // reaching it deactivates it.
        checkpoint.Activate();
        Host.Step();

        Assert.True(checkpoint.CheckpointReached());
        Assert.False(checkpoint.isActive);
    }

    [Fact]
    public void CouplingNeedsTheAnchorsCloseAndTheTrailerAligned()
    {
        GameObject trailer = null;
        // The truck's anchor is at z -3 and the trailer's anchor is at z -4, 1 apart, which is too
        // far to couple.
        Build(c => { trailer = Trailer(truck, -4); c.connectTrailer = true; c.trailer = trailer; c.Activate(); });
        Enter(checkpoint.GetComponent<TriggerArea>(), truck);
        Host.Step();
        Assert.False(checkpoint.CheckpointReached());

        // The anchor child moves with the trailer to z -3.2, 0.2 from the truck's anchor, but a 70
        // degree turn still blocks coupling until the trailer is straightened.
        trailer.transform.position = new Vector3(0, 0, -3.2f);
        trailer.transform.rotation = Quaternion.Euler(0, 70, 0);
        Host.Step();
        Assert.False(checkpoint.CheckpointReached());

        trailer.transform.rotation = Quaternion.Euler(0, 0, 0);
        Host.Step();

        Assert.True(checkpoint.CheckpointReached());
        Assert.True(truck.GetComponent<Carriage>().connected);
        Assert.Equal(truck, trailer.GetComponent<Trailer>().owner);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UncouplingWaitsUntilTheTruckStops()
    {
        GameObject trailer = null;
        // With the trailer at -3 the anchors meet, so the carriage is connected after the first
        // step.
        Build(c => { trailer = Trailer(truck, -3); truck.GetComponent<Carriage>().trailer = trailer; c.disconnectTrailer = true; c.Activate(); });
        Assert.True(truck.GetComponent<Carriage>().connected);
        // Even 0.5 along z counts as moving, which shows the stop texture and holds the checkpoint
        // back.
        truck.rigidbody.velocity = new Vector3(0, 0, 0.5f);
        Enter(checkpoint.GetComponent<TriggerArea>(), truck);
        Host.Run(2);

        Assert.True(Shows("Texture stopVehicleTexture"));
        Assert.False(checkpoint.CheckpointReached());

        truck.rigidbody.velocity = Vector3.zero;
        Host.Run(2);

        Assert.False(Shows("Texture stopVehicleTexture"));
        Assert.True(checkpoint.CheckpointReached());
        Assert.False(truck.GetComponent<Carriage>().connected);
        // The detached trailer is left kinematic.
        Assert.True(trailer.rigidbody.isKinematic);
    }

    static float ProgressBarWidth()
    {
        string line = Host.GuiLines.FirstOrDefault(l => l.StartsWith("Texture progressBarFull"));
        // This takes the text after the first '[' and its third comma-separated field as the
        // width, using the invariant culture so '.' is read as the decimal point, and returns -1
        // when no full bar is drawn.
        return line == null ? -1 : float.Parse(line.Split('[')[1].Split(',')[2], CultureInfo.InvariantCulture);
    }

    [Fact]
    public void TheProgressBarFillsWhileStillAndResetsOnMovingOrLeaving()
    {
        Build(c => { c.progressBar = true; c.progressDuration = 1; c.Activate(); });
        TriggerArea area = checkpoint.GetComponent<TriggerArea>();
        Enter(area, truck);
        Host.Run(26);
        float half = ProgressBarWidth();
        // After 26 frames of a duration of 1, the bar is expected to be part-filled, between 200
        // and 320 wide.
        Assert.InRange(half, 200, 320);

        truck.rigidbody.velocity = new Vector3(0, 0, 2);
        Host.Run(2);
        Assert.Equal(-1, ProgressBarWidth());
        Assert.True(Shows("Texture stopVehicleTexture"));

        truck.rigidbody.velocity = Vector3.zero;
        Host.Run(10);
        // Leaving the area resets the bar, so after re-entry 40 frames are not enough and 60 are.
        Enter(area, truck, "OnTriggerExit");
        Host.Run(2);
        Assert.Equal(-1, ProgressBarWidth());

        Enter(area, truck);
        Host.Run(40);
        Assert.False(checkpoint.CheckpointReached());
        Host.Run(20);
        Assert.True(checkpoint.CheckpointReached());
        Assert.Equal(-1, ProgressBarWidth());
    }

    [Fact]
    public void TheFadingObjectiveBannerLeavesTheProgressBarOpaque()
    {
        Build(c => { c.progressBar = true; c.progressDuration = 10; c.Activate(); });
        Enter(checkpoint.GetComponent<TriggerArea>(), truck);
        // The completed banner is drawn with an alpha value while it fades, but the progress bar
        // lines carry none.
        hud.ObjectiveCompleted("");
        Host.Run(175);
        Assert.Contains(Host.GuiLines, line => line.StartsWith("Texture objCompleteTexture") && line.Contains(" a="));
        Assert.Contains(Host.GuiLines, line => line.StartsWith("Texture progressBarFull") && !line.Contains(" a="));
    }
}
