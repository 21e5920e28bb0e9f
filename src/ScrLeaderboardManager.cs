/*
 * Drives the leaderboard screen. It keeps the current player's record, asks ScrLeaderboardClient
 * for a full refresh and polls until the client reports all data set, then hands the rows to
 * ScrGuiManager. A token shorter than two characters counts as not logged in, and then no request
 * is made. Polling uses Invoke, with a timeout that backs out of the screen if the data never
 * arrives, as happens after a failed request.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrLeaderboardManager : MonoBehaviour
{
    public string gameName;

    public UserInfo userInfo;

    public List<UserInfo> allUsersInfoList = new List<UserInfo>();
    public List<dreamloLeaderBoard.Score> scoreList = new List<dreamloLeaderBoard.Score>();

    public dreamloLeaderBoard DreamloLeaderBoard;
    public ScrLeaderboardClient leaderboardClient;

    public int maxGetRecord;

    public float timer;
    public float timeout = 5f;

    string details = string.Empty;

    // Use this for initialization
    void Start ()
    {
        // Seeds the record from saved game data; the token must not be null, because its Length is
        // read below.
        userInfo.token = ScrGameData.instance.token;
        userInfo.id = ScrGameData.instance.userId;
        userInfo.score = ScrGameData.instance.playerScore;
        userInfo.nickName = ScrGameData.instance.userName;
        userInfo.avatar = ScrGameData.instance.avatar;
        userInfo.thumbnail = ScrGameData.instance.thumbnail;

        if (userInfo.token.Length < 2)
        {
            ScrGuiManager.instance.ChekLoginBtn(true);
        }
        else
        {
            ScrGuiManager.instance.ChekLoginBtn(false);
        }
    }

    string time
    {
        get
        {
            return System.DateTime.Now.ToString("hh:mm:ss-MM/dd/yyyy");
        }
    }

    /// <summary>
    /// Cancels any earlier poll before starting, so only one poll loop runs, and reads the latest
    /// score before posting it.
    /// </summary>
    public void GetLeaderboardData()
    {
        if (userInfo.token.Length < 2)
            return;

        ScrGuiManager.instance.connectionPanel.SetActive(true);
        timer = 0;
        CancelInvoke("LeaderboardProcess");
        UpdateScore();
        leaderboardClient.RequestAll(userInfo.token, userInfo.score, details);
        LeaderboardProcess();
    }

    public void UpdateScore()
    {
        userInfo.score = ScrGameData.instance.playerScore;
    }

    /// <summary>
    /// Reschedules itself through Invoke with a delay of one frame's unscaled time, and timer adds
    /// that same delay on each call, so it tracks real seconds. With timeout 5 at 60 frames per
    /// second, it gives up after about 300 calls by firing the back button's handlers and
    /// cancelling every Invoke on this component.
    /// </summary>
    void LeaderboardProcess()
    {
        if (leaderboardClient.allDataSet)
        {
            ScrGuiManager.instance.connectionPanel.SetActive(false);
            CreateLeaderboardData();
            CancelInvoke("LeaderboardProcess");
            return;
        }

        if (!IsInvoking("LeaderboardProcess"))
        {
            Invoke("LeaderboardProcess", Time.unscaledDeltaTime);
        }

        if (timer < timeout)
        {
            timer += Time.unscaledDeltaTime;
        }
        else
        {
            timer = 0;
            EventDelegate.Execute(ScrGuiManager.instance.leaderboardBackbtn.onClick);
            ScrGuiManager.instance.connectionPanel.SetActive(false);
            CancelInvoke();
        }
    }

    public void CreateLeaderboardData()
    {
        // When the list has 20 rows or fewer, every row is used; a longer list is cut to
        // maxGetRecord. Example: 15 rows give 15, and 30 rows with maxGetRecord 25 give 25.
        int maxR = leaderboardClient.users.data.Count - 1 < 20 ? leaderboardClient.users.data.Count : maxGetRecord;

        allUsersInfoList = new List<UserInfo>();

        userInfo.id = leaderboardClient.user.data.id.ToString();
        userInfo.nickName = leaderboardClient.user.data.nickname;
        userInfo.avatar = leaderboardClient.user.data.avatar;
        userInfo.thumbnail = leaderboardClient.user.data.thumbnail;

        userInfo.placeInLeaderboard = leaderboardClient.user.data.data.rank;
        userInfo.score = leaderboardClient.user.data.data.score;
        userInfo.updated_at = leaderboardClient.user.data.data.updated_at;

        ScrGuiManager.instance.ClearUnuseLeaderboardParts();

        // Each row's place is its zero-based list index, money is 0, and details carries
        // updated_at as text.
        for (int i = 0; i < maxR; i++)
        {
            allUsersInfoList.Add(new UserInfo(leaderboardClient.users.data[i].id.ToString(),
                leaderboardClient.users.data[i].nickname,
                leaderboardClient.users.data[i].score, 0,
                i, leaderboardClient.users.data[i].updated_at.ToString(),
                leaderboardClient.users.data[i].avatar,
                leaderboardClient.users.data[i].thumbnail));

            ScrGuiManager.instance.CreateMainLeaderBoardList(allUsersInfoList[i], userInfo);
        }

        ScrGuiManager.instance.CreateUserBoard(userInfo);
    }

    /// <summary>
    /// Opens the profile by sending OnClick to its button, shows the id, and gives the name label
    /// focus through UICamera.
    /// </summary>
    public void ToCreateUserName()
    {
        ScrGuiManager.instance.profileBtn.SendMessage("OnClick");
        ScrGuiManager.instance.idLbl.text = "id : " + userInfo.id.ToString();
        UICamera.selectedObject = ScrGuiManager.instance.userNameLbl.gameObject;
    }

    /// <summary>
    /// Without a token this starts the external login on the same GameObject;
    /// ScrLoginToNumbers.setAccessToken then refreshes the leaderboard if that screen is open.
    /// </summary>
    public void Login()
    {
        if (userInfo.token.Length < 2)
        {
            GetComponent<ScrLoginToNumbers>().RequestLogin();
        }
        else
        {
            GetLeaderboardData();
        }
    }

    public void CancelLeaderboardProcess()
    {
        CancelInvoke();
        leaderboardClient.CancelAllRequests();
    }

    /// <summary>
    /// Posts a random score from 1 to 99999, since the int form of Random.Range excludes the upper
    /// bound. A successful post still runs the GetScore and GetLeaderboard steps with the client's
    /// stored token.
    /// </summary>
    public void SetRandomScore()
    {
        if(userInfo.token.Length > 2)
            leaderboardClient.SetScore(userInfo.token, Random.Range(1, 100000), string.Empty);
    }
}
