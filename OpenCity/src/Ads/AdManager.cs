using AwesomeEngine.Core.Managers;
using UnityEngine;

namespace OpenCity.Ads
{
    /// <summary>
    /// The rewarded ads, cross promotion and the saved remove-ads state.
    /// </summary>
    public class AdManager : Manager<AdManager>
    {
        public FuseAd FreeBoostAd;
        public FuseAd FreeVCAd;
        public bool CrossPromotionsEnabled;
        public bool AdsEnabledForPlatform = true;

        public bool AdsRemoved
        {
            get { return PlayerPrefs.GetInt("Ads.Removed", 0) == 1; }
            set
            {
                PlayerPrefs.SetInt("Ads.Removed", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        private void Start()
        {
            // Ads are fetched ahead, so they can play as soon as they are asked for.
            if (FreeBoostAd.IsProviderReady()) FreeBoostAd.Cache();
            if (FreeVCAd.IsProviderReady()) FreeVCAd.Cache();
        }

        public void ShowMoreGames()
        {
            AdNetwork.ShowMoreGames();
        }
    }
}
