/*
 * Holds the XML-mapped data for one player's save, per-level results, the item drop tables, and
 * weapon and weapon-part definitions. XmlSerializer fills these classes, and their methods then
 * work on the loaded values. Player grades are kept as comma-separated strings that the Get/Set
 * grade methods split and rebuild. SupplyConfig collects enemy groups by weight through Add, and
 * GenSub then spreads nItemTotal drops across those groups, clearing SUP on each enemy that gets
 * no drop. For GenSub to do anything, groups must be added and nItemTotal set first. Weapon items
 * find their parts through the weapon-part table held in GameState.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.AI;
using System.Xml.Serialization;
using System;
using System.Globalization;

namespace Cytania.ProjectAircraft.Config
{
	#region Save Data Local

	/// <summary>
	/// A player's saved progress: XML-mapped properties, plus plain public fields that
	/// XmlSerializer also writes under their own names.
	/// </summary>
	public class PlayerConfig
	{
		/// <summary>
		/// XmlSerializer runs this parameterless constructor before it reads elements, so these
		/// defaults remain only for elements missing from the saved XML. Strings start null, so
		/// itemgrade and weapongrade must be set before their grade methods run, or Split throws
		/// NullReferenceException.
		/// </summary>
		public PlayerConfig ()
		{
			newplayer = -2;
			LastElaspedTime = 0.0f;
			CurtElaspedTime = 0.0f;
			newplayer_state2 = -1;
			bStar3 = true;
			weapon_grade = 0;
			WeaponArraySize = 0;
			soundon = 1;
			musicon = 1;
		}
		[XmlAttribute("name")]
		public string name {get;set;}
		[XmlElement("lives")]
		public int lives {get;set;}
		[XmlElement("liveslot")]
		public int liveslot {get;set;}
		[XmlElement("livesceiling")]
		public int livesceiling {get;set;}
		[XmlElement("health")]
		public int health {get;set;}
		[XmlElement("healthceiling")]
		public int healthceiling {get;set;}
		[XmlElement("score")]
		public int score {get; set;}
		[XmlElement("coins")]
		public int coins {get; set;}
		[XmlElement("levelfinish")]
		public int levelfinish {get; set;}
		[XmlElement("levelcur")]
		public int levelcur {get; set;}
		[XmlElement("newplayer")]
		public int newplayer {get; set;}
		[XmlElement("soundon")]
		public int soundon {get; set;}
		[XmlElement("musicon")]
		public int musicon {get; set;}

		[XmlElement("shieldtime")]
		public float shieldtime {get; set;}
		[XmlElement("shieldalerttime")]
		public float shieldalerttime {get; set;}
		[XmlElement("firepowertime")]
		public float firepowertime {get; set;}
		[XmlElement("slowdowntime")]
		public float slowdowntime {get; set;}
		[XmlElement("slowdowngrade")]
		public float slowdowngrade {get; set;}
		[XmlElement("bombs")]
		public int bombs {get; set;}
		[XmlElement("bombs_param")]
		public int bombs_param {get; set;}
		[XmlElement("bombs_ceiling")]
		public int bombs_ceiling {get; set;}
		[XmlElement("battery")]
		public int battery {get; set;}
		[XmlElement("battery_param")]
		public int battery_param {get; set;}
		[XmlElement("battery_ceiling")]
		public int battery_ceiling {get; set;}
		[XmlElement("mushroom")]
		public int mushroom {get; set;}
		[XmlElement("mushroom_param")]
		public int mushroom_param {get; set;}
		[XmlElement("mushroom_ceiling")]
		public int mushroom_ceiling {get; set;}
		[XmlElement("addhealth")]
		public int addhealth {get; set;}
		[XmlElement("addhealth_param")]
		public int addhealth_param {get; set;}
		[XmlElement("addhealth_ceiling")]
		public int addhealth_ceiling {get; set;}
		[XmlElement("addshield")]
		public int addshield {get; set;}
		[XmlElement("addshield_param")]
		public int addshield_param {get; set;}
		[XmlElement("addshield_ceiling")]
		public int addshield_ceiling {get; set;}
		[XmlElement("baoji50")]
		public int baoji50 {get; set;}
		[XmlElement("baoji50_param")]
		public int baoji50_param {get; set;}
		[XmlElement("baoji50_ceiling")]
		public int baoji50_ceiling {get; set;}
		[XmlElement("shanghai75")]
		public int shanghai75 {get; set;}
		[XmlElement("shanghai75_param")]
		public int shanghai75_param {get; set;}
		[XmlElement("shanghai75_ceiling")]
		public int shanghai75_ceiling {get; set;}
		[XmlElement("coins2x")]
		public int coins2x {get; set;}
		[XmlElement("coins2x_param")]
		public int coins2x_param {get; set;}
		[XmlElement("coins2x_ceiling")]
		public int coins2x_ceiling {get; set;}
		[XmlElement("bigbombs")]
		public int bigbombs {get; set;}
		[XmlElement("bigbombsceiling")]
		public int bigbombsceiling {get; set;}

		[XmlElement("damagetime")]
		public float damagetime {get; set;}
		[XmlElement("enemydamagetime")]
		public float enemydamagetime {get; set;}


		/// <summary>
		/// XmlIgnore covers only LastElaspedTime. CurtElaspedTime, PosArray, PosArrayIndex,
		/// WeaponArraySize, WeaponList, weapon_grade, pal_grade, newplayer_state2 and bStar3 are
		/// still serialized.
		/// </summary>
		[XmlIgnore]
		public float LastElaspedTime;
		public float CurtElaspedTime;

		public TimePos[] PosArray;
		/// <summary>
		/// Excluded from XML, so after a load this list starts empty from its initializer.
		/// </summary>
		[XmlIgnore]
		public List<TimePos> LastPosList = new List<TimePos>();
		public int PosArrayIndex;


		[XmlElement("weapon1")]
		public int weapon1 {get; set;}
		[XmlElement("weapon2")]
		public int weapon2 {get; set;}

		public int WeaponArraySize;
		public List<WeaponParam> WeaponList = new List<WeaponParam>();
		public int weapon_grade;

		[XmlElement("weapongrade")]
		public string weapongrade {get; set;}

		[XmlElement("itemgrade")]
		public string itemgrade {get; set;}

		/// <summary>
		/// Splits on commas and drops empty entries, so "1,,2" reads as two grades and index 1
		/// gives 2. Returns -1 when nItem is at or past the count. int.Parse throws FormatException
		/// on a non-integer entry.
		/// </summary>
		public int GetItemGrade(int nItem)
		{
			string[] separators={","};
			string[] grades=itemgrade.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			if(nItem<grades.Length)
			{
				if(nItem<grades.Length)
				{
					int ret=int.Parse(grades[nItem]);
					return ret;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Splits itemgrade (dropping empties), writes nGrade at nItem during the first loop pass,
		/// then rejoins with commas. Example: "0,1,2" with (2,3) becomes "0,1,3". Empty entries
		/// vanish from the result, which shifts later indices. If there are no entries the loop
		/// never runs and itemgrade becomes empty. An nItem past the last entry throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void SetItemGrade(int nItem,int nGrade)
		{
			string[] separators={","};
			string[] grades=itemgrade.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			string[] newGrades=new string[grades.Length];
			grades.CopyTo(newGrades,0);

			string str=string.Empty;
			for(int i=0;i<newGrades.Length;i++)
			{
				if(i==0)
				{
					newGrades[nItem]=nGrade.ToString();
					str=newGrades[i];
				}
				else{
					str=str+","+newGrades[i];
				}
			}

			itemgrade=str;
		}

		/// <summary>
		/// Same lookup as GetItemGrade, over weapongrade: -1 past the end, FormatException on a
		/// non-integer entry.
		/// </summary>
		public int GetWeaponGrade(int nWeapon)
		{
			string[] separators={","};
			string[] grades=weapongrade.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			
			if(nWeapon<grades.Length){
				if(nWeapon<grades.Length){
					int ret=int.Parse(grades[nWeapon]);
					return ret;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Same rebuild as SetItemGrade, over weapongrade: "1,1" with (0,2) becomes "2,1".
		/// </summary>
		public void SetWeaponGrade(int nWeapon,int nGrade)
		{
			string[] separators={","};
			string[] grades=weapongrade.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			string[] newGrades=new string[grades.Length];
			grades.CopyTo(newGrades,0);
			
			string str=string.Empty;
			for(int i=0;i<newGrades.Length;i++)
			{
				if(i==0)
				{
					newGrades[nWeapon]=nGrade.ToString();
					str=newGrades[i];
				}
				else{
					str=str+","+newGrades[i];
				}
			}
			
			weapongrade=str;
		}

		/// <summary>
		/// Appends a new default WeaponParam to WeaponList and returns it. WeaponArraySize is left
		/// unchanged.
		/// </summary>
		public WeaponParam NewWP()
		{
			var weaponparam=new WeaponParam();

			WeaponList.Add(weaponparam);

			return weaponparam;
		}

		public int pal_grade;

		public int newplayer_state2;

		public bool bStar3;

		/// <summary>
		/// Copies a fixed subset into mInstance. RestoreData copies exactly the same subset back,
		/// so the pair round-trips only these fields. liveslot, the power-up counters other than
		/// bombs and bigbombs, the weapons, weapongrade and the sound settings are not included.
		/// </summary>
		public void BakData(PlayerConfig mInstance)
		{
			mInstance.name=name;

			mInstance.lives=lives;
			mInstance.livesceiling=livesceiling;
			mInstance.health=health;
			mInstance.healthceiling=healthceiling;
			mInstance.score=score;
			mInstance.coins=coins;
			mInstance.levelfinish=levelfinish;
			mInstance.levelcur=levelcur;

			mInstance.shieldtime=shieldtime;
			mInstance.shieldalerttime=shieldalerttime;
			mInstance.firepowertime=firepowertime;
			mInstance.slowdowntime=slowdowntime;
			mInstance.slowdowngrade=slowdowngrade;
			mInstance.bombs=bombs;
			mInstance.bigbombs=bigbombs;
			mInstance.bigbombsceiling=bigbombsceiling;

			mInstance.itemgrade=itemgrade;
		}

		/// <summary>
		/// Mirror of BakData: reads the same fields back from mInstance.
		/// </summary>
		public void RestoreData(PlayerConfig mInstance)
		{
			name=mInstance.name;
			lives=mInstance.lives;
			livesceiling=mInstance.livesceiling;
			health=mInstance.health;
			healthceiling=mInstance.healthceiling;
			score=mInstance.score;
			coins=mInstance.coins;
			levelfinish=mInstance.levelfinish;
			levelcur=mInstance.levelcur;

			shieldtime=mInstance.shieldtime;
			shieldalerttime=mInstance.shieldalerttime;
			firepowertime=mInstance.firepowertime;
			slowdowntime=mInstance.slowdowntime;
			slowdowngrade=mInstance.slowdowngrade;
			bombs=mInstance.bombs;
			bigbombs=mInstance.bigbombs;
			bigbombsceiling=mInstance.bigbombsceiling;

			itemgrade=mInstance.itemgrade;
		}
	}

	/// <summary>
	/// One level's result record; ID and NO are XML attributes and the rest are elements.
	/// </summary>
	public class PlayerLevelConfig
	{
		public PlayerLevelConfig ()
		{
			ID=1;
			NO=0;

			score=0;
			coins=0;
			item=0;
			enemytotal=0;
			enemydead=0;
			// Local-clock ticks (100-nanosecond units) taken at construction. A load replaces this
			// with the saved datetime element when one is present.
			datetime=System.DateTime.Now.Ticks;
		}

		[XmlAttribute("ID")]
		public int ID {get;set;}
		[XmlAttribute("NO")]
		public int NO {get;set;}

		[XmlElement("score")]
		public int score {get;set;}
		[XmlElement("coins")]
		public int coins {get;set;}
		[XmlElement("item")]
		public int item {get;set;}
		[XmlElement("enemytotal")]
		public int enemytotal {get;set;}
		[XmlElement("enemydead")]
		public int enemydead {get;set;}
		[XmlElement("datetime")]
		public long datetime {get;set;}
	}
	#endregion

	#region Supply Table
	/// <summary>
	/// A set of enemies sharing one drop weight. GenSub writes nSupNum; nSupID starts at -1.
	/// </summary>
	public class SupWeightConfig
	{
		public SupWeightConfig()
		{
			nWeight=0;
			nSupNum=0;
			nSupID=-1;
			EnemiesList=new List<EnemyConfig>();
		}

		public int nWeight;
		public int nSupID;
		public int nSupNum;

		public List<EnemyConfig> EnemiesList{get;set;}
	}

	/// <summary>
	/// One supply item definition from XML, plus the drop-distribution bookkeeping that Add,
	/// Remove, Clear and GenSub keep in step.
	/// </summary>
	public class SupplyConfig
	{
		private SupplyConfig()
		{
			nWeightTotal=0;
			nEnemyDeadTotal=0;
			nItemTotal=0;
			fBaseProNew=0.0f;

			mItems=new Dictionary<int, SupWeightConfig>();
		}

		[XmlAttribute("ID")]
		public int ID {get;set;}
		[XmlElement("name")]
		public string name {get;set;}

		[XmlElement("baseprob")]
		public float baseprob {get;set;}
		[XmlElement("growthrate")]
		public float growthrate {get;set;}
		[XmlElement("growthpattern")]
		public float growthpattern {get;set;}

		[XmlElement("grade")]
		public int grade {get;set;} // 0=免费,1=1颗星,2=2颗星,3=3颗星
		[XmlElement("timeout")]
		public float timeout {get;set;}
		[XmlElement("shop")]
		public bool shop {get;set;}

		[XmlElement("param1")]
		public string param1 {get;set;}
		[XmlElement("param2")]
		public string param2 {get;set;}

		[XmlElement("price")]
		public string price {get;set;}

		[XmlElement("desc")]
		public string desc {get;set;}
		[XmlElement("desc_zh")]
		public string desc_zh {get;set;}

		/// <summary>
		/// Sum of weight × enemy count over all stored groups. Add and Remove change it; Clear
		/// resets it. As a public read/write property it is also written by XmlSerializer, like
		/// nEnemyDeadTotal, nItemTotal and fBaseProNew.
		/// </summary>
		public int nWeightTotal{
			get;
			set;
		}

		public int nEnemyDeadTotal {
			get;
			set;
		}

		public int nItemTotal{
			get;
			set;
		}

		public float fBaseProNew {
			get;
			set;
		}

		/// <summary>
		/// Keyed by nWeight, so groups with equal weight merge into one entry. Private, so it is
		/// not serialized.
		/// </summary>
		private Dictionary<int, SupWeightConfig> mItems;

		/// <summary>
		/// Removes one entry per outer pass and breaks out of the foreach, because Remove changes
		/// the dictionary and continuing that enumeration would throw InvalidOperationException.
		/// </summary>
		public void Clear()
		{
			nItemTotal=0;
			nEnemyDeadTotal = 0;

			fBaseProNew = 0.0f;

			while (mItems.Count>0) {
				foreach(var item in mItems)
				{
					var group=item.Value;
					this.Remove(group);

					break;
				}
			}
			mItems.Clear();
			nWeightTotal=0;
		}

		/// <summary>
		/// Looks the group up by swc.nWeight, so any group with that weight removes the stored,
		/// merged entry. It subtracts the stored group's weight times its current enemy count,
		/// merged enemies included.
		/// </summary>
		public void Remove(SupWeightConfig swc)
		{
			if(!mItems.ContainsKey(swc.nWeight)){
				return;
			}

			nWeightTotal-=(mItems[swc.nWeight].nWeight*mItems[swc.nWeight].EnemiesList.Count);

			mItems.Remove (swc.nWeight);
		}

		/// <summary>
		/// Groups with weight 0 or less are ignored. Example: adding weight 2 with 3 enemies gives
		/// a total of 6; adding another weight-2 group with 2 enemies gives 10, and the stored
		/// group now holds 5 enemies.
		/// </summary>
		public void Add(SupWeightConfig swc)
		{
			if(swc.nWeight<=0)
				return;

			nWeightTotal+=(swc.nWeight*swc.EnemiesList.Count);

			if(mItems.ContainsKey(swc.nWeight)){
				mItems[swc.nWeight].EnemiesList.AddRange(swc.EnemiesList.ToArray());
			}else{
				mItems.Add (swc.nWeight,swc);
			}
		}

		/// <summary>
		/// Needs a positive weight total and item count, or it returns early. Each group's drop
		/// count is its share of nItemTotal, rounded up. Enemies not picked get SUP -1, while
		/// picked enemies keep their existing SUP.
		/// </summary>
		public void GenSub()
		{
			if(nWeightTotal<=0 || nItemTotal<=0)
				return;
			// 产生道具判定条件配置
			int arrlength=0;

			foreach(var item in mItems)
			{
				var supWeightConfig=item.Value;
				var key=item.Key;	// 标记他的nWeight属性值

				float fWeight=(supWeightConfig.nWeight*supWeightConfig.EnemiesList.Count)*1.0f;
				
				float fShare=(fWeight/nWeightTotal)*1.0f;
				// Example: nWeightTotal 10, and a group of weight 2 with 3 enemies has share 0.6.
				// With nItemTotal 4, Ceil(2.4) gives 3. Because of rounding up, the per-group
				// counts can add up to more than nItemTotal: two groups at share 0.5 with 3 items
				// get 2 each.
				supWeightConfig.nSupNum=(int)(Mathf.Ceil(nItemTotal*fShare));

				// 怪物掉落标准处理
				supWeightConfig.EnemiesList.Sort ((EnemyConfig a, EnemyConfig b) => a.nSortNO.CompareTo(b.nSortNO));
				// Weights are always positive, so a positive share rounds up to at least 1. This
				// branch is therefore reached only when the group has no enemies.
				if(	supWeightConfig.nSupNum <=0) // 不需要生成道具
				{
					supWeightConfig.nSupNum=0;
					for(int j=0;j<supWeightConfig.EnemiesList.Count;j++)
					{
						var enemy=supWeightConfig.EnemiesList[j];
						enemy.SUP=-1;
					}
				}
				else 
				{
					// The cap keeps nInterval at least 1; a 0 would make j%nInterval throw
					// DivideByZeroException.
					if(supWeightConfig.nSupNum>supWeightConfig.EnemiesList.Count)
					{
						supWeightConfig.nSupNum=supWeightConfig.EnemiesList.Count;
					}
					int nInterval=supWeightConfig.EnemiesList.Count/supWeightConfig.nSupNum;
					
					// Unity's int Random.Range excludes its maximum and returns 0 when both bounds
					// are 0. With 10 enemies and 3 drops, nInterval is 3 and nOffset is 0, so indices
					// 0, 3, 6 and 9 keep their SUP.
					int nOffset=UnityEngine.Random.Range(0, nInterval/2);
					for(int j=0;j<supWeightConfig.EnemiesList.Count;j++)
					{
						var enemy=supWeightConfig.EnemiesList[j];
						if((j%nInterval)!=nOffset)
						{
							enemy.SUP=-1;
						}
					}
				}

				arrlength++;
			}
		}
	}
	
	/// <summary>
	/// A supply item definition with a count, slot, effect and integer price. nBuyCount has no
	/// attribute but is public, so XmlSerializer writes it as an nBuyCount element.
	/// </summary>
	public class Supply2Config
	{
		private Supply2Config()
		{
			nBuyCount=0;
		}

		[XmlAttribute("ID")]
		public int ID {get;set;}
		[XmlElement("name")]
		public string name {get;set;}

		[XmlElement("count")]
		public int count {get;set;}
		[XmlElement("slot")]
		public int slot {get;set;}
		[XmlElement("baseprob")]
		public float baseprob {get;set;}
		[XmlElement("growthrate")]
		public float growthrate {get;set;}
		[XmlElement("growthpattern")]
		public float growthpattern {get;set;}
		[XmlElement("effect")]
		public int effect {get;set;}

		[XmlElement("timeout")]
		public float timeout {get;set;}
		[XmlElement("shop")]
		public bool shop {get;set;}

		[XmlElement("param1")]
		public string param1 {get;set;}
		[XmlElement("param2")]
		public string param2 {get;set;}
		[XmlElement("param3")]
		public string param3 {get;set;}

		[XmlElement("price")]
		public int price {get;set;}

		[XmlElement("desc")]
		public string desc {get;set;}
		[XmlElement("desc_zh")]
		public string desc_zh {get;set;}

		public int nBuyCount{
			get;set;
		}
	}
	#endregion

	#region Aircraft Control

	/// <summary>
	/// XML root holding the Weapons array, with lookup by ID.
	/// </summary>
	public class WeaponConfig{

		public WeaponConfig(){
		}

		[XmlArrayAttribute("Weapons"),XmlArrayItem("Weapon")]
		public WeaponItemConfig[] weapons {get;set;}

		/// <summary>
		/// SingleOrDefault returns null when no weapon has the ID and throws
		/// InvalidOperationException when two or more share it.
		/// </summary>
		public WeaponItemConfig GetWeaponConfig(int ID)
		{
			var q = from weapon in weapons
				where weapon.ID == ID
				select weapon;
			var target=q.SingleOrDefault();
			return target;
		}
	}

	/// <summary>
	/// One weapon definition. Its parts are listed as comma-separated IDs in weaponpartarray.
	/// </summary>
	public class WeaponItemConfig{
		private WeaponItemConfig(){
			weapontype=0;
			autodestroy=true;
			posx=0.0f;
			posy=0.0f;
		}

		[XmlAttribute("ID")]
		public int ID {get;set;}
		[XmlElement("weapontype")]
		public int weapontype {get;set;}
		[XmlElement("autodestroy")]
		public bool autodestroy {get;set;}
		[XmlElement("posx")]
		public float posx {get;set;}
		[XmlElement("posy")]
		public float posy {get;set;}
		[XmlElement("posz")]
		public float posz {get;set;}

		[XmlElement("unlock")]
		public bool unlock {get;set;}
		[XmlElement("grade")]
		public int grade {get;set;} // 0=免费,1=1颗星,2=2颗星,3=3颗星
		[XmlElement("star")]
		public int star {get;set;} // 1=初级,2=中级,3=高级

		[XmlElement("weaponpartarray")]
		public string weaponpartarray {get;set;}
		[XmlElement("price")]
		public string price {get;set;}

		[XmlElement("gunname")]
		public string gunname {get;set;}
		[XmlElement("desc")]
		public string desc {get;set;}
		[XmlElement("special")]
		public string special {get;set;}

		[XmlElement("gunname_zh")]
		public string gunname_zh {get;set;}
		[XmlElement("desc_zh")]
		public string desc_zh {get;set;}
		[XmlElement("special_zh")]
		public string special_zh {get;set;}


		/// <summary>
		/// Counts non-empty comma-separated entries, so "3,,4" counts 2.
		/// </summary>
		public int GetWeaponPartsCount()
		{
			string[] separators={","};
			string[] partIds=weaponpartarray.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			return partIds.Length;
		}

		/// <summary>
		/// An nPart past the list falls back to part ID 0. The lookup goes through
		/// GameState.Instance.WeaponPartState, so that table must be loaded before this is called.
		/// </summary>
		public WeaponPartItemConfig GetWeaponParts(int nPart)
		{
			string[] separators={","};

			string[] partIds=weaponpartarray.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			int partId=0;

			if(nPart<partIds.Length)
				partId=int.Parse(partIds[nPart]);

			return GameState.Instance.WeaponPartState.GetWeaponConfig(partId);
		}
	}

	#endregion

	#region Aircraft

	/// <summary>
	/// XML root holding the WeaponParts array, with lookup by ID.
	/// </summary>
	public class WeaponPartConfig
	{
		public WeaponPartConfig()
		{

		}
		
		[XmlArrayAttribute("WeaponParts"),XmlArrayItem("WeaponPart")]
		public WeaponPartItemConfig[] WeaponParts {get;set;}
		
		/// <summary>
		/// Returns null on no match; duplicate IDs throw InvalidOperationException.
		/// </summary>
		public WeaponPartItemConfig GetWeaponConfig(int ID)
		{
			var q = from weaponpart in WeaponParts
					where weaponpart.ID == ID
					select weaponpart;
			
			var target=q.SingleOrDefault();
			return target;
		}
	}
	
	public class WeaponPartItemConfig{
		private WeaponPartItemConfig(){

		}
		
		[XmlAttribute("ID")]
		public int ID {get;set;}
		[XmlElement("index")]
		public int index {get;set;}
		[XmlElement("name")]
		public string name {get;set;}
		[XmlElement("posx")]
		public float posx {get;set;}
		[XmlElement("posy")]
		public float posy {get;set;}
		[XmlElement("direction")]
		public bool direction {get;set;}
		[XmlElement("follow")]
		public bool follow {get;set;}
		[XmlElement("destroyratio")]
		public float destroyratio {get;set;}

		[XmlElement("particle_param0")]
		public bool particle_param0 {get;set;}
		[XmlElement("particle_param1")]
		public string particle_param1 {get;set;}
		[XmlElement("particle_param2")]
		public string particle_param2 {get;set;}
		[XmlElement("particle_param3")]
		public string particle_param3 {get;set;}
		[XmlElement("particle_param4")]
		public string particle_param4 {get;set;}

		[XmlElement("color")]
		public string color {get;set;}
		[XmlElement("alpha")]
		public int alpha {get;set;}
		[XmlElement("speed")]
		public float speed {get;set;}
		[XmlElement("sonspeed")]
		public float sonspeed {get;set;}
		[XmlElement("wavecount")]
		public int wavecount{get;set;}
		[XmlElement("starttime")]
		public float starttime {get;set;}
		[XmlElement("inttime")]
		public float inttime {get;set;}

		[XmlElement("bulletsp")]
		public int bulletsp {get;set;}
		[XmlElement("bulletsp_param")]
		public string bulletsp_param {get;set;}
		[XmlElement("bulletprc")]
		public int bulletprc {get;set;}
		[XmlElement("bulletprc_param")]
		public string bulletprc_param {get;set;}
		[XmlElement("bullettrc")]
		public int bullettrc {get;set;}
		[XmlElement("bullettrc_param")]
		public string bullettrc_param {get;set;}
		[XmlElement("spprc")]
		public bool spprc {get;set;}
		[XmlElement("nodamage")]
		public bool nodamage {get;set;}
		[XmlElement("autodestroy")]
		public bool autodestroy {get;set;}

		/// <summary>
		/// Serialized as an anglearray element containing angle items.
		/// </summary>
		[XmlArray("anglearray"), XmlArrayItem("angle")]
		public GradeAngleConfig[] GradeAngles {get;set;}

		[XmlElement("damage1")]
		public string damage1 {get;set;}
		[XmlElement("damage2")]
		public string damage2 {get;set;}

		[XmlElement("cooldowntime1")]
		public string cooldowntime1 {get;set;}
		[XmlElement("cooldowntime2")]
		public string cooldowntime2 {get;set;}

		/// <summary>
		/// Parses the first three comma-separated values with the invariant culture, so "." is the
		/// decimal mark on every device locale, and ignores any extra entries. Alpha is the integer
		/// field cast to float. Example: "1,0.5,0" with alpha 1 gives Color(1, 0.5, 0, 1). With
		/// fewer than three entries, every component is 255.
		/// </summary>
		public Color GetColor()
		{
			string[] separators={","};

			string[] rgb=color.Split(separators,StringSplitOptions.RemoveEmptyEntries);

			if(rgb.Length>=3)
			{
				Color ret=new Color(float.Parse (rgb[0], CultureInfo.InvariantCulture),float.Parse (rgb[1], CultureInfo.InvariantCulture),float.Parse (rgb[2], CultureInfo.InvariantCulture),(float)alpha);
				return ret;
			}

			return new Color(255.0f, 255.0f, 255.0f, 255.0f);
		}
	}

	#endregion

}
