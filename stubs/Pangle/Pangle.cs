// Stand-in for the Pangle ad SDK (ByteDance.Union): AD SDK STAND-IN, it shows no real ad and nothing leaves the machine; a loaded ad "plays" to its end at once and grants its reward.
using UnityEngine;

namespace ByteDance.Union
{
    public class PangleBase
    {
        public delegate void PangleInitializeCallBack(bool success, string message);
    }

    public class Pangle : PangleBase
    {
        public static void InitializeSDK(PangleInitializeCallBack callback)
        {
            Debug.Log("[Pangle stand-in] initialized (no ads are fetched)");
            if (callback != null) callback(true, "stand-in");
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        public static void RequestPermissionIfNecessary()
        {
        }
    }

    public enum AdOrientation
    {
        Vertical
    }

    // No ad is fetched, so the slot's settings are not kept.
    public class AdSlot
    {
        public class Builder
        {
            public Builder SetCodeId(string id)
            {
                return this;
            }

            public Builder SetUserID(string id)
            {
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                return this;
            }

            public AdSlot Build()
            {
                return new AdSlot();
            }
        }
    }

    // Only the callbacks the stand-in makes.
    public interface IRewardVideoAdListener
    {
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdClose();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public class AdNative
    {
        // The ad is "loaded" at once: handed to the listener, then reported cached.
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
            listener.OnRewardVideoCached();
        }
    }

    public class RewardVideoAd
    {
        IRewardAdInteractionListener listener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        // No ad is shown: the listener hears show, complete, reward and close at once.
        public void ShowRewardVideoAd()
        {
            Debug.Log("[Pangle stand-in] reward ad played (nothing shown)");
            if (listener == null) return;
            listener.OnAdShow();
            listener.OnVideoComplete();
            listener.OnRewardVerify(true, 1, "stand-in");
            listener.OnAdClose();
        }

        public void Dispose()
        {
            listener = null;
        }
    }

    public class ExpressRewardVideoAd
    {
    }
}
