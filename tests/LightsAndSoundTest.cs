/*
 * These tests build a scene inside Host.Build, drive it with keys, touches or a set velocity, then
 * advance it with Host.Run or Host.Step. They check the brake lights, the police lights and the
 * truck's sounds through renderer state, active flags and audio sources. SoundController's audio
 * sources are private, so they are read through Private by field name, and renaming one of those
 * fields in SoundController breaks these tests. Two of the tests also require Host.Errors to stay
 * empty, to show that a partly built setup raises no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LightsAndSoundTest : GameTest
{
    [Fact]
    public void BrakeLightsOnTruckAndTrailerFollowBraking()
    {
        // These are assigned inside the build callback and used after it, so they are declared
        // outside it and start as null.
        GameObject truck = null, trailer = null;
        Host.Build(() =>
        {
            Hud();
            truck = Truck();
            trailer = Trailer(truck, -3);
            truck.GetComponent<Carriage>().trailer = trailer;
            Add<VehicleLights>(truck).brakelights = new[] { Make("Brake light", truck) };
            trailer.GetComponent<Trailer>().brakeLights = new[] { Make("Trailer light", trailer) };
            // Both light renderers start disabled, so a light seen on later was switched on by the
            // vehicle code and not by this setup.
            foreach (Transform t in new[] { truck.transform.Find("Brake light"), trailer.transform.Find("Trailer light") }) Add<Renderer>(t.gameObject).enabled = false;
        });
        // The renderers are fetched once after building, and every later assertion reads these
        // same two references.
        Renderer truckLight = truck.transform.Find("Brake light").renderer, trailerLight = trailer.transform.Find("Trailer light").renderer;
        Host.Run(2);
        Assert.False(truckLight.enabled);

        // Holding Space must turn on both the truck's and the trailer's brake light within two
        // frames, and releasing it must turn both off again.
        Host.KeyDown(KeyCode.Space);
        Host.Run(2);
        Assert.True(truckLight.enabled);
        Assert.True(trailerLight.enabled);

        Host.KeyUp(KeyCode.Space);
        Host.Run(2);
        Assert.False(truckLight.enabled);
        Assert.False(trailerLight.enabled);

        // With the truck already moving forward at 5, a touch at (690, 440) is expected to count
        // as braking, so the truck's brake light comes back on.
        truck.rigidbody.velocity = new Vector3(0, 0, 5);
        Touch(690, 440);
        Host.Run(3);
        Assert.True(truckLight.enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PoliceLightsAlternateRedAndBlue()
    {
        // unlit has isEnabled set but no red or blue lamps, and the first step must clear
        // isEnabled on it rather than fail.
        PoliceCarLights lights = null, unlit = null;
        Host.Build(() =>
        {
            lights = Add<PoliceCarLights>(Make("Police"));
            lights.isEnabled = true;
            lights.redLights = new[] { Make("Red", lights.gameObject) };
            lights.blueLights = new[] { Make("Blue", lights.gameObject) };
            unlit = Add<PoliceCarLights>(Make("Police without lights"));
            unlit.isEnabled = true;
        });
        GameObject red = lights.redLights[0], blue = lights.blueLights[0];
        // A zero-length step runs a frame in which no time passes, so no switch can be due yet and
        // both lamps are still off.
        Host.Step(0);
        Assert.False(red.active);
        Assert.False(blue.active);
        Assert.False(unlit.isEnabled);

        // The first switch is due at a random time under half a second, then every switchTime.
        Host.Step(0.5f);
        // After half a second the first switch, to red, has happened. Each pair of 0.48 s and 0.04
        // s steps then checks a lamp just before and just after the next switch, first from red to
        // blue and then from blue back to red.
        Assert.True(red.active);
        Assert.False(blue.active);
        Host.Step(0.48f);
        Assert.True(red.active);
        Host.Step(0.04f);
        Assert.False(red.active);
        Assert.True(blue.active);
        Host.Step(0.48f);
        Assert.True(blue.active);
        Host.Step(0.04f);
        Assert.True(red.active);
    }

    [Fact]
    public void EngineSoundFollowsThrottleGearsReverseHornAndBrakes()
    {
        GameObject truck = null;
        SoundController sound = null;
        Host.Build(() => { Hud(); truck = Truck(); sound = Add<SoundController>(truck); });
        // The idle and engine sources are looked up once right after building and kept for the
        // rest of the test.
        AudioSource idle = Private<AudioSource>(sound, "idleAS"), engine = Private<AudioSource>(sound, "engineAS");
        Host.Run(2);
        Assert.True(idle.isPlaying);
        Assert.False(engine.isPlaying);

        // Here the touch at (690, 340) works as throttle, and after 30 frames the engine source is
        // playing at a volume between 0.3 and 0.99.
        Touch(690, 340);
        Host.Run(30);
        Assert.True(engine.isPlaying);
        Assert.InRange(engine.volume, 0.3f, 0.99f);
        // Touch() with no point releases the touch, and 100 frames later the volume must be at
        // least 0.05 below its peak but still above 0.05.
        Touch();
        float loud = engine.volume;
        Host.Run(100);
        Assert.InRange(engine.volume, 0.05f, loud - 0.05f);

        // The speeds are given in km/h and divided by 3.6 to get m/s. At 14.9 km/h the pitch is
        // about 1.5. At 21.5625 km/h it drops at once, which marks a gear change, and after 100
        // frames it settles at 1.25 ± 0.051.
        truck.rigidbody.velocity = new Vector3(0, 0, 14.9f / 3.6f);
        Host.Run(5);
        float before = engine.pitch;
        Assert.InRange(before, 1.44f, 1.55f);
        truck.rigidbody.velocity = new Vector3(0, 0, 21.5625f / 3.6f);
        Host.Step();
        Assert.InRange(engine.pitch, 1.3f, before - 0.02f);
        Host.Run(100);
        Assert.InRange(engine.pitch, 1.25f - 0.051f, 1.25f + 0.051f);

        // While the truck moves backwards at 2 m/s with LeftControl held, both the reverse sound
        // and the horn must be playing.
        truck.rigidbody.velocity = new Vector3(0, 0, -2);
        Host.KeyDown(KeyCode.LeftControl);
        Host.Run(2);
        Assert.True(Private<AudioSource>(sound, "reverseAS").isPlaying);
        Assert.True(Private<AudioSource>(sound, "hornAS").isPlaying);

        // While reversing, the same throttle touch makes the vehicle brake, and releasing it must
        // play the air-brake clip exactly once as a one-shot.
        Touch(690, 340);
        Host.Run(3);
        Assert.True(truck.GetComponent<Vehicle>().braking);
        Touch();
        Host.Run(3);
        Assert.Equal(1, Private<AudioSource>(sound, "airBreakAS").oneShots);

        // Clicking MENU must stop the idle loop and the horn.
        Host.Click("MENU");
        Host.Run(3);
        Assert.False(idle.isPlaying);
        Assert.False(Private<AudioSource>(sound, "hornAS").isPlaying);
    }

    [Fact]
    public void WithoutIdleAndAirBrakeClipsTheOtherSoundsStillWork()
    {
        GameObject truck = null;
        SoundController sound = null;
        // The idle and air-brake clips are removed while building, so the controller runs with
        // those two clips missing.
        Host.Build(() => { Hud(); truck = Truck(); sound = Add<SoundController>(truck); sound.idle = null; sound.airBreak = null; });
        Touch(690, 340);
        truck.rigidbody.velocity = new Vector3(0, 0, 21.5625f / 3.6f);
        Host.KeyDown(KeyCode.LeftControl);
        Host.Run(5);
        Assert.True(Private<AudioSource>(sound, "hornAS").isPlaying);

        // Reversing and then releasing the touch reaches the brake release, where the missing
        // air-brake clip would play, and this must log no error.
        truck.rigidbody.velocity = new Vector3(0, 0, -2);
        Host.Run(3);
        Touch();
        Host.Run(3);
        Assert.Empty(Host.Errors);
    }
}
