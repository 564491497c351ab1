using UnityEngine;

namespace SelroZa
{
public class StatsManager : MonoBehaviour
{
    /// <summary>
    /// The default name; AmazonToutnamentsStandard.UpdatePlayer replaces it with a generated one.
    /// </summary>
    public string playerName = "LERPZ";

    public string leaderboardId = "levels";

    public void SubmitScoreToLeaderBoard()
    {
        Social.ReportScore(GameManager._theGamemanagerInstance.playerLevel, leaderboardId, (bool success) =>
        {
            GameManager._theGamemanagerInstance._debugManager.DebugMe(" leaderboard score reported: " + success);
        });
    }
}
}
