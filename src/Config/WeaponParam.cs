/*
 * Holds every tunable for one weapon's bullets as public fields, with defaults set in the
 * constructor. Two 360-entry tables map an angle index to an angle value and to an AI mode number.
 * InitArray zeroes both tables, and FindAIByAngleIndex reads the mode table behind a bounds check.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Cytania.ProjectAircraft.Config
{
    //子弹定制
    public class WeaponParam
    {
        public int weapon_index;
        public float weapon_cd1;
        public float weapon_cd2;
        public int weapon_damage1;
        public int weapon_damage2;
        public float weapon_posx;
        public float weapon_posy;
        public bool weapon_direction;
        public bool weapon_follow;
        public float weapon_destroyratio;
        public bool weapon_particle_param0;
        public string weapon_particle_param1;
        public string weapon_particle_param2;
        public string weapon_particle_param3;
        public string weapon_particle_param4;
        public Color weapon_color;
        public float weapon_speed;
        public float weapon_son_speed;
        public int weapon_wavecount;
        public float weapon_starttime;
        public float weapon_inttime;
        public bool weapon_firepower;
        public int weapon_bulletsp;
        public int weapon_bulletprc;
        public int weapon_bullettrc;
        public string weapon_bulletsp_param;
        public string weapon_bulletprc_param;
        public string weapon_bullettrc_param;
        public bool weapon_spprc;
        public bool weapon_nodamage;
        public bool weapon_autodestroy;
        public float[] weapon_anglearray;
        /// <summary>
        /// One entry per angle index 0 to 359, read through FindAIByAngleIndex.
        /// </summary>
        public int[] weapon_aiarray;//0暂时不需要处理的角度 1本帐向左旋转 2左右自动各15 3水平方向向左转15度 4水平方向向右转15度 5跟随英雄左右摆动 6智能触发追踪触发

        public int weapon_enemynum;
        public int weapon_bullettype;

        public float weapon_ghost_speed;
        public int weapon_ghost_damage1;
        public float weapon_ghost_cd1;
        public float mLaunchCooldown;

        /// <summary>
        /// The ghost fields copy speed, damage1 and cd1 once, after those are set, so they start at
        /// 400, 1 and 0.36. Changing the main fields later does not change the ghost fields.
        /// </summary>
        public WeaponParam()
        {
            this.weapon_index = 0;
            // Other defaults: cd1 0.36 and cd2 0.18 with damage 1 and 2, speed 400 for bullets and
            // sub-bullets, one wave, bullet type 2, and a 0.5 launch cooldown.
            this.weapon_cd1 = 0.36f;
            this.weapon_cd2 = 0.18f;
            this.weapon_damage1 = 1;
            this.weapon_damage2 = 2;
            this.weapon_posx = 0f;
            this.weapon_posy = 0f;
            this.weapon_direction = true;
            this.weapon_follow = false;
            this.weapon_destroyratio = 0.5f;
            this.weapon_particle_param0 = false;
            this.weapon_particle_param1 = string.Empty;
            this.weapon_particle_param2 = string.Empty;
            this.weapon_particle_param3 = string.Empty;
            this.weapon_particle_param4 = string.Empty;
            this.weapon_color = Color.white;
            this.weapon_speed = 400f;
            this.weapon_son_speed = 400f;
            this.weapon_wavecount = 1;
            this.weapon_starttime = 0.01f;
            this.weapon_inttime = 0.1f;
            this.weapon_firepower = false;
            this.weapon_bulletsp = 0;
            this.weapon_bulletsp_param = string.Empty;
            this.weapon_bulletprc = 0;
            this.weapon_bulletprc_param = string.Empty;
            this.weapon_bullettrc = 0;
            this.weapon_bullettrc_param = string.Empty;
            this.weapon_spprc = false;
            this.weapon_nodamage = false;
            this.weapon_autodestroy = false;
            // Both tables have one slot per whole degree, 0 to 359, and start at zero.
            this.weapon_anglearray = new float[360];
            this.weapon_anglearray.Initialize();
            this.weapon_aiarray = new int[360];
            this.weapon_aiarray.Initialize();
            this.weapon_enemynum = 0;
            this.weapon_bullettype = 2;

            this.weapon_ghost_speed = this.weapon_speed;
            this.weapon_ghost_damage1 = this.weapon_damage1;
            this.weapon_ghost_cd1 = this.weapon_cd1;

            this.mLaunchCooldown = 0.5f;//发射冷却时间
        }

        /// <summary>
        /// Gives weapon_anglearray a new zeroed array but resets weapon_aiarray in place. The loop
        /// writes indices 0 to 359, so weapon_aiarray must be non-null with at least 360 entries,
        /// or the call throws.
        /// </summary>
        public void InitArray()
        {
            this.weapon_anglearray = new float[360];
            this.weapon_anglearray.Initialize();

            for (int i = 0; i < 360; i++)
            {
                this.weapon_anglearray[i] = 0f;
                this.weapon_aiarray[i] = 0;
            }
        }

        /// <summary>
        /// 得到角度对应的AI模式
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public int FindAIByAngleIndex(int nIndex)
        {
            // Any index outside the table returns 0, the same as an unset entry. For example, -1
            // or 360 give 0, while 90 returns whatever weapon_aiarray[90] holds.
            if (nIndex >= 0 && nIndex < this.weapon_aiarray.Length)
            {
                return this.weapon_aiarray[nIndex];
            }

            return 0;
        }
    }
}
