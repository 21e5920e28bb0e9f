// Type-only stand-ins for plug-ins that the scripts name but never call: the A* Pathfinding
// project (the delegate files), Google Play Games and Google Play services (PlayGamesApi.cs),
// the dreamlo leaderboard (ScrLeaderboardManager) and SimpleJSON (ScrLeaderboardClient).
namespace Pathfinding
{
    public class Path { }
    public class GraphNode { }
    public class NavGraph { }
    public struct Progress { }
}

public class AstarPath : UnityEngine.MonoBehaviour { }

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success }
    public class PlayerStats { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}

public class dreamloLeaderBoard : UnityEngine.MonoBehaviour
{
    [System.Serializable]
    public struct Score { }
}

namespace SimpleJSON
{
    public class JSONNode { }
}
