/*
 * Two XML-bound lists of supply entries, one under an Items element and one under Item2s. Each has
 * a lookup by ID that scans the whole array and returns null when no entry matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.Config
{
    public class Item2Config
    {
        [XmlArray("Item2s"), XmlArrayItem("Supply2")]
        public Supply2Config[] supply2s { get; set; }

        public Supply2Config GetSupply2Config(int ID)
        {
            IEnumerable<Supply2Config> matches = from supply2 in supply2s where supply2.ID == ID select supply2;
            // SingleOrDefault throws if two entries share the same ID.
            Supply2Config item = matches.SingleOrDefault();
            return item;
        }
    }
    public class ItemConfig
    {
        [XmlArray("Items"), XmlArrayItem("Supply")]
        public SupplyConfig[] supplys { get; set; }

        public SupplyConfig GetSupplyConfig(int ID)
        {
            IEnumerable<SupplyConfig> matches = from supply in supplys where supply.ID == ID select supply;
            SupplyConfig item = matches.SingleOrDefault();
            return item;
        }
    }
}
