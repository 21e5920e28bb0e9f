/// <summary>
/// Six states, with idle first, so a field of this type that is never set reads as idle.
/// </summary>
public enum LeaderboardClientState
{
    idle,
    inRegister,
    inSetRecord,
    inGetSingleRecord,
    inGetLeaderboardData,
    Error,
}
