using OpenCity.Management.Statistics;
using OpenCity.Shop;

namespace OpenCity.Ads
{
    /// <summary>
    /// A rewarded ad of one zone of the ad network.
    /// </summary>
    public class FuseAd
    {
        public delegate void RewardedHandler(CurrencyType currencyType, int rewardedAmount);

        public event RewardedHandler OnRewarded;

        public string Zone;
        public CurrencyType RewardCurrency;
        public int RewardAmount;

        public bool IsProviderReady()
        {
            return AdNetwork.IsReady;
        }

        public bool IsCached()
        {
            return AdNetwork.IsCached(Zone);
        }

        public void Cache()
        {
            AdNetwork.Preload(Zone);
        }

        public bool IsReady()
        {
            return IsProviderReady() && IsCached();
        }

        /// <summary>
        /// Plays the ad; once watched to its end, payReward pays the reward into the profile, and
        /// OnRewarded is raised either way.
        /// </summary>
        public void Show(bool payReward)
        {
            AdNetwork.Show(Zone, delegate(bool completed)
            {
                if (!completed) return;
                if (payReward)
                {
                    PlayerProfile profile = PlayerProfile.Instance;
                    if (RewardCurrency == CurrencyType.Dollars) profile.Dollars += RewardAmount;
                    else profile.VCAmount += RewardAmount;
                    profile.Save();
                }
                if (OnRewarded != null) OnRewarded(RewardCurrency, RewardAmount);
            });
        }
    }
}
