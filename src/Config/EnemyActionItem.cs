namespace Cytania.ProjectAircraft.Config
{
    /// <summary>
    /// One queued action of an enemy.
    /// </summary>
    public class EnemyActionItem
    {
    }
}
