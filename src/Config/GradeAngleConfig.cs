using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.AI
{
    /// <summary>
    /// One shot of a weapon part at a gun grade: its angle in degrees from straight ahead and the
    /// missile AI it flies with. It is meant for WeaponParam as weapon_anglearray[angle] = 1 and
    /// weapon_aiarray[angle] = ai, one entry per degree 0..359.
    /// </summary>
    public class GradeAngleConfig
    {
        [XmlAttribute("grade")]
        public int grade { get; set; }
        [XmlAttribute("angle")]
        public int angle { get; set; }
        [XmlAttribute("ai")]
        public int ai { get; set; }
    }
}
