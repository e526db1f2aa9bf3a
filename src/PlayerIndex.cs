namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Which player craft: the hero the player flies, or the ghost replaying an earlier run.
    /// </summary>
    public enum PlayerIndex
    {
        Hero,
        Ghost
    }
}
