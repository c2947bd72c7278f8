// A stand-in for the Steam client and its servers: the API the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;

public static class SteamManager
{
    public static bool Initialized => SteamHost.Running;
}

namespace Steamworks
{
    public static class SteamAPI
    {
        public static void RunCallbacks()
        {
            Action[] ready;
            lock (SteamHost.Lock)
            {
                ready = SteamHost.Ready.ToArray();
                SteamHost.Ready.Clear();
            }
            foreach (var deliver in ready) deliver();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            lock (SteamHost.Lock) return new CSteamID(SteamHost.UserId);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => GetFriendPersonaName(SteamUser.GetSteamID());

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            lock (SteamHost.Lock) return SteamHost.Names.TryGetValue(steamIDFriend.m_SteamID, out string name) ? name : "";
        }
    }

    public static class SteamUserStats
    {
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int index = Array.IndexOf(SteamHost.BoardNames, pchLeaderboardName);
            lock (SteamHost.Lock)
                return SteamHost.Finish(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)(index + 1)), m_bLeaderboardFound = (byte)(index >= 0 ? 1 : 0) });
        }

        /// <summary>
        /// Ignores the upload method and pScoreDetails and always keeps the best score; Steam also
        /// offers a forced update and stores the details.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            lock (SteamHost.Lock)
            {
                var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
                var board = SteamHost.Find(hSteamLeaderboard);
                if (board != null)
                {
                    var (changed, rank, previous) = SteamHost.Upload(board, SteamHost.UserId, nScore);
                    result.m_bSuccess = 1;
                    result.m_bScoreChanged = (byte)(changed ? 1 : 0);
                    result.m_nGlobalRankNew = rank;
                    result.m_nGlobalRankPrevious = previous;
                }
                return SteamHost.Finish(result);
            }
        }

        // Global: ranks nRangeStart..nRangeEnd; GlobalAroundUser: those offsets from the user's rank (none without an entry).
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            lock (SteamHost.Lock)
            {
                var board = SteamHost.Find(hSteamLeaderboard) ?? new List<(ulong id, int score)>();
                int rank = 0;
                if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
                {
                    rank = board.FindIndex(e => e.id == SteamHost.UserId) + 1;
                    if (rank == 0) board = new List<(ulong id, int score)>();
                }
                var rows = Enumerable.Range(1, board.Count).Where(r => r >= rank + nRangeStart && r <= rank + nRangeEnd);
                return Downloaded(hSteamLeaderboard, board, rows);
            }
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            lock (SteamHost.Lock)
            {
                var board = SteamHost.Find(hSteamLeaderboard) ?? new List<(ulong id, int score)>();
                var users = prgUsers.Take(cUsers).Select(u => u.m_SteamID).ToList();
                return Downloaded(hSteamLeaderboard, board, Enumerable.Range(1, board.Count).Where(r => users.Contains(board[r - 1].id)));
            }
        }

        static SteamAPICall_t Downloaded(SteamLeaderboard_t handle, List<(ulong id, int score)> board, IEnumerable<int> ranks)
        {
            var entries = ranks.Select(r => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(board[r - 1].id), m_nGlobalRank = r, m_nScore = board[r - 1].score }).ToList();
            ulong entriesHandle = SteamHost.NewHandle();
            SteamHost.Downloads[entriesHandle] = entries;
            return SteamHost.Finish(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = handle, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(entriesHandle), m_cEntryCount = entries.Count });
        }

        /// <summary>
        /// pDetails is never filled, unlike Steam, which copies the entry's stored details into it.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            lock (SteamHost.Lock)
            {
                if (!SteamHost.Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var entries) || index < 0 || index >= entries.Count)
                    return false;
                pLeaderboardEntry = entries[index];
                return true;
            }
        }

        /// <summary>
        /// Accepts any name and returns true; Steam returns false for a name the game does not
        /// define.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            lock (SteamHost.Lock) SteamHost.Achievements.Add(pchName);
            return true;
        }

        /// <summary>
        /// Nothing is sent and no UserStatsStored_t callback follows, unlike Steam.
        /// </summary>
        public static bool StoreStats() => true;

        /// <summary>
        /// Returns true for an unknown name too, where Steam returns false.
        /// </summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            lock (SteamHost.Lock) pbAchieved = SteamHost.Achievements.Contains(pchName);
            return true;
        }
    }
}
