using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Audio/Vehicle Sound Controller")]

/// <summary>
/// This script handles all the vehicle engine sounds.
/// </summary>
public class SoundController : MonoBehaviour
{
    private Vehicle vehicle;

    /// <summary>
    /// Audio minimum distance
    /// </summary>
    public float audioMinDistance = 10;

    /// <summary>
    /// Audio maximum distance
    /// </summary>
    public float audioMaxDistance = 50;

    /// <summary>
    /// Vehicle gear
    /// </summary>
    int vehicleGear;

    /// <summary>
    /// Gear change up
    /// </summary>
    bool changingGearUp;

    /// <summary>
    /// Gear change down
    /// </summary>
    bool changingGearDown;

    /// <summary>
    /// Engine sound pitch shift
    /// </summary>
    float pitchShift;

    /// <summary>
    /// Idle audio source
    /// </summary>
    AudioSource idleAS;

    /// <summary>
    /// Idle audio clip
    /// </summary>
    public AudioClip idle;

    /// <summary>
    /// Idle volume
    /// </summary>
    public float idleVolume = 1;

    /// <summary>
    /// Idle minimum volumen
    /// </summary>
    public float idleMinVolume = 0.3f;

    /// <summary>
    /// Engine audio source
    /// </summary>
    AudioSource engineAS;

    /// <summary>
    /// Engine audio clip
    /// </summary>
    public AudioClip engine;

    /// <summary>
    /// Engine volume
    /// </summary>
    public float engineVolume = 1;

    /// <summary>
    /// Engine minimum pitch
    /// </summary>
    public float engineMinPitch = 1;

    /// <summary>
    /// Engine maximum pitch
    /// </summary>
    public float engineMaxPitch = 1.5f;

    /// <summary>
    /// Gear audio source
    /// </summary>
    AudioSource gearAS;

    /// <summary>
    /// Gear audio clip
    /// </summary>
    public AudioClip gear;

    /// <summary>
    /// Gear sound volume
    /// </summary>
    public float gearVolume = 1;

    /// <summary>
    /// Gear pitch change speed multiplier
    /// </summary>
    public float gearChangeSpeedMultiplier = 8;

    /// <summary>
    /// Air brake audio source
    /// </summary>
    AudioSource airBreakAS;

    /// <summary>
    /// Air brake audio clip
    /// </summary>
    public AudioClip airBreak;

    /// <summary>
    /// Air brake sound volume
    /// </summary>
    public float airBreakVolume = 1;

    /// <summary>
    /// Air brake has been played
    /// </summary>
    bool airBreakPlayed = true;

    /// <summary>
    /// Reverse sound audio source
    /// </summary>
    AudioSource reverseAS;

    /// <summary>
    /// Reverse sound audio clip
    /// </summary>
    public AudioClip reverse;

    /// <summary>
    /// Reverse sound volume
    /// </summary>
    public float reverseVolume = 1;

    /// <summary>
    /// Horn sound audio source
    /// </summary>
    AudioSource hornAS;

    /// <summary>
    /// Horn sound audio clip
    /// </summary>
    public AudioClip horn;

    /// <summary>
    /// Horn sound volume
    /// </summary>
    public float hornVolume = 1;

    /// <summary>
    /// Horn sound pitch
    /// </summary>
    public float hornPitch = 1;

    /// <summary>
    /// Start function, start idle sound
    /// </summary>
    public virtual void Start()
    {
        // A per-instance offset of up to ±0.05 is added to the computed engine pitch, so vehicles
        // with the same clips differ slightly.
        pitchShift = Random.Range(-0.05f, 0.05f);
        // Start runs after every Awake, so idleAS has already been created if a clip was assigned.
        if (idle)
            idleAS.Play();
    }

