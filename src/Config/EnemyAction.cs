using System.Collections.Generic;

namespace Cytania.ProjectAircraft.Config
{
    /// <summary>
    /// The actions queued for one enemy ID (LevelConfig.Add / GetEnemyByID).
    /// </summary>
    public class EnemyAction
    {
        public int nEnemyID;
        public List<EnemyActionItem> EnemyActionList = new List<EnemyActionItem>();
    }
}
