/*
 * Keeps the single-player mode's Steam leaderboard in sync: it looks up the board by name, uploads
 * scores with keep-best rules, and fills ten display slots of names, scores and ranks from
 * downloads. Every Steam request is asynchronous, so results only reach the handlers when Update
 * pumps SteamAPI.RunCallbacks after the one-second timer raises a flag. Init must complete its
 * lookup before UpdateScore or either download does anything. All Steam state is static, so every
 * instance of this class shares one board.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using System.Threading;

public class singlePlayer_LeaderboardController : MonoBehaviour
{
    public static singlePlayer_LeaderboardController instance;
    
    /// <summary>
    /// Reassigning this switches boards: the next Update notices the difference from
    /// s_leaderboardName and calls Init for the new name.
    /// </summary>
    public static string leaderboardName = "_singlePlayerLeaderboard";
    /// <summary>
    /// Name used in the Steam lookup and in the upload log.
    /// </summary>
    private static string s_leaderboardName = "_singlePlayerLeaderboard";

    public string userName;
    
    /// <summary>
    /// Slot i of each array describes the same entry; their length of ten matches
    /// m_nLeaderboardEntries, which the fill loop walks.
    /// </summary>
    public string[] leaderboardNameList = new string[10];
    public int[] leaderboardScoreList = new int[10];
    public int[] leaderboardRankList = new int[10];
    public Texture2D[] downloadedAvatarUserList = new Texture2D[10];

    /// <summary>
    /// KeepBest means a worse score leaves the player's stored entry unchanged.
    /// </summary>
    const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    /// <summary>
    /// Assigned from every lookup result, found or not; s_initialized guards its use.
    /// </summary>
    public static SteamLeaderboard_t m_SteamLeaderboard;
    public static SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

    public static LeaderboardEntry_t[] m_nLeaderboardEntries = new LeaderboardEntry_t[10];

    /// <summary>
    /// Cleared only by a failed or not-found lookup result; until the first result arrives it stays
    /// false and calls are refused with a log.
    /// </summary>
    private static bool s_initialized = false;

    private static System.Threading.Timer timer1;
    // Set by the timer's thread; Update runs the callbacks on the main thread.
    private static volatile bool s_callbacksDue;

    /// <summary>
    /// Replaced in OnEnable by instances bound to the handlers below, provided Steam is initialized
    /// then.
    /// </summary>
    private static CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    private static CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    private static CallResult<LeaderboardScoresDownloaded_t> m_ScoreDownloaded = new CallResult<LeaderboardScoresDownloaded_t>();

    private void Awake()
    {
        // Starts the asynchronous board lookup; the answer is handled later, once Update runs the
        // callbacks.
        Init();
        instance = this;
    }

    /// <summary>
    /// DownloadScore and DownloadScorePerUser call Set without a handler, so they rely on
    /// OnLeaderboardScoreDownloaded being bound here.
    /// </summary>
    void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            m_findResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
            m_uploadResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardUploadResult);
            m_ScoreDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoreDownloaded);
        }
    }

    void Update()
    {
        if (s_leaderboardName != leaderboardName)
        {
            s_leaderboardName = leaderboardName;
            Init();
        }

        // Callbacks run only when the timer has raised the flag, which keeps Steam dispatch on the
        // main thread and limits it to about once a second.
        if (s_callbacksDue)
        {
            s_callbacksDue = false;
            SteamAPI.RunCallbacks();
        }


    }

    /// <summary>
    /// Refused with a log until the board was found; the result is only logged by
    /// OnLeaderboardUploadResult.
    /// </summary>
    public static void UpdateScore(int score)
    {
        if (!s_initialized) {
            Debug.Log("Não é possível carregar na tabela de classificação porque ainda não está carregado");
            return;
        }

        Debug.Log("uploading score(" + score + ") para o steam leaderboard(" + s_leaderboardName + ")");
        
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, s_leaderboardMethod, score, null, 0);
        m_uploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
    }

    public void DownloadScore()
    {
        if (!s_initialized)
        {
            Debug.Log("Não é possível baixar na tabela de classificação porque ainda não está carregado");
            return;
        }

        // Range -4 to 5 around the user gives up to ten rows, one per slot; a user at rank 3 asks
        // for rows from rank -1 to 8.
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -4, 5);
        // Uses the handler bound in OnEnable, on the instance that bound it last.
        m_ScoreDownloaded.Set(hSteamAPICall);

    }

    public static void DownloadScorePerUser()
    {
        if (!s_initialized)
        {
            Debug.Log("Não é possível baixar na tabela de classificação porque ainda não está carregado");
            return;
        }

        // A single-user request: only slot 0 can be filled, and the handler clears the remaining
        // nine.
        CSteamID[] specialUsers = { SteamUser.GetSteamID() };

        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, specialUsers, specialUsers.Length);
        m_ScoreDownloaded.Set(hSteamAPICall);
    }


    /// <summary>
    /// Called on Awake and after a board-name change; s_initialized is not reset here, only by the
    /// lookup result.
    /// </summary>
    public static void Init()
    {
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(s_leaderboardName);
        m_findResult.Set(hSteamAPICall, OnLeaderboardFindResult);

        InitTimer();
    }

    static void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
        // Uploads and downloads wait for a board that was found.
        s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
    }
    static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
    }

    /// <summary>
    /// A failed download leaves the arrays as they were, though the entries handle is overwritten
    /// first.
    /// </summary>
    void OnLeaderboardScoreDownloaded(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount);

        m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

        if (!failure) {
            // Slots past the returned count are emptied (rank 0, no name), so nothing stale shows.
            for (int index = 0; index < m_nLeaderboardEntries.Length; index++)
            {
                m_nLeaderboardEntries[index] = new LeaderboardEntry_t();
                if (index < pCallback.m_cEntryCount)
                {
                    // Reads entry index of the downloaded set into its slot without detail values.
                    SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, index, out m_nLeaderboardEntries[index], null, 0);
                }
                
                leaderboardScoreList[index] = m_nLeaderboardEntries[index].m_nScore;
                // The persona name comes from the entry's Steam ID; slots beyond the count get an
                // empty name without a lookup.
                leaderboardNameList[index] = index < pCallback.m_cEntryCount ? SteamFriends.GetFriendPersonaName(m_nLeaderboardEntries[index].m_steamIDUser) : "";
                leaderboardRankList[index] = m_nLeaderboardEntries[index].m_nGlobalRank;
            }

            // Refreshes the local player's persona name after each successful download.
            userName = SteamFriends.GetPersonaName();
        }
    }

    public static void InitTimer()
    {
        // Each Init call replaces the one-second timer that asks Update to pump SteamAPI.RunCallbacks.
        timer1?.Dispose();
        // First tick fires immediately (due time 0), then every 1000 ms on a thread-pool thread.
        timer1 = new System.Threading.Timer(timer1_Tick, null, 0, 1000);

    }
    /// <summary>
    /// Runs off the main thread, so it only raises the flag that Update checks.
    /// </summary>
    private static void timer1_Tick(object state)
    {
        s_callbacksDue = true;
    }

}
