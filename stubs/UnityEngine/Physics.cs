// Stand-in for the game engine's physics (UnityEngine): bodies and joints hold their settings and
// simulate nothing; box colliders overlap as boxes, for trigger messages and Physics.CheckBox.
// There is no ground, so Physics.Raycast finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world-aligned box around this collider: its centre and half extents.
        internal (Vector3, Vector3) WorldBox() => Physics.Box(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale) * 0.5f, transform.rotation);
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layer_name)
        {
            if (!names.Contains(layer_name)) names.Add(layer_name);
            return names.IndexOf(layer_name);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max_distance, int layer_mask)
        {
            hit = new RaycastHit();
            return false;
        }

        public static bool CheckBox(Vector3 center, Vector3 half_extents, Quaternion orientation)
        {
            (Vector3, Vector3) box = Box(center, half_extents, orientation);
            return Colliders().Any(c => Overlap(box, c.WorldBox()));
        }

        // Sends OnTriggerStay both ways for every overlapping pair in which one is a trigger.
        internal static void TriggerStep()
        {
            BoxCollider[] colliders = Colliders().ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.WorldBox(), b.WorldBox()))
                    {
                        Engine.Send(a.gameObject, "OnTriggerStay", new object[] { b });
                        Engine.Send(b.gameObject, "OnTriggerStay", new object[] { a });
                    }
                }
            }
        }

        internal static (Vector3, Vector3) Box(Vector3 center, Vector3 half, Quaternion rotation)
        {
            Vector3 ax = rotation * new Vector3(half.x, 0, 0), ay = rotation * new Vector3(0, half.y, 0), az = rotation * new Vector3(0, 0, half.z);
            return (center, new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z)));
        }

        static bool Overlap((Vector3 c, Vector3 h) a, (Vector3 c, Vector3 h) b) =>
            Math.Abs(a.c.x - b.c.x) <= a.h.x + b.h.x && Math.Abs(a.c.y - b.c.y) <= a.h.y + b.h.y && Math.Abs(a.c.z - b.c.z) <= a.h.z + b.h.z;

        static IEnumerable<BoxCollider> Colliders() =>
            GameObject.all.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<BoxCollider>().Where(c => c.enabled && !c.destroyed).ToArray();
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enableCollision;
    }

    public class HingeJoint : Joint
    {
        public JointSpring spring;
        public JointLimits limits;
    }

    public class SpringJoint : Joint { }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
        public SoftJointLimit angularZLimit;
    }
}
