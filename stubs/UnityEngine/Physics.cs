// Stand-in for the Unity engine's physics parts: Collider, BoxCollider, Rigidbody (triggers are found in World each frame).
namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // The world-space box: centred on the position, size times the scale.
        public Bounds bounds
        {
            get
            {
                Vector3 sz = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(sz.x), Mathf.Abs(sz.y), Mathf.Abs(sz.z)));
            }
        }
    }

    public class Rigidbody : Component { }
}
