// Plain stand-in for the Unity engine's physics, written from this project's calls: spheres and
// axis-aligned boxes, rigidbodies that move by their velocity, rays, overlaps and contacts. No gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This throws NullReferenceException when no collider is set and ignores any rigidbody.
        /// Unity's returns the rigidbody's transform if there is one, else the collider's, else
        /// null.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public abstract class Collider : Behaviour
    {
        /// <summary>
        /// This is always the transform's position, because these colliders have no center offset
        /// as Unity's do.
        /// </summary>
        internal Vector3 worldCenter { get { return transform.position; } }
        internal abstract Vector3 ClosestPoint(Vector3 point);
        // Distance along the ray to where it enters; a ray starting inside does not hit.
        internal abstract bool Raycast(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 d = point - worldCenter;
            return d.magnitude <= worldRadius ? point : worldCenter + d.normalized * worldRadius;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 m = ray.origin - worldCenter;
            float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - worldRadius * worldRadius;
            distance = -b - (float)Math.Sqrt(Math.Max(0, b * b - c));
            return c > 0 && b < 0 && b * b >= c;
        }
    }

    /// <summary>
    /// This box stays aligned with the world axes whatever the transform's rotation, unlike Unity's
    /// boxes, which turn with it.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        Vector3 half { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2; } }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = worldCenter, h = half;
            return new Vector3(Math.Max(c.x - h.x, Math.Min(c.x + h.x, point.x)),
                               Math.Max(c.y - h.y, Math.Min(c.y + h.y, point.y)),
                               Math.Max(c.z - h.z, Math.Min(c.z + h.z, point.z)));
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 c = worldCenter, h = half;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, e = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (Math.Abs(o[i]) > e[i])
                        near = float.PositiveInfinity;
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // There is no mass here: Force adds force × deltaTime and Impulse adds the force as
            // is. Unity divides both by the body's mass and uses the fixed time step for Force.
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

        /// <summary>
        /// This sets the position at once, while Unity's moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public static class Physics
    {
        static HashSet<int> ignoredLayers = new HashSet<int>();
        static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore)
                ignoredLayers.Add(key);
            else
                ignoredLayers.Remove(key);
        }

        static bool Ignored(GameObject a, GameObject b) { return ignoredLayers.Contains(Math.Min(a.layer, b.layer) * 32 + Math.Max(a.layer, b.layer)); }

        static Collider[] Colliders()
        {
            return Engine.components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// The mask −1 includes every layer, while Unity's default skips the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }

        // The nearest hit on a layer in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in Colliders())
            {
                float d;
                if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Raycast(ray, out d) && d <= hitInfo.distance)
                    hitInfo = new RaycastHit { distance = d, point = ray.origin + ray.direction * d, collider = c };
            }
            return (object)hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();
        }

        // A contact needs a sphere on one side.
        static bool Touching(Collider a, Collider b)
        {
            SphereCollider s = b as SphereCollider;
            if ((object)s == null)
            {
                s = a as SphereCollider;
                a = b;
            }
            return (object)s != null && Vector3.Distance(a.ClosestPoint(s.worldCenter), s.worldCenter) <= s.worldRadius;
        }

        // Moves each rigidbody by its velocity; a collider that first touches another sends
        // OnCollisionEnter to both sides, unless their layers ignore each other.
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToArray())
            {
                body.transform.position += body.velocity * deltaTime;
                foreach (Collider own in body.gameObject.components.OfType<Collider>().Where(c => c.enabled).ToArray())
                    foreach (Collider other in Colliders())
                    {
                        if (other.gameObject == own.gameObject || Ignored(own.gameObject, other.gameObject))
                            continue;
                        Tuple<Collider, Collider> pair = Tuple.Create(own, other), reverse = Tuple.Create(other, own);
                        if (!Touching(own, other))
                        {
                            contacts.Remove(pair);
                            contacts.Remove(reverse);
                        }
                        else if (!contacts.Contains(reverse) && contacts.Add(pair) && !Engine.destroyQueue.Contains(body.gameObject))
                        {
                            foreach (Component c in own.gameObject.components.ToArray())
                                Engine.Send(c, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                            foreach (Component c in other.gameObject.components.ToArray())
                                Engine.Send(c, "OnCollisionEnter", new Collision { gameObject = own.gameObject });
                        }
                    }
            }
        }
    }
}
