using UnityEngine;

/// <summary>
/// Google Play Games services on the player's object. IngameManager starts SendBoardScore by name
/// when a run beats the best score.
/// </summary>
public class GPGS : MonoBehaviour
{
    public const string BoardId = "best_score";     // 리더보드 ID

    public void SendBoardScore()
    {
        Social.ReportScore(long.Parse(Global.myrecord_score), BoardId, success => { });
    }
}
