using UnityEngine;

public class GPSManager : MonoBehaviour
{
    /// <summary>
    /// Reports the achievement unlocked (100%) to the social platform.
    /// </summary>
    public void GetTheAchiv(string achievementID)
    {
        Social.ReportProgress(achievementID, 100.0, (bool success) => { });
    }
}
