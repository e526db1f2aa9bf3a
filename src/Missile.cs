/*
 * Drives a player projectile whose flight and hit behaviour depend on nType and nAI, with tuning
 * read from the weapon entry at mWeaponPartID in the player's weapon list. The first Update parses
 * that entry's trace parameters. After that, a following missile stays attached to the player's
 * Gun part until fTimeOut. Any other missile moves each frame in local space: straight, or for
 * nType 2 along mDirectionNew, either homing on EnemyLocked at intervals (nAI 2 and 5) or turning
 * to horizontal after a delay (nAI 3 and 4). Trigger contacts with Enemy-tagged colliders apply
 * damage, may remove the missile and, for homing types, add area damage; leaving the 1280 by 720
 * area removes it.
 */
using UnityEngine;
using System.Linq;
using System.Globalization;

namespace Cytania.ProjectAircraft
{
    [RequireComponent(typeof(BoxCollider))]
    public class Missile : MonoBehaviour
    {
        public int Power = 1;
        public float StantardSpeed = 1000;
        public Vector3 mDirection = Vector3.left;
        /// <summary>
        /// Heading used for nType 2; its value at the first Update is kept in mDirectionNewBak as
        /// the reference heading.
        /// </summary>
        public Vector3 mDirectionNew = Vector3.up;
        public Vector3 mLeft;
        public Vector3 mRight;
        public int nType;
        public int nAI;
        /// <summary>
        /// Homing target; Update reads an EnemyAircraft component from it whenever it re-aims.
        /// </summary>
        public GameObject EnemyLocked;
        public float fStartTime;
        public float fIntTime;
        public int nCountTrace;
        public int nPixelAttack;
        protected Transform mTransform;
        private float mElaspedTimeTotal;
        /// <summary>
        /// Seconds since the last re-aim; a value of zero means a re-aim is due.
        /// </summary>
        private float mElapsedTimeInt;
        /// <summary>
        /// Number of re-aim attempts so far, capped by nCountTrace.
        /// </summary>
        private int nCountTimes;
        private Vector3 mDirectionNewBak;
        private bool bFirst;
        public int mWeaponPartID;
        public bool bFollow;
        public float fTimeOut;
        public PlayerIndex ID;
        /// <summary>
        /// Awake overwrites any Inspector values of these public fields. The first Update then
        /// replaces fStartTime, fIntTime, nCountTrace and nPixelAttack again from the weapon's
        /// trace parameters.
        /// </summary>
        protected void Awake()
        {
            mLeft = new Vector3(-1, 1, 1);
            mRight = new Vector3(1, 1, 1);
            EnemyLocked = null;
            fStartTime = 0.5f;
            fIntTime = 1.0f;
            nCountTrace = 1;
            nCountTimes = 0;
            nPixelAttack = 0;
            mElapsedTimeInt = 0;
            nType = 0;
            nAI = 0;
            mWeaponPartID = 0;
            bFirst = true;
            bFollow = false;
            mTransform = transform;
        }
        protected void OnTriggerEnter(Collider other)
        {
            // Only collides with the Enemy.
            if (other.tag != "Enemy")
                return;

            // While the game wants ghosts, a ghost player's missile is always removed and deals
            // Power, ignoring the weapon flags below.
            if (ID == PlayerIndex.Ghost && GameState.Instance.bNeedGhost )
            {
                Destroy(gameObject);
                AircraftPart apG = other.GetComponent<AircraftPart>();
                if (apG != null && apG.Aircraft != null)
                {
                    apG.Aircraft.ReceiveDamage(Power);
                }
            }
            else
            {
                // nAI 1 and 4 pierce and are never removed here. For nTypes 0 and 1, the weapon's
                // weapon_spprc flag also keeps the missile alive.
                if (nAI != 1 && nAI != 4)
                {
                    if (true != GameState.Instance.PlayerState.WeaponList[mWeaponPartID].weapon_spprc || (nType != 0 && nType != 1))
                    {
                        // destroy this.
                        Destroy(gameObject);
                    }
                }
                // weapon_nodamage suppresses contact damage only for nTypes 0 and 1.
                if (false == GameState.Instance.PlayerState.WeaponList[mWeaponPartID].weapon_nodamage || (nType != 0 && nType != 1))
                {
                    // Tell the Enemy to receive a damage.
                    AircraftPart ap = other.GetComponent<AircraftPart>();
                    if (ap != null && ap.Aircraft != null)
                    {
                        ap.Aircraft.ReceiveDamage(Power);
                    }
                }
                // Area damage for homing nType 2 missiles: each distinct living enemy aircraft
                // whose local x-y position lies within nPixelAttack of this missile takes Power,
                // including the one just struck if it is in range.
                if (nPixelAttack > 0 && nType == 2)
                {
                    if (nAI == 2 || nAI == 5)
                    {
                        // Distinct keeps an aircraft with several Enemy-tagged parts from being
                        // damaged more than once here.
                        var aplist = (from enemy in GameObject.FindGameObjectsWithTag("Enemy")
                                      let airpart = enemy.GetComponent<AircraftPart>()
                                      where enemy != null && airpart != null && airpart.Aircraft != null && airpart.Aircraft.IsAlive
                                      select airpart.Aircraft).Distinct().AsEnumerable<Aircraft>();
                        int nHurt = 0;
                        foreach (Aircraft craft in aplist)
                        {
                            Vector2 v2Enemy = new Vector2(craft.transform.localPosition.x, craft.transform.localPosition.y);
                            Vector2 v2This = new Vector2(mTransform.localPosition.x, mTransform.localPosition.y);
                            var distanceAttach = Vector2.Distance(v2Enemy, v2This);
                            if (distanceAttach < nPixelAttack)
                            {
                                craft.ReceiveDamage(Power);
                                nHurt++;
                            }
                        }
                    }
                }
            }
        }

