// Stand-in for the ad SDK (YFAPI.ADV), which can't be had here: it shows no ad and logs which ad
// was asked for. A reward video counts as watched to the end and raises RewardVideoComplete.
using System;
using UnityEngine;

namespace YFAPI.ADV
{
    public class YFAdvMgr
    {
        public static YFAdvMgr Instance { get; internal set; } = new YFAdvMgr();

        /// <summary>Raised when a reward video has been watched to the end.</summary>
        public event Action RewardVideoComplete;

        public void ShowExpressBannerAd() => Debug.Log("[ad] banner");
        public void ShowExpressFullScreenVideoAd() => Debug.Log("[ad] full-screen video");

        public void ShowExpressRewardAd()
        {
            Debug.Log("[ad] reward video, watched to the end");
            RewardVideoComplete?.Invoke();
        }
    }
}