    /// <summary>
    /// Awake function, get vehicle and create AudioSources
    /// </summary>
    public virtual void Awake()
    {
        vehicle = (Vehicle)transform.GetComponent(typeof(Vehicle));

        // Each source is created only when its clip is assigned and stays null otherwise. Doppler
        // is off so pitch is driven only by the engine logic below.
        if (idle)
        {
            idleAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            idleAS.loop = true;
            idleAS.playOnAwake = false;
            idleAS.clip = idle;
            idleAS.volume = idleVolume;
            idleAS.minDistance = audioMinDistance;
            idleAS.maxDistance = audioMaxDistance;
            idleAS.dopplerLevel = 0;
        }
        if (engine)
        {
            engineAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            engineAS.loop = true;
            engineAS.playOnAwake = false;
            engineAS.clip = engine;
            // The engine starts silent; Update fades it in while throttle is applied.
            engineAS.volume = 0;
            engineAS.minDistance = audioMinDistance;
            engineAS.maxDistance = audioMaxDistance;
            engineAS.dopplerLevel = 0;
            engineAS.Stop();
        }
        if (gear)
        {
            gearAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            gearAS.loop = false;
            // The component has already awoken by now, and Stop() follows, so this source stays
            // silent until Play is called.
            gearAS.playOnAwake = true;
            gearAS.clip = gear;
            gearAS.volume = gearVolume;
            gearAS.minDistance = audioMinDistance;
            gearAS.maxDistance = audioMaxDistance;
            gearAS.dopplerLevel = 0;
            gearAS.Stop();
        }
        if (airBreak)
        {
            airBreakAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            airBreakAS.loop = false;
            airBreakAS.playOnAwake = false;
            airBreakAS.clip = airBreak;
            airBreakAS.volume = airBreakVolume;
            airBreakAS.minDistance = audioMinDistance;
            airBreakAS.maxDistance = audioMaxDistance;
            airBreakAS.dopplerLevel = 0;
            airBreakAS.Stop();
        }
        if (reverse)
        {
            reverseAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            reverseAS.loop = true;
            reverseAS.playOnAwake = true;
            reverseAS.clip = reverse;
            reverseAS.volume = reverseVolume;
            reverseAS.minDistance = audioMinDistance;
            reverseAS.maxDistance = audioMaxDistance;
            reverseAS.dopplerLevel = 0;
            reverseAS.Stop();
        }
        if (horn)
        {
            hornAS = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
            hornAS.loop = true;
            hornAS.playOnAwake = true;
            hornAS.clip = horn;
            hornAS.volume = hornVolume;
            hornAS.pitch = hornPitch;
            hornAS.minDistance = audioMinDistance;
            hornAS.maxDistance = audioMaxDistance;
            hornAS.dopplerLevel = 0;
            hornAS.Stop();
        }
    }

