/*
 * Talks to a leaderboard web service over HTTP through coroutines and stores the results for
 * ScrLeaderboardManager to read. RequestAll starts a strict chain: RequestSetScore posts the
 * score, its success calls GetScore, that success calls GetLeaderboard, and that success parses
 * the friends list and starts image downloads. Each step runs only after the one before it
 * succeeds, and uses the token field saved by RequestAll. Any failed request sets
 * leaderboardClientState to Error and ends the chain. Callers poll allDataSet to learn that the
 * chain finished, and user images are fetched one user at a time, each finished download starting
 * the next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// Flat player record that ScrLeaderboardManager fills from the parsed responses; the constructor
/// leaves token and updated_at at their defaults.
/// </summary>
[Serializable]
public class UserInfo
{
    public string token;

    public string id;
    public string nickName;
    public string avatar;
    public string thumbnail;
    public int score;
    public int updated_at;

    public int money;
    /// <summary>
    /// ScrLeaderboardManager sets this to the zero-based position in the fetched list for rows, and
    /// to the server's rank for the current player.
    /// </summary>
    public int placeInLeaderboard;

    /// <summary>
    /// For list rows, ScrLeaderboardManager stores the row's updated_at value here as text.
    /// </summary>
    public string details;

    public UserInfo(string userId, string userName, int score, int money, int placeInLeaderboard, string details,
        string avatar,string thumbnail)
    {
        this.id = userId;
        this.nickName = userName;
        this.score = score;
        this.money = money;
        this.placeInLeaderboard = placeInLeaderboard;
        this.details = details;
        this.avatar = avatar;
        this.thumbnail = thumbnail;
    }
}

public class ScrLeaderboardClient : MonoBehaviour
{
    /// <summary>
    /// Raw response texts of the last requests, kept for inspection; each request method clears its
    /// own field before it starts.
    /// </summary>
    [Header("Debug")]
    public string databaseRecords = string.Empty;
    public string singleRecord = string.Empty;
    public string isRegister = string.Empty;
    public string isSetScore = string.Empty;
    public string userPlace = string.Empty;

    public string username = string.Empty;
    public string details = string.Empty;
    public string gameName = string.Empty;

    /// <summary>
    /// Which step of the chain is running: Error after any failed request, and idle once the
    /// leaderboard list has arrived or the requests are cancelled.
    /// </summary>
    public LeaderboardClientState leaderboardClientState;

    [Header("Main Data")]
    public Users users;
    public User user;

    public string getInfoToken;
    public string getSingleInfoToken;

    public string[] allRecords;

    public List<Texture2D> usersAvatar = new List<Texture2D>();
    public List<Texture2D> usersThumbnail = new List<Texture2D>();

    /// <summary>
    /// RequestSetScore and RequestGetScore pass this field on, not the argument given to SetScore,
    /// so RequestAll must set it before the chain runs.
    /// </summary>
    public string token;
    public int score;
    /// <summary>
    /// False from RequestAll until the leaderboard response is parsed; it turns true as soon as the
    /// thumbnail downloads are started, not when they finish.
    /// </summary>
    public bool allDataSet;

    public bool debugdata;

    public string jsonTestString;
    public string jsonBigString;

    public Texture2D userAvatar;
    public Texture2D userThumbnail;

    /// <summary>
    /// Index of the next user whose image is downloaded; the sequential download callbacks share
    /// it, and it is reset before each run.
    /// </summary>
    private int usersAvaNum;
    private int usersThumbNum;

    public void Register(string username)
    {
        isRegister = string.Empty;
        StartCoroutine(RequestRegister(username));
    }

    /// <summary>
    /// The details argument is not sent; only the score goes into the form body.
    /// </summary>
    public void SetScore(string token, int score, string details)
    {
        isSetScore = string.Empty;
        leaderboardClientState = LeaderboardClientState.inSetRecord;
        StartCoroutine(RequestSetScore("https://client.imnumbers.com/v1/score?access_token=" + token, score));
    }

    public void GetScore(string token)
    {
        singleRecord = string.Empty;
        leaderboardClientState = LeaderboardClientState.inGetSingleRecord;
        StartCoroutine(RequestGetScore("https://client.imnumbers.com/v1/user?access_token=" + token));
    }

    public void GetLeaderboard(string token)
    {
        databaseRecords = string.Empty;
        allRecords = new string[] { };
        userPlace = string.Empty;
        leaderboardClientState = LeaderboardClientState.inGetLeaderboardData;
        StartCoroutine(RequestLeaderboard("https://client.imnumbers.com/v1/leaderboard/friends?access_token=" + token));
    }

    /// <summary>
    /// Requests the given string as a URL and stores the reply text in isRegister.
    /// </summary>
    IEnumerator RequestRegister(string Connection)
    {
        WWW www = new WWW(Connection);
        yield return www;
        if (www.error != null)
        {
            if (debugdata) print(www.error);
            StopCoroutine("RequestRegister");
            leaderboardClientState = LeaderboardClientState.Error;
        }
        else
        {
            isRegister = www.text;
            Debug.Log("isRegister :" + www.text);
        }
    }

    IEnumerator RequestSetScore(string Connection, int score)
    {
        WWWForm form = new WWWForm();
        form.AddField("score", score);
        WWW www = new WWW(Connection, form);
        yield return www;
        if (www.error != null)
        {
            if (debugdata) print(www.error);
            StopCoroutine("RequestSetScore");
            leaderboardClientState = LeaderboardClientState.Error;
        }
        else
        {
            isSetScore = www.text;
            Debug.Log("isSetScore : " + www.text);
            // Continues the chain with the stored token field.
            GetScore(token);
        }
    }

    IEnumerator RequestGetScore(string Connection)
    {
        WWW www = new WWW(Connection);
        yield return www;
        if (www.error != null)
        {
            if (debugdata) print(www.error);
            StopCoroutine("RequestGetScore");
            leaderboardClientState = LeaderboardClientState.Error;
        }
        else
        {
            singleRecord = www.text;
            // The single-user reply must match the User layout; its nested rank becomes userPlace.
            user = JsonUtility.FromJson<User>(singleRecord);
            userPlace = user.data.data.rank.ToString();
            Debug.Log("singleRecord : " + www.text);
            // Moves to the last step with the same stored token.
            GetLeaderboard(token);
        }
    }

    IEnumerator RequestLeaderboard(string Connection)
    {
        WWW www = new WWW(Connection);
        yield return www;
        if (www.error != null)
        {
            if (debugdata) print(www.error);
            StopCoroutine("RequestLeaderboard");
            leaderboardClientState = LeaderboardClientState.Error;
        }
        else
        {
            databaseRecords = www.text;
            // Replaces the whole list; the downloads below index into users.data.
            users = JsonUtility.FromJson<Users>(databaseRecords);
            if (debugdata) Debug.Log("databaseRecords :" + www.text);

            leaderboardClientState = LeaderboardClientState.idle;

            // The current player's thumbnail is fetched only when its link is longer than ten
            // characters, so an empty or short value is skipped.
            if (user.data.thumbnail.Length > 10)
            {
                GetUserThumbnail(user.data.thumbnail);
            }

            // Both counters restart at zero so the thumbnail run begins with the first user.
            usersThumbNum = 0;
            usersAvaNum = 0;
            GetAllUsersThumbnail(0);

            allDataSet = true;
        }
    }

    /// <summary>
    /// Entry point for a full refresh. It clears allDataSet, saves the token and stops any running
    /// request or download so two chains never interleave, then posts the score.
    /// </summary>
    public void RequestAll(string token, int score, string details)
    {
        allDataSet = false;

        this.token = token;

        StopAllCoroutines();
        leaderboardClientState = LeaderboardClientState.inSetRecord;
        SetScore(token, score, details);
    }

    /// <summary>
    /// Parses already fetched texts into the same fields the network chain fills, without sending
    /// any request.
    /// </summary>
    public void JsonReader(string allData, string singleRecord)
    {
        users = JsonUtility.FromJson<Users>(allData);
        user = JsonUtility.FromJson<User>(singleRecord);
    }

    public void GetUserAvetar(string link)
    {
        StartCoroutine(downloadUserAvatar(link));
    }

    public void GetUserThumbnail(string link)
    {
        StartCoroutine(downloadUserThumbnail(link));
    }

    /// <summary>
    /// The 1x1 texture is only a starting size; LoadImageIntoTexture resizes it to the downloaded
    /// image. On error nothing is shown.
    /// </summary>
    IEnumerator downloadUserAvatar(string link)
    {
        userAvatar = new Texture2D(1, 1);
        WWW www = new WWW(link);
        yield return www;

        if (www.error != null)
        {
        }
        else
        {
            www.LoadImageIntoTexture(userAvatar);
            ScrGuiManager.instance.userLeaderBoardPrefabs.userAvetar.mainTexture = userAvatar;
        }
    }

    IEnumerator downloadUserThumbnail(string link)
    {
        userThumbnail = new Texture2D(1, 1);
        WWW www = new WWW(link);
        yield return www;

        if (www.error != null)
        {
        }
        else
        {
            www.LoadImageIntoTexture(userThumbnail);
            ScrGuiManager.instance.userLeaderBoardPrefabs.userAvetar.mainTexture = userThumbnail;
        }
    }

    /// <summary>
    /// Downloads avatars one after another. The num argument is only checked against the end and
    /// for the reset at zero; later steps use usersAvaNum. Users with a null avatar are skipped at
    /// once by recursion.
    /// </summary>
    public void GetAllUsersAvetar(int num)
    {
        if (num >= users.data.Count)
            return;

        if (num == 0)
            usersAvatar = new List<Texture2D>();

        if (users.data[num].avatar != null)
        {
            StartCoroutine(downloadAllUsersAvatar(users.data[num].avatar));
        }
        else
        {
            usersAvaNum++;
            GetAllUsersAvetar(usersAvaNum);
        }
    }

    IEnumerator downloadAllUsersAvatar(string link)
    {
        Texture2D img = new Texture2D(1, 1);
        WWW www = new WWW(link);
        yield return www;

        if (www.error != null)
        {
            usersAvaNum++;
            GetAllUsersAvetar(usersAvaNum);
        }
        else
        {
            www.LoadImageIntoTexture(img);
            usersAvatar.Add(img);

            // Users beyond the number of prefab slots are still downloaded and listed but not
            // shown.
            if (usersAvaNum < ScrGuiManager.instance.LeaderBoardPrefabs.Length)
            {
                ScrGuiManager.instance.LeaderBoardPrefabs[usersAvaNum].userAvetar.mainTexture = img;
            }

            usersAvaNum++;

            GetAllUsersAvetar(usersAvaNum);
        }
    }

    /// <summary>
    /// Same sequence for thumbnails. Example with three users where the second has a null link:
    /// user 0 goes to slot 0, index 1 is skipped, user 2 goes to slot 2, then index 3 reaches the
    /// count and the run ends. A failed download is not added to usersThumbnail, and from then on
    /// list positions stop matching user indexes.
    /// </summary>
    public void GetAllUsersThumbnail(int num)
    {
        if (num >= users.data.Count)
        {
            StopCoroutine("downloadAllUsersThumbnail");
            return;
        }

        if (num == 0)
            usersThumbnail = new List<Texture2D>();

        if (users.data[num].thumbnail != null)
        {
            StartCoroutine(downloadAllUsersThumbnail(users.data[num].thumbnail));
        }
        else
        {
            usersThumbNum++;
            GetAllUsersThumbnail(usersThumbNum);
        }
    }

    /// <summary>
    /// Each download advances the counter and starts the next one, whether it succeeds or fails, so
    /// only one thumbnail coroutine runs at a time.
    /// </summary>
    IEnumerator downloadAllUsersThumbnail(string link)
    {
        Texture2D img = new Texture2D(1, 1);
        WWW www = new WWW(link);
        yield return www;

        if (www.error != null)
        {
            usersThumbNum++;
            GetAllUsersThumbnail(usersThumbNum);
        }
        else
        {
            www.LoadImageIntoTexture(img);
            usersThumbnail.Add(img);

            // The prefab slot is chosen by user index, so a skipped user leaves its slot
            // untouched.
            if (usersThumbNum < ScrGuiManager.instance.LeaderBoardPrefabs.Length)
            {
                ScrGuiManager.instance.LeaderBoardPrefabs[usersThumbNum].userAvetar.mainTexture = img;
            }

            usersThumbNum++;
            GetAllUsersThumbnail(usersThumbNum);
        }
    }

    /// <summary>
    /// Stops every coroutine of this component, including image downloads, and marks the client
    /// idle; allDataSet keeps its value.
    /// </summary>
    public void CancelAllRequests()
    {
        leaderboardClientState = LeaderboardClientState.idle;
        StopAllCoroutines();
    }
}
