using UnityEngine;
using Cytania.ProjectAircraft;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Holds gun labels and strength sprites for the weapon panel.
    /// </summary>
    public class NWWeaponPanel : MonoBehaviour
    {
        UILabel[] GunLabels;
        UISprite[] GunStrengths;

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
