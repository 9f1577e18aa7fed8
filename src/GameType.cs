/// <summary>
/// Game mode held in CALVILIO_Hero.nGameMode: 0 chase, 1 mission.
/// </summary>
public enum GameType
{
    GAME_CHASE = 0,
    GAME_MISSION = 1
}
