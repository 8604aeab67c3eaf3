// Stand-in for the social platform (UnityEngine.Social). There is no platform sign-in here, so
// every report answers false.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
    }
}
