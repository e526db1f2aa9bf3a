/*
 * Describes monster types loaded from XML and turns their stored color strings into Unity colors.
 * MonsterConfig holds the full array and finds one entry by ID, returning null for an unknown ID.
 * GetColor on an entry reads either the body color or the unatk color, each paired with its own
 * alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using System.Globalization;

namespace Cytania.ProjectAircraft.Config
{
    public class MonItemConfig
    {
        /// <summary>
        /// Starting values: health 1, score 100, damage 1. The color strings and alphas are not set
        /// here.
        /// </summary>
        private MonItemConfig()
        {
            this.ID = 0;
            this.name = string.Empty;
            this.index = 0;
            this.health = 1;
            this.score = 100;
            this.damage = 1;
            this.fxparam = 0;
        }

        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlElement("name")]
        public string name { get; set; }

        [XmlElement("index")]
        public int index { get; set; }

        [XmlElement("color")]
        public string color { get; set; }
        
        [XmlElement("alpha")]
        public float alpha { get; set; }

        [XmlElement("unatk_color")]
        public string unatk_color { get; set; }

        [XmlElement("unatk_alpha")]
        public float unatk_alpha { get; set; }

        [XmlElement("health")]
        public int health { get; set; }

        [XmlElement("score")]
        public int score { get; set; }

        [XmlElement("damage")]
        public int damage { get; set; }

        [XmlElement("fxparam")]
        public int fxparam { get; set; }

        /// <summary>
        /// The color strings are "r,g,b" float lists, and the alpha comes from the separate field.
        /// Fewer than three parts falls back to the default. Non-numeric parts make float.Parse
        /// throw.
        /// </summary>
        public Color GetColor(bool bBody)
        {
            // When bBody is true, color and alpha are read; when false, unatk_color and
            // unatk_alpha are read.
            if (bBody)
            {
                //xxx, ccc, ddd
                string[] rgb = color.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
                // Empty entries were dropped by the split, so "1,,0,0.5" still counts as three
                // parts. Any parts past the third are ignored.
                if (rgb.Length >= 3)
                {
                    // Example: color "0.5,1,0" with alpha 0.8 gives Color(0.5, 1, 0, 0.8).
                    Color cl = new Color(float.Parse(rgb[0], CultureInfo.InvariantCulture), float.Parse(rgb[1], CultureInfo.InvariantCulture), float.Parse(rgb[2], CultureInfo.InvariantCulture), alpha);
                    return cl;
                }
            }
            else
            {
                string[] rgb = unatk_color.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
                if (rgb.Length >= 3)
                {
                    Color cl = new Color(float.Parse(rgb[0], CultureInfo.InvariantCulture), float.Parse(rgb[1], CultureInfo.InvariantCulture), float.Parse(rgb[2], CultureInfo.InvariantCulture), unatk_alpha);
                    return cl;
                }
            }

            return new Color(255f, 255f, 255f, 255f);
        }
    }

    public class MonsterConfig
    {
        [XmlArray("Monsters"), XmlArrayItem("MonItem")]
        public MonItemConfig[] monitems { get; set; }

        public MonItemConfig GetMonItemConfig(int ID)
        {
            // Uses the same ID scan as the supply lookups: null when nothing matches, and an
            // exception when two monsters share an ID.
            IEnumerable<MonItemConfig> matches = from monitem in monitems where monitem.ID == ID select monitem;
            MonItemConfig item = matches.SingleOrDefault();
            return item;
        }
    }
}
