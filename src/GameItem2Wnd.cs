/*
 * Keeps a panel of Item2Select entries refreshed. Start subscribes onUpdateItem2 to the static
 * Item2Select.onUpdateItem2 event and shows the panel. Each time that event is raised, the handler
 * reactivates the panel and calls Refresh on every entry in Item2Array.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameItem2Wnd : MonoBehaviour
    {

        public GameObject Panel;
        public Item2Select[] Item2Array;
        // Use this for initialization
        public void Start()
        {
            Item2Select.onUpdateItem2 += new System.Action(this.onUpdateItem2);

            if (Panel != null)
            {
                Panel.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void onUpdateItem2()
        {
            if (Panel != null)
            {
                Panel.SetActive(true);
                // Item2Array is walked only when Panel is assigned, and every entry must be
                // non-null.
                for (int i = 0; i < Item2Array.Length; i++)
                {
                    Item2Array[i].Refresh();
                }
            }
        }
    }
}
