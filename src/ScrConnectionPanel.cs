/*
 * Each frame, shows the leaderboard client's current state on stateLbl as a short status word, and
 * does nothing while no client is assigned.
 */
using UnityEngine;

public class ScrConnectionPanel : MonoBehaviour
{
    public ScrLeaderboardClient leaderboardClient;
    public UILabel stateLbl;
    public GameObject indicator;

    public GameObject registerProgress;
    public GameObject SetScoreProgress;
    public GameObject GetCcoreProgress;

    void Update()
    {


        // Unity's object test is false both for an unassigned client and for a destroyed one.
        if (!leaderboardClient)
            return;


        switch (leaderboardClient.leaderboardClientState)
        {
            case LeaderboardClientState.idle:
                stateLbl.text = "Ready";
                break;
            case LeaderboardClientState.inRegister:
                stateLbl.text = "Send Request";
                break;
            case LeaderboardClientState.inSetRecord:
                stateLbl.text = "Set Score";
                break;
            case LeaderboardClientState.inGetSingleRecord:
                stateLbl.text = "Get User Data";
                break;
            case LeaderboardClientState.inGetLeaderboardData:
                stateLbl.text = "Get All Data";
                break;
            case LeaderboardClientState.Error:
                stateLbl.text = "Error";
                break;
            // States without a case leave the label showing its previous text.
            default:
                break;
        }

    }
}
