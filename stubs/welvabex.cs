// Stand-in for the welvabex ad SDK (welvabex): an ad prints "ad: ID"; no ad network is reached.
using UnityEngine;

namespace welvabex
{
    public static class BelvoLor
    {
        public static void openAd(string adId)
        {
            Debug.Log("ad: " + adId);
        }
    }
}
