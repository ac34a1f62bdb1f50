// Stand-in for Unity's 3D colliders (UnityEngine): Collider, BoxCollider and ControllerColliderHit as plain data;
// nothing here takes part in 3D physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
    }
}
