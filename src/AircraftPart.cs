using UnityEngine;

namespace Cytania.ProjectAircraft
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(CollisionEventDispatcher))]
    public class AircraftPart : MonoBehaviour
    {
        /// <summary>
        /// Owning craft, set by the craft's Awake before collisions.
        /// </summary>
        public Aircraft Aircraft { get; set; }
    }
}