        protected void Update()
        {
			if (GameState.Instance.IsPaused || GameState.Instance.IsTest)
				return;
			
            if (GameState.Instance.IsGameOver ||
                GameState.Instance.IsLevelWin || 
                GameState.Instance.IsLevelFailed)
            {
                StopAllCoroutines();
                return;
            }
            if (GameState.Instance.IsRevive )
            {
                Destroy(gameObject);
                return ;
            }
            if (bFirst)
            {
                bFirst = false;
                // Keeps the launch heading as the reference for the homing cone and for the
                // horizontal turn.
                mDirectionNewBak = new Vector3(mDirectionNew.x, mDirectionNew.y, mDirectionNew.z);
                mElaspedTimeTotal = 0;
                fStartTime = 0.01f;
                fIntTime = 0.3f;
                nCountTrace = 100;
                nPixelAttack = 0;
                string traceParam = GameState.Instance.PlayerState.WeaponList[mWeaponPartID].weapon_bullettrc_param;
                char[] delimiters = new char[] { ',' };
                // Field 0 is skipped. Fields 1 to 4 are nPixelAttack, fStartTime, fIntTime and
                // nCountTrace, and each falls back to its default when out of range. For
                // "a,300,0.5,0.2,10" the radius is 300, homing starts after 0.5 s and re-aims
                // every 0.2 s, at most 10 times. A non-numeric field makes Parse throw.
                string[] parts = traceParam.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
                // RemoveEmptyEntries drops empty fields, so in "a,,300" the 300 becomes field 1.
                int nField = 1;
                if (parts.Length > nField)
                {
                    nPixelAttack = int.Parse(parts[nField]);
                    // Accepted range is 0 to 2000; anything else disables area damage.
                    if (nPixelAttack < 0 || nPixelAttack > 2000)
                        nPixelAttack = 0;
                    nField += 1;
                }
                if (parts.Length > nField)
                {

                    fStartTime = float.Parse(parts[nField], CultureInfo.InvariantCulture);
                    // Accepted range is 0.01 to 5 seconds.
                    if (fStartTime < 0.01f || fStartTime > 5.0f)
                        fStartTime = 0.01f;
                    nField += 1;
                }
                if (parts.Length > nField)
                {

                    fIntTime = float.Parse(parts[nField], CultureInfo.InvariantCulture);
                    // Accepted range is 0.1 to 5 seconds; otherwise 0.3 is used.
                    if (fIntTime < 0.1f || fIntTime > 5.0f)
                        fIntTime = 0.3f;
                    nField += 1;
                }
                if (parts.Length > nField)
                {
                    nCountTrace = int.Parse(parts[nField]);
                    // Accepted range is 1 to 500 attempts; otherwise 100 is used.
                    if (nCountTrace < 1 || nCountTrace > 500)
                        nCountTrace = 100;
                    nField += 1;
                }
            }
            // A following missile only rides along with the player's gun and never moves on its
            // own. If no Player-tagged object exists, it falls through to normal flight.
            if (bFollow)
            {
                bool found = false;
                GameObject goPlayer = GameObject.FindGameObjectWithTag("Player");
                if (goPlayer != null)
                {
                    // find first AircraftPart
                    AircraftPart[] parts = goPlayer.GetComponentsInChildren<AircraftPart>();
                    foreach (AircraftPart thispart in parts)
                    {
                        if (thispart != null && thispart.gameObject.name == "Gun")
                        {
                            mTransform.parent = thispart.transform;
                            // 640 is half the 1280-unit width, so the heading depends on which
                            // half of the screen the player's world x lies in.
                            if( goPlayer.gameObject.transform.position.x < 640 )
                            {
                                mDirection = Vector3.left;
                            }
                            else
                            {
                                mDirection = Vector3.right;
                            }
                            found = true;
                            break;
                        }
                    }
                    // The lifetime clock runs only while a Player object exists; after fTimeOut
                    // seconds the missile is removed.
                    mElaspedTimeTotal += Time.deltaTime;
                    if (mElaspedTimeTotal > fTimeOut)
                    {
                        mElaspedTimeTotal = 0;
                        Destroy(gameObject);
                        return;
                    }
                    if (found)
                    {
                        // The missile sits at the negated weapon offset from the Gun part, at z
                        // 0.1.
                        mTransform.localPosition = new Vector3(-GameState.Instance.PlayerState.WeaponList[mWeaponPartID].weapon_posx,
                            -GameState.Instance.PlayerState.WeaponList[mWeaponPartID].weapon_posy, 0.1f);
                    }
                    else
                        Destroy(gameObject);
                    // Skips the movement below on every frame in which a Player object exists.
                    return;
                }
            }   //bFollow
            var delta = StantardSpeed * Time.deltaTime;
            float scaleX = mTransform.localScale.x;
            // The sign of the local x scale picks the direction: a scale of 1 moves left and -1
            // moves right. With speed 1000 and a 0.016 s frame, the step is 16 units.
            Vector3 straightDirection = new Vector3(-scaleX, 0, 0);
            Vector3 pos = mTransform.localPosition + straightDirection * delta;
            if (nType == 2)
            {
                // nType 2 starts from mDirectionNew instead; the branches below may replace pos
                // with a new heading.
                pos = mTransform.localPosition + mDirectionNew * delta;
                if (nAI == 2 || nAI == 5)
                {
                    mElaspedTimeTotal += Time.deltaTime;
                    // Homing starts once fStartTime has passed and stops after nCountTrace
                    // attempts.
                    if (mElaspedTimeTotal > fStartTime && nCountTimes < nCountTrace)
                    {
                        // Between re-aims the interval timer just accumulates; a value of zero, or
                        // at least fIntTime, triggers a re-aim. At 60 frames per second and
                        // fIntTime 0.3, that is about every 18 frames.
                        if (mElapsedTimeInt > 0 && mElapsedTimeInt < fIntTime)
                        {
                            mElapsedTimeInt += Time.deltaTime;
                        }
                        else
                        {
                            bool bFoundTarget = false;
                            mElapsedTimeInt = 0;
                            if (EnemyLocked != null && EnemyLocked.GetComponent<EnemyAircraft>().IsAlive &&
                                nCountTimes < nCountTrace)
                            {
                                Vector3 v3Delta = EnemyLocked.transform.position - mTransform.localPosition;
                                // The turn is allowed only if the direction to the target lies
                                // within 120 degrees of the launch heading. With a launch heading
                                // of (-1, 0), or 180 degrees, a target straight up at 90 degrees
                                // differs by 90, so the missile steers. A target at 0 degrees
                                // differs by 180 and is ignored.
                                float fDegreeShipArea = Mathf.Atan2(mDirectionNewBak.y, mDirectionNewBak.x);
                                fDegreeShipArea *= (180 / Mathf.PI);
                                float fDegreeMissile = Mathf.Atan2(v3Delta.y, v3Delta.x);
                                fDegreeMissile *= (180 / Mathf.PI);
                                if (Mathf.Abs(Mathf.DeltaAngle(fDegreeShipArea, fDegreeMissile)) < 120)
                                {
                                    Transform HeadTo = mTransform;
                                    // Rotation 0 corresponds to heading along negative x, as in
                                    // the level-out branches, hence the added 180 degrees.
                                    HeadTo.localEulerAngles = new Vector3(0, 0, fDegreeMissile + 180);
                                    mTransform.rotation = Quaternion.Slerp(mTransform.rotation, HeadTo.rotation, 6 * Time.deltaTime);
                                    mDirectionNew = new Vector3(v3Delta.x, v3Delta.y, 0);
                                    mDirectionNew.Normalize();
                                    pos = mTransform.localPosition + mDirectionNew * delta;
                                    bFoundTarget = true;
                                }
                            }
                            // For a scale of 1, nAI 5 without a usable target levels out: rotation
                            // 0 and leftward motion unless the launch heading has positive x, in
                            // which case rotation 180 and rightward motion.
                            if (!bFoundTarget && nAI == 5)
                            {
                                float fDegreeShipArea = 0;
                                if (mDirectionNewBak.x > 0)
                                    fDegreeShipArea = 180;
                                Transform HeadTo = mTransform;
                                HeadTo.localEulerAngles = new Vector3(0, 0, fDegreeShipArea);
                                mTransform.rotation = Quaternion.Slerp(mTransform.rotation, HeadTo.rotation, 6 * Time.deltaTime);
                                mDirectionNew = straightDirection;
                                if (mDirectionNewBak.x > 0)
                                    mDirectionNew.x = -mDirectionNew.x;
                                pos = mTransform.localPosition + mDirectionNew * delta;
                                // Setting the clock to -1 delays the next homing check by one
                                // second plus fStartTime.
                                mElaspedTimeTotal = -1;
                            }
                            // Failed attempts also count toward nCountTrace.
                            nCountTimes++;
                            mElapsedTimeInt += Time.deltaTime;
                        }
                    }
                }
                // nAI 3 and 4 fly along mDirectionNew until fStartTime, then level out once; the
                // -1 clock keeps this check from running again.
                if (nAI == 3 || nAI == 4)
                {
                    if (mElaspedTimeTotal >= 0)
                    {
                        mElaspedTimeTotal += Time.deltaTime;
                        if (mElaspedTimeTotal > fStartTime)
                        {
                            float fDegreeShipArea = 0;
                            if (mDirectionNewBak.x > 0)
                                fDegreeShipArea = 180;
                            Transform HeadTo = mTransform;
                            HeadTo.localEulerAngles = new Vector3(0, 0, fDegreeShipArea);
                            mTransform.rotation = Quaternion.Slerp(mTransform.rotation, HeadTo.rotation, 6 * Time.deltaTime);
                            mDirectionNew = straightDirection;
                            if (mDirectionNewBak.x > 0)
                                mDirectionNew.x = -mDirectionNew.x;
                            pos = mTransform.localPosition + mDirectionNew * delta;
                            mElaspedTimeTotal = -1;
                        }
                    }
                }
            }
            // Leaving the 0 to 1280 by 0 to 720 area removes the missile before the new position
            // is written.
            if (pos.x > 1280 || pos.x < 0 ||
                pos.y > 720 || pos.y < 0)
            {
                Destroy(gameObject);
                return;
            }
            mTransform.localPosition = pos;
        }
    }
}
