/// <summary>
/// Picks which saved data set to act on: none, settings or game data.
/// </summary>
public enum settingSectionsEnum : int
{
    none = 0,
    GameSetting = 1,
    Gamedata = 2,
}
