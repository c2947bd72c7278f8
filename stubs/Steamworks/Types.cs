// A stand-in for the Steam client and its servers: the handles and results of the Steamworks API.
using System;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public override string ToString() => m_SteamLeaderboard.ToString();
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public override string ToString() => m_SteamLeaderboardEntries.ToString();
    }

    /// <summary>
    /// Only KeepBest is defined; Steamworks also has None and ForceUpdate.
    /// </summary>
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }

    /// <summary>
    /// Steamworks also defines Friends and Users requests, which this stub lacks.
    /// </summary>
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1 }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public const int k_iCallback = 1105;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    // Set(call) queues the call's finished result for the callback; SteamAPI.RunCallbacks delivers it.
    public class CallResult<T>
    {
        Action<T, bool> m_Func;

        public CallResult(Action<T, bool> func = null) { m_Func = func; }

        public static CallResult<T> Create(Action<T, bool> func = null) => new CallResult<T>(func);

        /// <summary>
        /// The failure flag passed to the callback is always false, and a handle with no stored
        /// result queues nothing.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, Action<T, bool> func = null)
        {
            if (func != null) m_Func = func;
            lock (SteamHost.Lock)
                if (SteamHost.Results.Remove(hAPICall.m_SteamAPICall, out object result))
                    SteamHost.Ready.Add(() => m_Func?.Invoke((T)result, false));
        }
    }
}
