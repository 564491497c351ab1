/*
 * One leaderboard row: Text fields for rank, name and score, plus the row's rank, match id and
 * whether it belongs to the current player.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupLeaderBoardElement : MonoBehaviour
{
    public Text ranknumber;
    public Text playername;
    public Text score;
    public string rank;
    public string matchId;
    public bool isCurrentPlayer;
}
