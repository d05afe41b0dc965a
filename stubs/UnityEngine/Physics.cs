// Stand-in for the Unity engine: plain physics. Bodies fall and move by their velocity; a body with its
// own collider is a sphere of half its x scale that meets boxes (unit cubes, scaled and turned).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal HashSet<Collider> touching = new HashSet<Collider>();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    static class Physics
    {
        const float Gravity = -9.81f;

        internal static void Step(float dt)
        {
            var live = GameObject.all.Where(g => g.activeInHierarchy).ToList();
            var boxes = live.SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            foreach (Rigidbody body in live.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                // Gravity is added to every body on every step. Unity applies it only while
                // useGravity is on, and this stub has no such switch.
                Vector3 v = body.velocity + new Vector3(0, Gravity * dt, 0);
                RigidbodyConstraints f = body.constraints;
                v = new Vector3(Free(f, RigidbodyConstraints.FreezePositionX) * v.x, Free(f, RigidbodyConstraints.FreezePositionY) * v.y,
                    Free(f, RigidbodyConstraints.FreezePositionZ) * v.z);
                body.velocity = v;
                body.transform.position += v * dt;
                Collider own = body.GetComponent<Collider>();
                if (own != null && own.enabled)
                {
                    Meet(body, boxes.Where(c => c.gameObject != body.gameObject));
                }
            }
        }

        static float Free(RigidbodyConstraints f, RigidbodyConstraints axis) => (f & axis) == 0 ? 1 : 0;

        // New touches send OnCollisionEnter to the body's scripts; a body still moving into a box stops on it.
        static void Meet(Rigidbody body, IEnumerable<BoxCollider> boxes)
        {
            Transform t = body.transform;
            // Whatever collider the body has, this stub treats it as a sphere of half its x scale
            // and meets only box colliders. Unity shapes each collider by its own type and size.
            float radius = t.lossyScale.x / 2;
            var now = new HashSet<Collider>();
            foreach (BoxCollider box in boxes)
            {
                Transform b = box.transform;
                Vector3 half = b.lossyScale / 2;
                Vector3 local = Transform.Turn(t.position - b.position, b.eulerAngles, -1);
                var near = new Vector3(Clamp(local.x, half.x), Clamp(local.y, half.y), Clamp(local.z, half.z));
                float distance = (local - near).magnitude;
                if (distance >= radius)
                {
                    continue;
                }
                now.Add(box);
                if (!body.touching.Contains(box))
                {
                    var hit = new Collision { gameObject = box.gameObject };
                    foreach (MonoBehaviour script in body.gameObject.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
                    {
                        // Only the moving body's scripts get OnCollisionEnter here. Unity also
                        // sends it to the other object's scripts.
                        Engine.Send(script, "OnCollisionEnter", hit);
                    }
                }
                Vector3 normal = distance > 0 ? Transform.Turn((local - near) / distance, b.eulerAngles, 1) : Vector3.up;
                float into = Vector3.Dot(body.velocity, normal);
                if (into < 0)
                {
                    body.velocity -= normal * into;
                    t.position += normal * (radius - distance);
                }
            }
            body.touching = now;
        }

        static float Clamp(float v, float half) => v < -half ? -half : v > half ? half : v;
    }
}
