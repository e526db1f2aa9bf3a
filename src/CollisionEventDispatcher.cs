using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Sits beside an AircraftPart and hands the part's triggers to the craft that owns it.
    /// </summary>
    public class CollisionEventDispatcher : MonoBehaviour
    {
        protected void OnTriggerEnter(Collider other)
        {
            GetComponent<AircraftPart>().Aircraft.OnPartTriggerEnter(other);
        }
    }
}
