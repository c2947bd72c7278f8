/*
 * Fills a ten-row leaderboard panel from one of two leaderboard controllers, chosen by the
 * historyMode or randomMode flag when InitLeaderboard runs. Each Get...Data method asks its
 * controller to download scores, then takes the controller's rank, name, score and avatar arrays
 * into local fields and writes them into the row widgets by index. Rows whose name matches the
 * controller's userName are tinted yellow and all others white, so the current player stands out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LeaderboardPainel : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recent instance, giving other code a static handle to the panel.
    /// </summary>
    public static LeaderboardPainel instance;
    /// <summary>
    /// historyMode is checked first, so if both are true only the history board loads; if neither
    /// is true InitLeaderboard does nothing.
    /// </summary>
    public bool historyMode, randomMode;
    public Text LeaderboardTitle;
    /// <summary>
    /// Each row widget array is indexed in step with ranks, names, scores and avatar, so row i of
    /// all four shows entry i.
    /// </summary>
    public Text[] txt_rank = new Text[10];
    public Text[] txt_name = new Text[10];
    public Text[] txt_score = new Text[10];
    public Image[] img_avatar = new Image[10];
    string userName;
    int[] ranks = new int[10];
    string[] names = new string[10];
    int[] scores = new int[10];
    Texture2D[] avatar = new Texture2D[10];
    /// <summary>
    /// Source area for Sprite.Create: a 180 by 180 region from the texture's bottom-left corner, so
    /// each avatar texture must be at least that size.
    /// </summary>
    Rect rect = new Rect (0, 0, 180, 180);
    /// <summary>
    /// Zero pivot; Sprite.Create reads it as normalized, placing the pivot at the sprite's
    /// bottom-left corner.
    /// </summary>
    Vector2 pivot = new Vector2 ();

    private void Awake ()
    {
        instance = this;
    }

    private void Start ()
    {
        // Every img_avatar slot must be assigned in the Inspector, or this loop throws on the
        // first empty one. A filled row shows its avatar once there is one.
        for (int i = 0; i < img_avatar.Length; i++)
        {
            img_avatar[i].enabled = false;
        }
    }

    public void InitLeaderboard ()
    {
        if(historyMode)
        {
            singlePlayer_LeaderboardController.instance.DownloadScore ();
            GetHistoryModeLeaderboardData ();
        }else if(randomMode)
        {
            arcade_LeaderboardController.instance.DownloadScore ();
            GetRandomModeLeaderboardData ();
        }
    }

    void GetHistoryModeLeaderboardData ()
    {
        singlePlayer_LeaderboardController controller = singlePlayer_LeaderboardController.instance;
        controller.DownloadScore ();
        userName = controller.userName;
        // These assignments take the controller's arrays themselves, not copies, so later changes
        // in the controller show through these fields.
        ranks = controller.leaderboardRankList;
        names = controller.leaderboardNameList;
        scores = controller.leaderboardScoreList;
        avatar = controller.downloadedAvatarUserList;

        for (int i = 0; i < 10; i++)
        {
            // A row with no entry (rank 0) is left blank.
            txt_rank[i].text = ranks[i] > 0 ? ranks[i].ToString () : "";
            txt_name[i].text = names[i];
            // The score is blanked on the same rank test as the rank column, so a row with no
            // entry shows only whatever name text it has.
            txt_score[i].text = ranks[i] > 0 ? scores[i].ToString () : "";
            img_avatar[i].sprite = Sprite.Create (avatar[i], rect, pivot);
            // The image is hidden when no avatar texture has arrived for that row.
            img_avatar[i].enabled = avatar[i] != null;
        }
        LeaderboardTitle.text = "History Mode";

        // Colors are set on every row each call, so a highlight from an earlier load doesn't
        // linger; every row whose name equals userName turns yellow, duplicates included.
        for (int j = 0; j < names.Length; j++)
        {
            if (names[j] == userName)
            {
                txt_name[j].color = Color.yellow;
                txt_rank[j].color = Color.yellow;
                txt_score[j].color = Color.yellow;
            }
            else
            {
                txt_name[j].color = Color.white;
                txt_rank[j].color = Color.white;
                txt_score[j].color = Color.white;
            }
        }
    }

    void GetRandomModeLeaderboardData()
    {
        arcade_LeaderboardController controller = arcade_LeaderboardController.instance;
        controller.DownloadScore();
        userName = controller.userName;
        ranks = controller.leaderboardRankList;
        names = controller.leaderboardNameList;
        scores = controller.leaderboardScoreList;
        avatar = controller.downloadedAvatarUserList;

        for (int i = 0; i < 10; i++)
        {
            txt_rank[i].text = ranks[i] > 0 ? ranks[i].ToString() : "";
            txt_name[i].text = names[i];
            // "D5" pads the arcade score to five digits, so 42 shows as 00042; the history board
            // uses plain ToString.
            txt_score[i].text = ranks[i] > 0 ? scores[i].ToString("D5") : "";
            img_avatar[i].sprite = Sprite.Create(avatar[i], rect, pivot);
            img_avatar[i].enabled = avatar[i] != null;
        }
        LeaderboardTitle.text = "Arcade Mode";

        for (int j = 0; j < names.Length; j++)
        {
            if (names[j] == userName)
            {
                txt_name[j].color = Color.yellow;
                txt_rank[j].color = Color.yellow;
                txt_score[j].color = Color.yellow;
            }
            else
            {
                txt_name[j].color = Color.white;
                txt_rank[j].color = Color.white;
                txt_score[j].color = Color.white;
            }
        }
    }

}
