// A stand-in for the Steam client and its servers: their state, in memory, and the host's controls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamHost
    {
        internal static readonly object Lock = new object();
        internal static readonly string[] BoardNames = { "_singlePlayerLeaderboard", "_arcadeLeaderboard" };
        // Each board's entries in rank order; a board's handle is its index + 1.
        internal static readonly List<(ulong id, int score)>[] Boards = BoardNames.Select(_ => new List<(ulong id, int score)>()).ToArray();
        internal static readonly Dictionary<ulong, string> Names = new Dictionary<ulong, string>();
        internal static readonly Dictionary<ulong, object> Results = new Dictionary<ulong, object>();
        internal static readonly Dictionary<ulong, List<LeaderboardEntry_t>> Downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        internal static readonly List<Action> Ready = new List<Action>();
        internal static ulong UserId;
        static ulong s_lastHandle;

        public static bool Running { get; set; }
        public static ISet<string> Achievements { get; } = new HashSet<string>();

        static SteamHost() { Reset(); }

        public static void Reset()
        {
            lock (Lock)
            {
                foreach (var board in Boards) board.Clear();
                Names.Clear();
                Results.Clear();
                Downloads.Clear();
                Ready.Clear();
                Achievements.Clear();
                SetUser(76561197960265729, "Player");
                Running = true;
            }
        }

        public static void SetUser(ulong steamId, string personaName)
        {
            lock (Lock)
            {
                UserId = steamId;
                Names[steamId] = personaName;
            }
        }

        public static void AddEntry(string board, ulong steamId, string personaName, int score)
        {
            lock (Lock)
            {
                Names[steamId] = personaName;
                Upload(Boards[Array.IndexOf(BoardNames, board)], steamId, score);
            }
        }

        public static IList<(ulong id, string name, int score, int rank)> Board(string board)
        {
            lock (Lock)
                return Boards[Array.IndexOf(BoardNames, board)].Select((e, i) => (e.id, Names[e.id], e.score, i + 1)).ToList();
        }

        internal static List<(ulong id, int score)> Find(SteamLeaderboard_t board) =>
            board.m_SteamLeaderboard >= 1 && board.m_SteamLeaderboard <= (ulong)Boards.Length ? Boards[board.m_SteamLeaderboard - 1] : null;

        // Keep best: the entry moves only when the score beats the stored one; a tie ranks below those already there.
        internal static (bool changed, int rank, int previous) Upload(List<(ulong id, int score)> board, ulong id, int score)
        {
            int old = board.FindIndex(e => e.id == id);
            if (old >= 0 && board[old].score >= score) return (false, old + 1, old + 1);
            if (old >= 0) board.RemoveAt(old);
            int at = board.FindIndex(e => e.score < score);
            if (at < 0) at = board.Count;
            board.Insert(at, (id, score));
            return (true, at + 1, old + 1);
        }

        internal static ulong NewHandle() => ++s_lastHandle;

        // The servers answer at once; the result waits for a CallResult and SteamAPI.RunCallbacks.
        internal static SteamAPICall_t Finish(object result)
        {
            // While Running is false, no result is stored and the handle is 0, the value
            // Steamworks names k_uAPICallInvalid.
            if (!Running) return default;
            ulong call = NewHandle();
            Results[call] = result;
            return new SteamAPICall_t(call);
        }
    }
}
