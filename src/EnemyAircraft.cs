/*
 * Defines the enemy craft's part in combat: hits that the base class accepts lower Health, the
 * first drop to zero or below explodes the craft, and OnExploded then credits the level and may
 * drop a supply. Contact with a part tagged Player passes Damage to that part's craft.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// An enemy craft: loses Health to counted hits, hurts the hero on contact, and on death adds
    /// its Score and a kill to the level and drops SupplyPrefabs[SUP].
    /// </summary>
    public class EnemyAircraft : Aircraft
    {
        public int Health = 1;
        public int Score;
        public int Damage = 1;
        public int SUP = -1;
        public GameObject[] SupplyPrefabs;

        protected override void Start()
        {
            fDamageTime = GameState.Instance.PlayerState.enemydamagetime;
            // Each started enemy adds to the level total that nEnemyDead is counted against.
            GameState.Instance.Level.nEnemyTotal++;
        }

        public override bool ReceiveDamage(int damage)
        {
            // Only hits that the base accepts reach Health.
            if (!base.ReceiveDamage(damage))
            {
                return false;
            }
            fStartTime = GameState.Instance.ElaspedTime;
            Health -= damage;
            if (Health <= 0)
            {
                explode();
            }
            else
            {
                Graphic.UnderAttack();
            }
            return true;
        }

        protected override void OnExploded()
        {
            GameState.Instance.Level.nEnemyDead++;
            GameState.Instance.Score += Score;
            // -1 means no drop; any other value must index SupplyPrefabs.
            if (SUP >= 0)
            {
                GameObject.Instantiate(SupplyPrefabs[SUP], transform.position, Quaternion.identity);
                GameState.Instance.nItemsCount++;
            }
        }

        public override void OnPartTriggerEnter(Collider other)
        {
            if (other.tag != "Player" || !IsAlive)
            {
                return;
            }
            other.GetComponent<AircraftPart>().Aircraft.ReceiveDamage(Damage);
        }
    }
}
