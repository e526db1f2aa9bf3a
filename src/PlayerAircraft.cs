/*
 * Player aircraft in one of two roles chosen by nID: the hero takes damage, while a ghost ignores
 * it and is tinted cyan. When hero health reaches zero, ReceiveDamage starts the fTimeCur
 * countdown. Update then runs that countdown for fTimeLimit seconds, freezing MoveTo meanwhile,
 * and afterwards sets GameState.IsRevive. DoDead, DoRevive and DoRevive_UseBomb each reset health
 * from PlayerStateDef and save it to PlayerPrefs; they differ in how they treat lives and
 * nDeathNum. On Start, a hero with recorded deaths, bNeedGhost set and a saved path spawns a ghost
 * at the first saved position, and the hero's explosion also blows up that ghost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
    public class PlayerAircraft : Aircraft
    {
        /// <summary>
        /// Hero or Ghost; decides whether damage, explosions and ghost spawning apply and whether
        /// the aircraft is tinted.
        /// </summary>
        public PlayerIndex nID;

        private PlayerController mController;
        /// <summary>
        /// On the hero, its ghost; on a ghost, the hero that spawned it; null when no ghost was
        /// made.
        /// </summary>
        private GameObject mGO_Ghost;
        /// <summary>
        /// Centre (640, 360) and size (1280, 720), so the aircraft is held within x 0 to 1280 and y
        /// 0 to 720.
        /// </summary>
        private Bounds mGameBounds = new Bounds(new Vector3(640f, 360f), new Vector3(1280f, 720f));
        public GameObject PlayerPrefab;
        public float fTimeLimit;
        /// <summary>
        /// Negative when idle. From 0 upward it counts seconds since health ran out, and Update
        /// resets it to -1 once it passes fTimeLimit.
        /// </summary>
        public float fTimeCur;

        public override void MoveTo(Vector3 pos)
        {
            // Movement is frozen while the death countdown runs.
            if (fTimeCur >= 0.0f)
            {
                return;
            }

            float xPos = pos.x;
            float yPos = pos.y;
            Bounds bounds = Graphic.Bounds;
            float x_left = pos.x - bounds.extents.x;
            float x_right = pos.x + bounds.extents.x;
            float y_high = pos.y + bounds.extents.y;
            float y_low = pos.y - bounds.extents.y;

            // Clamps the aircraft's edges, not its centre: with extents.x 32, a request at x 10
            // puts the left edge at -22, so x becomes 32.
            if (x_left < mGameBounds.min.x)
            {
                xPos = mGameBounds.min.x + bounds.extents.x;
            }
            else if (x_right > mGameBounds.max.x)
            {
                xPos = mGameBounds.max.x - bounds.extents.x;
            }

            if (y_high > mGameBounds.max.y)
            {
                yPos = mGameBounds.max.y - bounds.extents.y;
            }
            else if (y_low < mGameBounds.min.y)
            {
                yPos = mGameBounds.min.y + bounds.extents.y;
            }

            pos = new Vector3(xPos, yPos);
            base.MoveTo(pos);
        }

        /// <summary>
        /// Only the hero passes its explosion on, so a ghost exploding through this call stops here
        /// and the two never loop.
        /// </summary>
        protected override void OnExploded()
        {
            if (nID != PlayerIndex.Hero)
            {
                return;
            }

            if(mGO_Ghost != null)
            {
                mGO_Ghost.GetComponent<PlayerAircraft>().BombExplode();
            }
        }

        /// <summary>
        /// Health is reset and nDeathNum zeroed, so the next hero's Start spawns no ghost.
        /// </summary>
        public void DoDead()
        {
            PlayerAircraftGraphic playerGraphic = GetComponent<PlayerAircraftGraphic>();
            if (playerGraphic != null)
            {
                Color rcolor = playerGraphic.RenderColor;
                rcolor.a = 255.0f;
                playerGraphic.RenderColor = rcolor;
            }

            GameState.Instance.PlayerState.bStar3 = false;
            BombExplode();

            GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
            PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);

            GameState.Instance.nDeathNum = 0;
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Unlike DoRevive, this spends no life and skips BombExplode; it saves the current lives,
        /// refills health and turns on bMagnet until Wait ends it.
        /// </summary>
        public void DoRevive_UseBomb()
        {
            PlayerAircraftGraphic playerGraphic = GetComponent<PlayerAircraftGraphic>();
            if (playerGraphic != null)
            {
                Color rcolor = playerGraphic.RenderColor;
                rcolor.a = 255.0f;
                playerGraphic.RenderColor = rcolor;
            }

            PlayerPrefs.SetInt("lives", GameState.Instance.PlayerState.lives);

            GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
            PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);

            GameState.Instance.UpdateStatus();

            GameState.Instance.bMagnet = true;
            GameState.Instance.mGetItemTime = 3.0f;

            StartCoroutine(Wait(GameState.Instance.mGetItemTime));
        }

        /// <summary>
        /// Spends one life and raises nDeathNum, which lets the next hero's Start spawn a ghost
        /// from the recorded path.
        /// </summary>
        public void DoRevive()
        {
            PlayerAircraftGraphic playerGraphic = GetComponent<PlayerAircraftGraphic>();
            if (playerGraphic != null)
            {
                Color rcolor = playerGraphic.RenderColor;
                rcolor.a = 255.0f;
                playerGraphic.RenderColor = rcolor;
            }

            GameState.Instance.PlayerState.bStar3 = false;

            BombExplode();

            --GameState.Instance.PlayerState.lives;
            PlayerPrefs.SetInt("lives", GameState.Instance.PlayerState.lives);

            GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
            PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);

            ++GameState.Instance.nDeathNum;
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Polls every 0.01 seconds while both counts are above zero; as soon as either is zero or
        /// below, it clears the magnet and both counts.
        /// </summary>
        public IEnumerator Wait(float value)
        {
            while ((GameState.Instance.nItemsCount > 0 && GameState.Instance.nEnemiesCount > 0))
            {
                yield return new WaitForSeconds(0.01f);
            }

            GameState.Instance.bMagnet = false;
            GameState.Instance.nItemsCount = 0;
            GameState.Instance.nEnemiesCount = 0;
        }

        /// <summary>
        /// Returns true only for a ghost, which is blown up; the hero is left alone.
        /// </summary>
        public bool GhostExplode()
        {
            if (nID == PlayerIndex.Hero)
            {
                return false;
            }

            BombExplode();

            return true;
        }

        /// <summary>
        /// The hero is destroyed at once, and since Unity defers Destroy to the end of the frame
        /// the calls after it still run; a ghost instead waits for its explode animation's
        /// callback.
        /// </summary>
        public override void BombExplode()
        {
            base.BombExplode();

            PlayerAircraftGraphic mGraphic = GetComponent<PlayerAircraftGraphic>();
            if (mGraphic != null)
            {
                if(nID == PlayerIndex.Hero)
                {
                    mGraphic.PlayAnimDispearHero();
                    GameObject.Destroy(this.gameObject);
                    mGraphic.Explode();
                    OnExploded();
                }
                else
                {
                    mGraphic.PlayAnimDispearGhost();
                    mGraphic.Explode(() =>
                    {
                        GameObject.Destroy(this.gameObject);
                    });
                    OnExploded();
                }   
            }
        }

        /// <summary>
        /// With fTimeLimit 1, fTimeCur climbs from 0 by frame time; on the first frame it is above
        /// 1 it returns to -1 and sets IsRevive.
        /// </summary>
        public void Update()
        {
            if (fTimeCur >= 0.0f)
            {
                if (fTimeCur > fTimeLimit)
                {
                    fTimeCur = -1.0f;
                    GameState.Instance.IsRevive = true;
                }
                else
                {
                    fTimeCur += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// New players and ghosts take no damage, and base.ReceiveDamage must accept the hit first.
        /// </summary>
        public override bool ReceiveDamage(int damage)
        {
            if (GameState.Instance.IsNewPlayer)
            {
                return false;
            }

            if (nID != PlayerIndex.Hero)
            {
                return false;
            }

            if (base.ReceiveDamage(damage))
            {
                // With no shield time left the damage comes off health; otherwise the hit only
                // ends the shield.
                if(GameState.Instance.PlayerState.shieldtime <= 0.0f)
                {
                    GameState.Instance.PlayerState.health -= damage;
                    if (GameState.Instance.PlayerState.health <= 0)
                    {
                        // The first lethal hit while IsRevive is unset starts the countdown, or
                        // sets IsRevive at once when no PlayerAircraftGraphic is attached; this
                        // path returns before fStartTime is updated.
                        if(!GameState.Instance.IsRevive)
                        {
                            PlayerAircraftGraphic mGraphic = GetComponent<PlayerAircraftGraphic>();
                            if (mGraphic != null)
                            {
                                fTimeCur = 0.0f;
                            }
                            else
                            {
                                GameState.Instance.IsRevive = true;
                            }

                            return true;
                        }
                    }
                    else
                    {
                        Graphic.UnderAttack();
                    } 
                }
                else
                {
                    if(mController != null)
                    {
                        mController.mIsShield = false;
                    }

                    GameState.Instance.PlayerState.shieldtime = 0.0f;
                    GameState.Instance.PlayerState.shieldalerttime = 0.0f;
                }

                fStartTime = GameState.Instance.ElaspedTime;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the hero with no health left explodes here; it is destroyed in the explosion's
        /// callback, while OnExploded blows up the ghost right away.
        /// </summary>
        protected override void explode()
        {
            if (nID != PlayerIndex.Hero)
            {
                return;
            }

            if (GameState.Instance.PlayerState.health <= 0)
            {
                Graphic.Explode(() =>
                {
                    GameObject.Destroy(this.gameObject);
                });
                OnExploded();
            }
        }

        protected override void Start()
        {
            mGO_Ghost = null;

            mController = GetComponent<PlayerController>();
            // fTimeCur starts at -1, so no countdown runs and MoveTo works.
            mController.ID = nID;
            fTimeLimit = 1.0f;
            fTimeCur = -1.0f;

            if(nID != PlayerIndex.Hero)
            {
                AircraftPart part = GetComponentInChildren<AircraftPart>();
                if (part != null)
                {
                    part.tag = "Untagged";
                }
            }

            if(nID == PlayerIndex.Hero)
            {
                if(GameState.Instance.nDeathNum > 0)
                {
                    if(GameState.Instance.bNeedGhost)
                    {
                        // A ghost is made only for a hero after at least one death, with
                        // bNeedGhost set and a non-empty LastPosList.
                        int pathLength = GameState.Instance.PlayerState.LastPosList.Count;
                        if(pathLength > 0)
                        {
                            // PosArray is rebuilt from LastPosList only when CurtElaspedTime beats
                            // LastElaspedTime; otherwise the earlier PosArray is kept. The list is
                            // cleared either way, so recording starts afresh.
                            if(GameState.Instance.PlayerState.CurtElaspedTime > GameState.Instance.PlayerState.LastElaspedTime)
                            {
                                if (GameState.Instance.PlayerState.PosArray != null)
                                {
                                    GameState.Instance.PlayerState.PosArray.Initialize();
                                    GameState.Instance.PlayerState.PosArrayIndex = 0;
                                }

                                GameState.Instance.PlayerState.PosArray = new TimePos[pathLength];
                                GameState.Instance.PlayerState.LastElaspedTime = GameState.Instance.PlayerState.CurtElaspedTime;
                                GameState.Instance.PlayerState.LastPosList.CopyTo(GameState.Instance.PlayerState.PosArray);
                            }

                            GameState.Instance.PlayerState.LastPosList.Clear();
                            GameState.Instance.PlayerState.PosArrayIndex = 0;


                            TimePos initPos = GameState.Instance.PlayerState.PosArray[0];
                            // nID is set on the prefab before Instantiate so the copy starts as
                            // Ghost, and set again on the copy.
                            PlayerPrefab.GetComponent<PlayerAircraft>().nID = PlayerIndex.Ghost;
                            GameObject ghost = (GameObject)GameObject.Instantiate(PlayerPrefab, initPos.vPos, Quaternion.identity);
                            ghost.GetComponent<PlayerAircraft>().nID = PlayerIndex.Ghost;
                            mGO_Ghost = ghost;
                            ghost.GetComponent<PlayerAircraft>().mGO_Ghost = gameObject;

                        }
                    }
                }
            }

            // A negative damagetime falls back to 1 second.
            fDamageTime = GameState.Instance.PlayerState.damagetime;
            if (fDamageTime < 0.0f)
            {
                fDamageTime = 1.0f;
            }

            PlayerAircraftGraphic mGraphic = GetComponent<PlayerAircraftGraphic>();
            if (mGraphic != null)
            {
                if(nID != PlayerIndex.Hero)
                {
                    mGraphic.RenderColor = Color.cyan;
                }
            } 
        }
    }
}