    /// <summary>
    /// Check inputs and modify the engine sounds
    /// </summary>
    public virtual void Update()
    {
        // Outside gameplay (GUI inactive, paused, or time scale zero) every source is stopped.
        // Looping sources restart on the first in-game frame.
        if (!GlobalVariables.IsGUIActive() || GlobalVariables.IsPaused() || Time.timeScale == 0)
        {
            if (idleAS)
                idleAS.Stop();
            if (engineAS)
                engineAS.Stop();
            if (gearAS)
                gearAS.Stop();
            if (airBreakAS)
                airBreakAS.Stop();
            if (reverseAS)
                reverseAS.Stop();
            if (hornAS)
                hornAS.Stop();
        }
        else // In Game
        {
            if (idleAS && !idleAS.isPlaying)
                idleAS.Play();
            // The engine restarts only if it had not faded to zero volume.
            if (engineAS && !engineAS.isPlaying && engineAS.volume != 0)
                engineAS.Play();

            // Variables
            float vSpeed = vehicle.currentSpeed;
            float throttle = vehicle.throttle;

            // Comparing the cached gear with the vehicle's gear detects a shift. It sets one
            // direction flag and plays the gear sound once per change.
            if (vehicleGear != vehicle.currentGear)
            {
                if (vehicleGear < vehicle.currentGear)
                    changingGearUp = true;
                else
                    changingGearDown = true;

                vehicleGear = vehicle.currentGear;
                if (gearAS)
                    gearAS.Play();
            }

            // On an upshift both pitches glide down to engineMinPitch. The flag clears once both
            // are within 0.05 of it, and normal pitch tracking is skipped meanwhile. Pitch and
            // volume are only tracked when both the engine and the idle source exist.
            if (engineAS && idleAS)
            if (changingGearUp)
            {
                idleAS.pitch = Mathf.Lerp(idleAS.pitch, engineMinPitch, Time.deltaTime * gearChangeSpeedMultiplier);
                engineAS.pitch = Mathf.Lerp(engineAS.pitch, engineMinPitch, Time.deltaTime * gearChangeSpeedMultiplier);
                if (engineMinPitch + 0.05f > engineAS.pitch && engineMinPitch + 0.05f > idleAS.pitch)
                    changingGearUp = false;
            }
            else if (changingGearDown)
            {
                // On a downshift both pitches glide up to engineMaxPitch until both are within
                // 0.05 of it.
                idleAS.pitch = Mathf.Lerp(idleAS.pitch, engineMaxPitch, Time.deltaTime * gearChangeSpeedMultiplier);
                engineAS.pitch = Mathf.Lerp(engineAS.pitch, engineMaxPitch, Time.deltaTime * gearChangeSpeedMultiplier);
                if (engineMaxPitch - 0.05f < engineAS.pitch && engineMaxPitch - 0.05f < idleAS.pitch)
                    changingGearDown = false;
            }
            else
            {
                // Engine Sounds
                if (throttle > 0.05f || throttle < -0.05f)
                {
                    if (!vehicle.braking)
                    {
                        // A stopped engine restarts at volume 0, so the following frames fade it
                        // in.
                        if (!engineAS.isPlaying)
                        {
                            engineAS.volume = 0;
                            engineAS.Play();
                        }
                        else
                        {
                            engineAS.volume = Mathf.Lerp(engineAS.volume, engineVolume, Time.deltaTime * 3);
                            idleAS.volume = Mathf.Lerp(idleAS.volume, idleMinVolume, Time.deltaTime * 2);
                        }
                    }
                }
                // && binds tighter than ||, so this means either the throttle is in the dead zone
                // or the vehicle is braking. The engine fades slowly and idle returns; the engine
                // stops once below 0.05.
                if (throttle < 0.05f && throttle > -0.05f || vehicle.braking)
                {
                    engineAS.volume = Mathf.Lerp(engineAS.volume, 0, Time.deltaTime * 0.5f);
                    idleAS.volume = Mathf.Lerp(idleAS.volume, idleVolume, Time.deltaTime * 2);
                    if (engineAS.volume < 0.05f && engineAS.isPlaying)
                        engineAS.Stop();
                }

                // Calculate engine pitch
                float lowerGear = 0;
                // Pitch follows the speed's position inside the current gear band. With maxSpeed
                // 90 the band for gear 1 runs 15 to 28.125 km/h. At 21.56 km/h that is 0.5, giving
                // pitch 1.25 with the default 1 to 1.5.
                float upperGear = vehicle.gearSpeeds[vehicleGear];

                if (vehicleGear > 0)
                    lowerGear = vehicle.gearSpeeds[vehicleGear - 1];

                // In top gear the band runs from the previous gear's speed up to maxSpeed. This
                // indexes vehicleGear - 1, so it relies on at least two gears.
                if (vehicleGear + 1 == vehicle.numberOfGears)
                {
                    lowerGear = vehicle.gearSpeeds[vehicleGear - 1];
                    upperGear = vehicle.maxSpeed;
                }

                // gearPercentage is not clamped, so speeds outside the band push pitch beyond the
                // min/max range.
                float gearRange = upperGear - lowerGear;
                float gearPercentage = (vehicle.currentSpeed - lowerGear) / gearRange;

                float enginePitch = engineMinPitch + ((engineMaxPitch - engineMinPitch) * gearPercentage);

                idleAS.pitch = enginePitch + pitchShift;
                engineAS.pitch = enginePitch + pitchShift;
            }

            // Reverse Sound
            if (reverseAS && vehicle.reverse && !reverseAS.isPlaying)
                reverseAS.Play();
            // The reverse and horn sources follow the vehicle flags and are only started or
            // stopped when their state differs.
            if (reverseAS && !vehicle.reverse && reverseAS.isPlaying)
                reverseAS.Stop();

            // Horn
            if (hornAS && vehicle.horn && !hornAS.isPlaying)
                hornAS.Play();
            if (hornAS && !vehicle.horn && hornAS.isPlaying)
                hornAS.Stop();

            // Airbrake
            if (!vehicle.braking && !airBreakPlayed)
            {
                // The air hiss plays once when braking ends. airBreakPlayed starts true so nothing
                // plays before the first brake.
                if (airBreakAS)
                    airBreakAS.PlayOneShot(airBreak);
                airBreakPlayed = true;
            }
            else if (vehicle.braking)
            {
                // Any braking frame re-arms the hiss for the next release.
                airBreakPlayed = false;
            }
        }
    }
}
