// Stand-in for Unity's physics (PhysX): bodies without gravity, a simple wheeled drive, box overlaps sending trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public Vector3 centerOfMass;
        public bool freezeRotation;
        public bool detectCollisions = true;
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] internal Vector3 m_Force;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force)
        {
            m_Force += force;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The nearest Rigidbody on this object or a parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // World-space bounding box; false when the collider has no box shape.
        internal virtual bool GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool GetBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3(
                    (i & 1) == 0 ? -size.x / 2 : size.x / 2,
                    (i & 2) == 0 ? -size.y / 2 : size.y / 2,
                    (i & 4) == 0 ? -size.z / 2 : size.z / 2);
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return true;
        }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };

        // There is no ground to leave.
        public bool isGrounded { get { return true; } }

        // Turns per minute that the body's speed along its forward gives a wheel of this radius.
        public float rpm
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                if (body == null || radius <= 0f) return 0f;
                float speed = Vector3.Dot(body.velocity, body.transform.forward);
                return speed / (2f * (float)Math.PI * radius) * 60f;
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }

        internal Collision(Collider other)
        {
            collider = other;
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int s_Next = 8;

        // Unity's built-in layers keep their numbers; any other name gets the next free user layer.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer;
            if (s_Layers.TryGetValue(layerName, out layer)) return layer;
            if (s_Next > 31) return -1;
            s_Layers[layerName] = s_Next;
            return s_Next++;
        }
    }

    public static class Physics
    {
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return (ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2))
                    || (ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1)
                    ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        sealed class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min, max;
        }

        static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>(new PairComparer());
        static readonly bool[,] s_IgnoredLayers = new bool[32, 32];
        // Pairs overlapping after the last step, with whether the pair was a trigger contact.
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) s_Ignored.Add((collider1, collider2));
            else s_Ignored.Remove((collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
            s_IgnoredLayers[layer1, layer2] = ignore;
            s_IgnoredLayers[layer2, layer1] = ignore;
        }

        // There is no scene geometry to hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        internal static void ResetState()
        {
            s_Ignored.Clear();
            Array.Clear(s_IgnoredLayers);
            s_Contacts.Clear();
        }

        internal static void Step(float dt)
        {
            MoveBodies(dt);
            FindContacts();
        }

        static void MoveBodies(float dt)
        {
            Dictionary<Rigidbody, List<WheelCollider>> wheels = new Dictionary<Rigidbody, List<WheelCollider>>();
            foreach (WheelCollider wheel in Engine.FindAll<WheelCollider>(true))
            {
                if (!wheel.enabled) continue;
                Rigidbody owner = wheel.attachedRigidbody;
                if (owner == null) continue;
                List<WheelCollider> list;
                if (!wheels.TryGetValue(owner, out list)) wheels[owner] = list = new List<WheelCollider>();
                list.Add(wheel);
            }

            foreach (Rigidbody body in Engine.FindAll<Rigidbody>(true))
            {
                Vector3 force = body.m_Force;
                body.m_Force = Vector3.zero;
                if (body.isKinematic)
                {
                    body.velocity = Vector3.zero;
                    continue;
                }
                float mass = body.mass > 0f ? body.mass : 1f;
                Vector3 v = body.velocity + force / mass * dt;

                List<WheelCollider> bodyWheels;
                if (wheels.TryGetValue(body, out bodyWheels))
                {
                    // The wheels grip: the speed is turned to point along forward (backward if the body was
                    // going backward); torque drives it and brakes stop it.
                    Vector3 forward = body.transform.forward;
                    float speed = Vector3.Dot(v, forward) < 0f ? -v.magnitude : v.magnitude;
                    float brake = 0f;
                    foreach (WheelCollider wheel in bodyWheels)
                    {
                        if (wheel.radius <= 0f) continue;
                        speed += wheel.motorTorque / wheel.radius / mass * dt;
                        brake += Math.Abs(wheel.brakeTorque) / wheel.radius / mass * dt;
                    }
                    speed = speed > 0f ? Math.Max(0f, speed - brake) : Math.Min(0f, speed + brake);
                    v = forward * speed;
                }

                v *= Math.Max(0f, 1f - body.drag * dt);
                body.velocity = v;
                body.transform.position = body.transform.position + v * dt;
            }
        }

        static void FindContacts()
        {
            s_Ignored.RemoveWhere(p => !Engine.IsAlive(p.Item1) || !Engine.IsAlive(p.Item2));
            List<Shape> shapes = new List<Shape>();
            foreach (Collider c in Engine.FindAll<Collider>(true))
            {
                if (!c.enabled || c is WheelCollider) continue;
                Shape s = new Shape { collider = c, body = c.attachedRigidbody };
                if (s.body != null && !s.body.detectCollisions) continue;
                if (!c.GetBounds(out s.min, out s.max)) continue;
                shapes.Add(s);
            }

            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>(new PairComparer());
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape b = shapes[j];
                    if (a.body == null && b.body == null) continue;
                    if (ReferenceEquals(a.body, b.body)) continue;
                    if (!Overlap(a, b)) continue;
                    if (IsIgnored(a.collider, b.collider)) continue;
                    now[(a.collider, b.collider)] = a.collider.isTrigger || b.collider.isTrigger;
                }
            }

            Dictionary<(Collider, Collider), bool> before = s_Contacts;
            s_Contacts = now;

            // Exits only for pairs that are still both present and merely moved apart.
            List<(Collider, Collider)> exits = new List<(Collider, Collider)>();
            HashSet<Collider> present = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
            foreach (Shape s in shapes) present.Add(s.collider);
            foreach (KeyValuePair<(Collider, Collider), bool> pair in before)
            {
                if (now.ContainsKey(pair.Key) || !pair.Value) continue;
                Collider a = pair.Key.Item1, b = pair.Key.Item2;
                if (!present.Contains(a) || !present.Contains(b) || IsIgnored(a, b)) continue;
                if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                exits.Add(pair.Key);
            }

            foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
            {
                // A pair whose kind changed (a trigger made solid) starts a new contact.
                bool wasTrigger;
                if (before.TryGetValue(pair.Key, out wasTrigger) && wasTrigger == pair.Value) continue;
                Collider a = pair.Key.Item1, b = pair.Key.Item2;
                if (pair.Value)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }

            foreach ((Collider, Collider) key in exits)
            {
                Engine.Send(key.Item1.gameObject, "OnTriggerExit", key.Item2);
                Engine.Send(key.Item2.gameObject, "OnTriggerExit", key.Item1);
            }
        }

        static bool Overlap(Shape a, Shape b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x
                && a.min.y < b.max.y && b.min.y < a.max.y
                && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        static bool IsIgnored(Collider a, Collider b)
        {
            if (s_Ignored.Contains((a, b))) return true;
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return la >= 0 && la < 32 && lb >= 0 && lb < 32 && s_IgnoredLayers[la, lb];
        }
    }
}
