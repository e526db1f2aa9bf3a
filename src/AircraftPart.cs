using UnityEngine;

namespace Cytania.ProjectAircraft
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(CollisionEventDispatcher))]
    public class AircraftPart : MonoBehaviour
    {
        /// <summary>
        /// Owning craft. Pickups read it from Enemy-tagged parts without a null check, so set it
        /// before collisions.
        /// </summary>
        public Aircraft Aircraft { get; set; }
    }
}
