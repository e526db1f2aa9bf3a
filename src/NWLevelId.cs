using UnityEngine;
using Cytania.ProjectAircraft;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Carries a level id and name as plain properties; name hides the name inherited from Object.
    /// </summary>
    public class NWLevelId : MonoBehaviour
    {

        public int id
        {
            get;
            set;
        }

        public string name
        {
            get;
            set;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
