/*
 * Starts a login through an Android Java library and takes the resulting access token back. Awake
 * looks up the running Unity activity and the login class, and RequestLogin initialises the
 * library with the client settings and then calls authenticate with that activity. setAccessToken
 * receives the token as a string and spreads it to the leaderboard manager and the saved game
 * data.
 */
using System.Net.Sockets;
using UnityEngine;

public class ScrLoginToNumbers : MonoBehaviour
{
    AndroidJavaClass loginClass;
    AndroidJavaClass loginClassInstance;
    AndroidJavaObject activity;

    public string id = "YOUR_CLIENT_ID";
    public string secret = "YOUR_CLIENT_SECRET";
    public string redirect_url = "http://dev.imnumbers.com/cb/getaway";
    public string scopes = "basic+friends+leaderboard";

    public string accessToken = string.Empty;

    void Awake()
    {
        Connect();
    }

    public void Connect()
  {
	// The static currentActivity of com.unity3d.player.UnityPlayer is the usual way to reach the
	// running Android activity from Unity.
	AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        loginClass = new AndroidJavaClass("com.hmomeni.numberslogin.NumbersAuth");
   }

    public void RequestLogin()
  {
        loginClass.CallStatic("Init", id, secret, redirect_url, scopes, null);
        loginClass.CallStatic("authenticate", activity);
    }

   void OnApplicationFocus(bool focusStatus)
  {
      
  }
   
    public void GetToken()
    {
        // Reports only whether a token is present, never its value.
        string token = loginClass.GetStatic<string>("token");
        print(string.IsNullOrEmpty(token) ? "token missing" : "token received");
    }

    public void setAccessToken(string accessToken)
    {
        // Values equal to "Init" or "authenticate", or with 10 characters or fewer, are ignored,
        // so only a longer string is taken as a token.
        if (accessToken != "Init" && accessToken != "authenticate" && accessToken.Length > 10)
        {
            this.accessToken = accessToken;

            GetComponent<ScrLeaderboardManager>().userInfo.token = accessToken;
            ScrGameData.instance.token = accessToken;

            // Every accepted token adds the login gift again, and game data is saved at once so
            // the money persists.
            ScrGameData.instance.playerMoney += ScrGameManager.instance.getMoneyAfterLogin;
            ScrGuiManager.instance.ShowLoginMoneyGift
                (ScrGameManager.instance.getMoneyAfterLogin.ToString());

            ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);

            ScrGuiManager.instance.ChekLoginBtn(false);

            // Refreshes the leaderboard only when that screen is open.
            if (ScrGuiManager.instance.currentSection == SectionEnum.LeaderBoard)
            {
                GetComponent<ScrLeaderboardManager>().GetLeaderboardData();
            }
        }
    }
}
