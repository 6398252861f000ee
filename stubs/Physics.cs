// Stand-in for UnityEngine's physics components, plain: bodies move by their velocity with gravity
// down to the ground plane y = 0. There is no collision detection: the host sends OnTriggerEnter,
// OnTriggerStay, OnTriggerExit and OnCollisionEnter with SendMessage, as physics would.
namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        /// <summary>A force acts for one 0.02 s step on a body of mass 1.</summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }

        internal void Step(float dt)
        {
            velocity.y -= 9.81f * dt;
            Vector3 p = transform.position + velocity * dt;
            if (p.y <= 0 && velocity.y < 0) { p.y = 0; velocity.y = 0; }
            transform.position = p;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get { return transform.position.y <= 0; } }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            if (p.y < 0) p.y = 0;
            transform.position = p;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}
