// Stand-in for the Pangle ad SDK (ByteDance.Union): AD SDK STAND-IN, it shows no real ad and nothing leaves the machine; a loaded ad "plays" to its end at once and grants its reward.
using System;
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
        Vertical,
        Horizontal
    }

    public class AdSlot
    {
        public string codeId;
        public string userId;
        public AdOrientation orientation;

        public class Builder
        {
            AdSlot slot = new AdSlot();

            public Builder SetCodeId(string id)
            {
                slot.codeId = id;
                return this;
            }

            public Builder SetUserID(string id)
            {
                slot.userId = id;
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                slot.orientation = orientation;
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoSkip();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public class AdNative
    {
        // The ad is "loaded" at once: handed to the listener, then reported cached.
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd { slot = adSlot });
            listener.OnRewardVideoCached();
        }
    }

    public class RewardVideoAd : IDisposable
    {
        public AdSlot slot;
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
