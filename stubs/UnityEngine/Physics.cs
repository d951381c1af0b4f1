// Stand-in for the engine (UnityEngine): physics-lite. Bodies move by their velocities when the
// game steps Physics.Simulate; there is no gravity and no collision, so the engine's trigger
// calls (OnTriggerEnter/Exit) come from tests only.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        Vector3 force;

        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            // Writes the transform at once, whereas Unity applies a position set on a Rigidbody to
            // the transform only after the next physics step.
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse)
                velocity = velocity + force / mass;
            else
                this.force = this.force + force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        internal void Step(float dt)
        {
            Vector3 v = velocity + force / mass * dt;
            force = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            position = position + v * dt;
            float angle = angularVelocity.magnitude * dt;
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angle > 0)
            {
                Vector3 axis = angularVelocity.normalized * Mathf.Sin(angle / 2);
                rotation = new Quaternion(axis.x, axis.y, axis.z, Mathf.Cos(angle / 2)) * rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public static class Physics
    {
        /// <summary>Moves every non-kinematic body of an active object by step seconds.</summary>
        public static void Simulate(float step)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Rigidbody body in go.GetComponents<Rigidbody>())
                        if (!body.isKinematic)
                            body.Step(step);
        }

        /// <summary>There are no collisions here, so there is nothing to ignore.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
        }

        /// <summary>
        /// The ignore argument is not read; in Unity, this overload with ignore false turns
        /// collisions between the two layers back on.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }
}
