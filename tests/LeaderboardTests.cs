/*
 * Runs the leaderboard against a local NumbersServer. Engine.HostMap sends the client's host to
 * that server's port, and scores are posted to it over HTTP. The game's client is driven by
 * sending setAccessToken to the Leaderboard object and then stepping frames until it reports.
 * Tests cover the login plugin calls and one-time money gift, filling and highlighting the board,
 * and the error state timing out back to the menu.
 */
using System.Linq;
using System.Net.Http;
using NumbersServer;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    const string Token = "playertoken-0123456789";

    static Server StartServer()
    {
        // FreePort picks the port. The host map entry makes the client's requests reach this
        // server instead of its usual host.
        Server server = Server.Start(Server.FreePort());
        Engine.HostMap["client.imnumbers.com"] = "127.0.0.1:" + server.Port;
        return server;
    }

    static void PostScore(Server server, string token, int score)
    {
        using HttpClient http = new HttpClient();
        // Posts a form with one score field for the token and throws unless the response has a
        // success status.
        http.PostAsync("http://127.0.0.1:" + server.Port + "/v1/score?access_token=" + token,
            new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("score", score.ToString()) })).Result.EnsureSuccessStatusCode();
    }

    static void WaitFor(System.Func<bool> done)
    {
        // Steps at most 300 frames and stops early once the condition holds. Callers assert
        // afterwards, so running out of frames shows up as a failed assertion.
        for (int i = 0; i < 300 && !done(); i++) Engine.Frame();
    }

    [Fact]
    public void LoginAsksThePluginAndTheTokenGivesMoneyOnce()
    {
        string dir = Play.Start();
        Play.Click("LoginBtn");
        // Login calls Init and authenticate on the NumbersAuth plugin class, recorded in
        // Engine.DeviceCalls.
        Assert.Contains(Engine.DeviceCalls, c => c.Contains("NumbersAuth.CallStatic Init("));
        Assert.Contains(Engine.DeviceCalls, c => c.Contains("NumbersAuth.CallStatic authenticate("));
        // Neither of these two values is taken as a token, so the money stays 0. The real token is
        // stored, gives 100 money and disables the login button.
        Play.Find("Leaderboard").SendMessage("setAccessToken", "authenticate");
        Play.Find("Leaderboard").SendMessage("setAccessToken", "short");
        Assert.Equal(0, ScrGameData.instance.playerMoney);
        Play.Find("Leaderboard").SendMessage("setAccessToken", Token);
        Assert.Equal(Token, ScrGameData.instance.token);
        Assert.Equal(100, ScrGameData.instance.playerMoney);
        Assert.Equal("100", Play.Text("LoginGiftMoneyLbl"));
        Assert.Equal(UIButtonColor.State.Disabled, Play.Find("LoginBtn").GetComponent<UIButton>().state);
        // Restarting on the same save folder reads the token back and keeps the login collider
        // off.
        Play.Start(dir);
        Assert.Equal(Token, ScrGameData.instance.token);
        Assert.False(Play.Find("LoginBtn").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void TheBoardFillsFromTheServerWithThePlayerHighlighted()
    {
        using Server server = StartServer();
        // This rival posts 900 and then 100, and the board later shows 900, so the lower score
        // does not replace the higher one.
        PostScore(server, "rival-one-token", 900);
        PostScore(server, "rival-one-token", 100);
        PostScore(server, "rival-two-token", 300);
        for (int i = 1; i <= 9; i++)
            PostScore(server, "rival-token-" + i, 10 * i);
        // One rival gets a picture address and another none. The avatars checked are still 8 wide,
        // and no error is logged.
        server.SetPicture("rival-token-5", "https://client.imnumbers.com/v1/thumbnail/999.png");
        server.SetPicture("rival-token-1", null);
        Play.Start();
        ScrGameData.instance.playerScore = 500;
        Play.Click("LeaderBoardBtn");
        Play.Find("Leaderboard").SendMessage("setAccessToken", Token);
        Assert.True(Play.Find("ConnectionPanel").activeSelf);
        ScrLeaderboardClient client = Play.Find("Leaderboard").GetComponent<ScrLeaderboardClient>();
        // The board counts as loaded when allDataSet is set and ten thumbnails have arrived. Two
        // more frames let the connection panel close.
        WaitFor(() => client.allDataSet && client.usersThumbnail.Count == 10);
        Engine.Frames(2);
        Assert.False(Play.Find("ConnectionPanel").activeSelf);
        // With the player at 500, the top three scores are 900, 500 and 300. The player's row is
        // second and uses bgSelectedColor, and row 1 shows gold while row 4 does not.
        Assert.Equal(new[] { "900", "500", "300" }, new[] { "Row1", "Row2", "Row3" }.Select(r => Play.Text(r + "ScoreLbl")));
        ScrLeaderBoardPrefab mine = ScrGuiManager.instance.LeaderBoardPrefabs[1];
        Assert.Equal(mine.bgSelectedColor, mine.bgColor.color);
        Assert.Equal("Unregistered", Play.Text("Row13NameLbl"));
        Assert.Equal("10", Play.Text("Row12ScoreLbl"));
        Assert.True(Play.Find("Row1Gold").activeSelf);
        Assert.False(Play.Find("Row4Gold").activeSelf);
        Assert.Empty(Engine.Errors);
        Assert.Equal("2", Play.Text("UserRowPlaceLbl"));
        Assert.Equal("500", Play.Text("UserRowScoreLbl"));
        Assert.Equal(8, ScrGuiManager.instance.LeaderBoardPrefabs[2].userAvetar.mainTexture.width);
        Assert.Equal(8, ScrGuiManager.instance.LeaderBoardPrefabs[8].userAvetar.mainTexture.width);
        Assert.Equal("Ready", Play.Text("ConnectionStateLbl"));

        Play.Click("RandomScoreBtn");
        // After RandomScoreBtn, isSetScore fills with a reply holding a score field.
        WaitFor(() => client.isSetScore.Length > 0);
        Assert.Contains("\"score\":", client.isSetScore);
        Play.Click("CreateUserNameBtn", 20);
        Assert.True(Play.Find("ProfilePanel").activeSelf);
        Assert.StartsWith("id : ", Play.Text("IdLbl"));
    }

    [Fact]
    public void ARefusingServerShowsErrorAndTheTimeoutGoesBack()
    {
        using Server server = StartServer();
        // With Refuse set, the client ends in the Error state. About 320 frames later the timeout
        // returns to the menu with the leaderboard and connection panels closed.
        server.Refuse = true;
        Play.Start();
        Play.Find("Leaderboard").SendMessage("setAccessToken", Token);
        Play.Click("LeaderBoardBtn");
        ScrLeaderboardClient client = ScrGuiManager.instance.leaboardManager.leaderboardClient;
        WaitFor(() => client.leaderboardClientState == LeaderboardClientState.Error);
        Engine.Frames(1);
        Assert.Equal("Error", Play.Text("ConnectionStateLbl"));
        Engine.Frames(320);
        Assert.Equal(SectionEnum.menu, ScrGuiManager.instance.currentSection);
        Assert.False(Play.Find("ConnectionPanel").activeSelf);
        Assert.False(Play.Find("LeaderBoardPanel").activeSelf);
        Assert.True(Play.Find("MainMenu").activeSelf);

        server.Refuse = false;
        Play.Click("LeaderBoardBtn");
        // Cancelling a running request returns the client to idle with allDataSet false.
        ScrGuiManager.instance.leaboardManager.CancelLeaderboardProcess();
        Engine.Frames(5);
        Assert.Equal(LeaderboardClientState.idle, client.leaderboardClientState);
        Assert.False(client.allDataSet);
    }
}
