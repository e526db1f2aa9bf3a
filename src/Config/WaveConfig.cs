/*
 * An XML-mapped wave of enemy groups with timing attributes. GetGroupConfig lists the groups that
 * spawn at or after a given time, earliest first.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Cytania.ProjectAircraft.Config {
	public class WaveConfig {

		private WaveConfig(){
			nState=0;
		}
		[XmlArray("Groups"), XmlArrayItem("Group")]
		public GroupConfig[] Groups {get;set;}
		[XmlAttribute("WaveSpawnTime")]
		public float WaveSpawnTime {get;set;}

		[XmlAttribute("CoolDownTime")]
		public float CoolDownTime {get ;set;}

		[XmlAttribute("ID")]
		public int ID {get ;set;}

		[XmlAttribute("IntTime")]
		public float IntTime {get ;set;}

		[XmlAttribute("Count")]
		public int Count {get ;set;}

		public int nState {get; set;} // 0=正常游戏状态，1=读取运行态

		/// <summary>
		/// The query is lazy, so the filter and sort rerun on each enumeration. With groups at 2, 5
		/// and 9 and querytime 5, it yields 5 then 9.
		/// </summary>
		public IEnumerable<GroupConfig> GetGroupConfig(float querytime) {
			var q = from mygroup in Groups
					where mygroup.GroupSpawnTime >= querytime
			        orderby mygroup.GroupSpawnTime
					select mygroup;
			return q.AsEnumerable();
		}
	}

}
