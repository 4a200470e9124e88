// Stand-in for the game engine's built-in components (UnityEngine): camera, rigid body, colliders,
// joints, renderer, animation, text and audio. They hold their settings; physics, rendering and
// sound are not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        // The first active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.Active())
                {
                    Camera c = g.GetComponent<Camera>();
                    if (g.tag == "MainCamera" && c && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public Vector3 centerOfMass;
        public bool isKinematic;

        // Changes the velocity by force / mass over one fixed step.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // Unlike Unity, the position is ignored here, so pushing off the centre of mass gives
            // no torque or angular velocity, and the velocity changes at once rather than in the
            // next physics step.
            velocity = velocity + force / mass * Time.fixedDeltaTime;
        }
    }

    // A box collider: axis-aligned bounds of the given size around the transform.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        // The ground under the wheel within radius + suspensionDistance, leaving out the wheel's
        // own vehicle.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            RaycastHit ray;
            Transform root = transform;
            while (root.parent != null) root = root.parent;
            if (!Physics.Cast(transform.position, -transform.up, out ray, radius + suspensionDistance, -1, root)) return false;
            hit.point = ray.point;
            return true;
        }
    }

    public class CharacterController : Collider
    {
        public bool SimpleMove(Vector3 speed)
        {
            // Unity's SimpleMove drops the y speed, adds gravity, stops at colliders and returns
            // whether the controller is grounded; this stub moves by the whole speed with no
            // collision and always returns true.
            transform.position = transform.position + speed * Time.deltaTime;
            return true;
        }
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public class ConfigurableJoint : Component
    {
        public Vector3 anchor;
        public Vector3 axis;
        public Vector3 secondaryAxis;
        public Rigidbody connectedBody;
        public ConfigurableJointMotion xMotion, yMotion, zMotion;
        public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
        public SoftJointLimit lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;

        public bool Play(string clip) { playing = clip; return true; }
        public AnimationState this[string clip]
        {
            get
            {
                // A clip that was never added gets a new state here, and Play always returns true;
                // Unity gives null and false for a missing clip.
                if (!states.ContainsKey(clip)) states[clip] = new AnimationState();
                return states[clip];
            }
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        public float pitch = 1;
        public float minDistance = 1;
        public float maxDistance = 500;
        public float dopplerLevel = 1;
        public bool isPlaying;
        public int oneShots;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { oneShots++; }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }
}
