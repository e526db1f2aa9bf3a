namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Saved tutorial stages: NewPlayer1 is -7 once the in-game tutorial is over (GameUI), and
    /// NewPlayer2 stays at awardget or above until the menu tutorial has started a level.
    /// </summary>
    public enum NewPlayerInGame
    {
        supply7 = -7,
    }

    public enum NewPlayerStatus2
    {
        awardget = 0,
    }
}
