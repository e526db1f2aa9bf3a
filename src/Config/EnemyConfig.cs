using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.Config
{
    /// <summary>
    /// One enemy of a group: its monster (MonsterConfig ID), where it enters, how fast it flies,
    /// how often it fires (0 = never) and the supply it drops (ItemConfig ID, -1 = none).
    /// </summary>
    public class EnemyConfig
    {
        public EnemyConfig()
        {
            SUP = -1;
        }

        [XmlAttribute("nSortNO")]
        public int nSortNO { get; set; }
        [XmlAttribute("MonsterID")]
        public int MonsterID { get; set; }
        [XmlAttribute("x")]
        public float x { get; set; }
        [XmlAttribute("y")]
        public float y { get; set; }
        [XmlAttribute("Speed")]
        public float Speed { get; set; }
        [XmlAttribute("FireTime")]
        public float FireTime { get; set; }
        [XmlAttribute("SUP")]
        public int SUP { get; set; }
    }
}
