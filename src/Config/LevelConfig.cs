/*
 * Holds one level's settings, read from XML attributes and a Waves array, plus a runtime table
 * that groups enemy action items by enemy ID. Add fills that table, GetEnemyByID reads it,
 * returning null for an unknown ID, and Clear empties it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.Config
{
    public class LevelConfig
    {
        /// <summary>
        /// Keyed by enemy ID; each value gathers the action items added for that ID, in call order.
        /// </summary>
        private Dictionary<int, EnemyAction> mItems;

        public LevelConfig()
        {
            SUPEX = string.Empty;

            nEnemyTotal = 0;
            nEnemyDead = 0; 

            mItems = new Dictionary<int, EnemyAction>();
        }

        //wave
        [XmlArray("Waves"), XmlArrayItem("Wave")]
        public WaveConfig[] Waves { get; set; }
        [XmlAttribute("LevelTime")]
        public float LevelTime { get; set; }
        [XmlAttribute("ID")]
        public int ID { get; set; }
        [XmlAttribute("Score")]
        public int Score { get; set; }
        [XmlAttribute("Mode")]
        public string Mode { get; set; }

        //敌机生成模式
        [XmlAttribute("SUPEX")]
        public string SUPEX { get; set; }
		
		public List<GroupConfig> mEnemyList = new List<GroupConfig>();
		
		//有多少个敌人？
		public int nEnemyTotal { get; set; }
        public int nEnemyDead { get; set; }

        public void Clear()
        {
            while (mItems.Count > 0)
            {
                // Removes one entry per pass and breaks at once, because changing the dictionary
                // would break a running foreach. The outer loop then starts a fresh enumeration,
                // and each action's own list is emptied before the entry is dropped.
                foreach (KeyValuePair<int, EnemyAction> kv in mItems)
                {
                    EnemyAction action =kv.Value;
                    action.EnemyActionList.Clear();
                    mItems.Remove(kv.Key);

                    break;
                }
            }

            mItems.Clear();
        }

        public void Add(int nEnemyID, EnemyActionItem eai)
        {
            // The first item for an ID creates its EnemyAction; later items for that ID are
            // appended to it.
            if (mItems.ContainsKey(nEnemyID))
            {
                mItems[nEnemyID].EnemyActionList.Add(eai);
            }
            else 
            {
                EnemyAction action = new EnemyAction();
                action.nEnemyID = nEnemyID;
                action.EnemyActionList.Add(eai);
                mItems.Add(nEnemyID, action);
            }
        }

        public EnemyAction GetEnemyByID(int nID)
        {
            if (mItems.ContainsKey(nID))
            {
                return mItems[nID];
            }

            return null;
        }
    }
}
