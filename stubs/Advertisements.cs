// Ad stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: it
// shows nothing and keeps what it was asked to show.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string placementId)
        {
            Shown.Add(placementId);
        }
    }
}
