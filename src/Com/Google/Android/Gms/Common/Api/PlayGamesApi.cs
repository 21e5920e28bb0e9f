/*
 * Declares interface shapes for Google Play Games services: a result that carries a status, a
 * callback that receives such a result, player-stats loading that hands back a pending result, and
 * the internal client and token contracts. None of these types holds code. Implementers supply the
 * behaviour, and callers get answers through the given callbacks or the return values.
 */
using System;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
    /// <summary>
    /// The constraint lets a callback be typed to one specific result kind while still reaching
    /// getStatus through Result.
    /// </summary>
    public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
    {
        void onResult(R result);
    }
}
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }
    public interface PlayerStats
    {
        float getAverageSessionLength();
        float getChurnProbability();
        int getDaysSinceLastPlayed();
        int getNumberOfPurchases();
        int getNumberOfSessions();
        float getSessionPercentile();
        float getSpendPercentile();
        float getSpendProbability();
    }
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    }
}
namespace GooglePlayGames
{
    using System;
    using PInvoke = GooglePlayGames.Native.PInvoke;
    using Native = GooglePlayGames.Native;
    using UnityEngine;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(string playerId, bool reset);
        PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        /// <summary>
        /// Hands back the status code and the stats through the callback rather than returning
        /// them.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr, Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);
    }
    internal interface TokenClient
    {
        void SetRationale(string rationale);

        string GetEmail();
        /// <summary>
        /// Two forms exist: the one above returns the email directly, and this one delivers it with
        /// a status code to a callback.
        /// </summary>
        void GetEmail(Action<BasicApi.CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    }
    /// <summary>
    /// Signature for reporting progress on an id, with a bool handed back through the callback.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
