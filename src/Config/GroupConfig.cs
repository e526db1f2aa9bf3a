using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.Config
{
    /// <summary>
    /// One group of a wave: the enemies it brings in once the level time reaches GroupSpawnTime.
    /// </summary>
    public class GroupConfig
    {
        [XmlAttribute("GroupSpawnTime")]
        public float GroupSpawnTime { get; set; }

        [XmlArray("Enemies"), XmlArrayItem("Enemy")]
        public EnemyConfig[] Enemies { get; set; }
    }
}
