/*
 * Keeps an array of GameObjects and calls the empty InitUI twice, once in Start and once on the
 * first Update, with bFirst stopping later calls.
 */
using UnityEngine;
using Cytania.ProjectAircraft;


namespace Cytania.ProjectAircraft
{
    public class NWShopTitle : MonoBehaviour
    {

        public GameObject[] GOArray;
        private bool bFirst = true;

        // Use this for initialization
        void Start()
        {
            InitUI();
        }

        public void InitUI()
        {
        }

        public void Update()
        {
            if (bFirst)
            {
                InitUI();
                bFirst = false;
            }
        }
    }
}
