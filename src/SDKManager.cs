/*
 * Wraps the ad SDK's rewarded video plus analytics and crash reporting. CsjInit must run first:
 * its callback creates the ad factory and starts the first load, and the load listener stores the
 * ready ad on the singleton. ShowRewardAd stores the caller's success and fail callbacks.
 * OnRewardVerify sets rewardVerify, and OnAdClose calls success only if that flag is set. It then
 * clears the flag, bumps adShowTotal, disposes the ad and loads the next one. All listener classes
 * reach this shared state through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using ByteDance.Union;

public class SDKManager : Singleton<SDKManager>
{
    /// <summary>
    /// Event IDs passed to TalkingDataGAOnEvent.
    /// </summary>
    public static string PlayerLevelUp = "PlayerLevelUp";
    public static string PassGame = "PassGame";
    public static string ADClick = "ADClick";
    public static string ADRewardVerify = "ADRewardVerify";
    public static string AD_Double = "AD_Double";
    public static string AD_GodHelp_Show = "AD_GodHelp_Show";
    public static string AD_GodHelp = "AD_GodHelp";

    string slotID = "YOUR_PANGLE_REWARD_SLOT_ID";
    public string buglyAppId = "YOUR_BUGLY_APP_ID";
    AdNative _adNative;
    public RewardVideoAd rewardVideoAd;
    public Action success;
    public Action<string> fail;

    public string talkingDataKey;
    public Dictionary<string, object> talkingDataDic;
    public bool rewardVerify;
    public void CsjInit()
    {
        // Ad loading waits for this callback, because LoadRewardAd returns early while _adNative
        // is null.
        Pangle.InitializeSDK(new PangleBase.PangleInitializeCallBack((bool b, string message) =>
        {
            Debug.Log("------------------" + b + "|" + message);
            _adNative = SDK.CreateAdNative();
            SDK.RequestPermissionIfNecessary();
            LoadRewardAd();
        }));
    }

    public void LoadRewardAd()
    {
        if (_adNative == null) return;
        // Disposes any previous ad so at most one loaded ad is held. The new one arrives later
        // through RewardVideoAdListener.OnRewardVideoAdLoad.
        if (rewardVideoAd != null)
        {
            rewardVideoAd.Dispose();
            rewardVideoAd = null;
        }
        AdSlot adslot = new AdSlot.Builder().SetCodeId(slotID)
    .SetUserID("65959")
    .SetOrientation(AdOrientation.Vertical)
    .Build();
        _adNative.LoadRewardVideoAd(adslot, new RewardVideoAdListener());
    }
    public void ShowRewardAd(System.Action success, Action<string> fail, string talkingDataKey = "")
    {
        if (rewardVideoAd == null)
        {
            Debug.LogError("请先加载广告");
            // fail is invoked directly here, so callers must pass a non-null fail. The reload is
            // started so a later call can succeed.
            fail("请先加载广告");
            LoadRewardAd();
            PopupPanel.Instance.ShowPopup("广告加载失败");
            return;
        }
        // Stored on the singleton because the result arrives later through the interaction
        // listener, not from this call.
        this.success = success;
        this.fail = fail;
        this.talkingDataKey = talkingDataKey;
        rewardVideoAd.ShowRewardVideoAd();
        // An empty dictionary is passed, so this click event always takes the parameter branch,
        // with talkingDataKey as its type.
        TalkingDataGAOnEvent(ADClick, new Dictionary<string, object>(), talkingDataKey);
    }
    public void TalkingDataGAOnEvent(string eventID, Dictionary<string, object> dic = null, string type = "")
    {
        // A non-null dictionary takes priority. Otherwise a non-empty type becomes a label, and
        // with neither, the bare event is tracked.
        if (dic != null)
        {
            TalkingDataPlugin.TrackEventWithParameters(eventID, type, dic);
        }
        else if (!string.IsNullOrEmpty(type))
        {
            TalkingDataPlugin.TrackEventWithLabel(eventID, type);
        }
        else
        {
            TalkingDataPlugin.TrackEvent(eventID);
        }
    }

    public void BuglyInit()
    {
        BuglyAgent.InitWithAppId(buglyAppId);
        BuglyAgent.EnableExceptionHandler();
    }
    public void TalkingDataInit()
    {
        TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", GameMonoManager.Instance.channelId);
    }
    private class RewardVideoAdListener : IRewardVideoAdListener
    {
        public void OnError(int code, string message)
        {
            Debug.Log("ADSDK - 广告加载失败" + message);
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("ADSDK - 广告已加载");
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener());
            // Storing the ad here is what makes ShowRewardAd proceed; until this runs it reports
            // failure and reloads.
            Instance.rewardVideoAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {

        }

        public void OnRewardVideoCached()
        {
            Debug.Log("ADSDK - 广告缓存完毕");
        }
    }
    private class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        public void OnAdShow()
        {
            Debug.Log("ADSDK - 广告展示");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("ADSDK - 点击视频");
        }

        public void OnAdClose()
        {
            Debug.Log("ADSDK - 广告关闭");
            // The flag set by OnRewardVerify is the only condition for paying out, and it is
            // cleared so one verification rewards only one close.
            if (Instance.rewardVerify)
            {
                Instance.success?.Invoke();
                Instance.rewardVerify = false;
                GameDateManager.Instance.basicData.adShowTotal++;
            }
            // The ad is disposed and the next one requested after every close, whether or not it
            // was rewarded.
            Instance.rewardVideoAd.Dispose();
            Instance.rewardVideoAd = null;
            Instance.LoadRewardAd();
        }

        public void OnVideoComplete()
        {
            Debug.Log("ADSDK - 视频播放完成");
        }

        public void OnVideoSkip()
        {
            Debug.Log("VideoSkip - 视频跳过");
        }

        public void OnVideoError()
        {
            Instance.fail?.Invoke("ADSDK - 视频播放错误");
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log(string.Format("ADSDK - 奖励发放有效-{2}-{0}-{1}", rewardVerify, rewardAmount, rewardName));
            // The verify event uses the key saved by ShowRewardAd. If talkingDataDic is null, it
            // is tracked with that key as a label, or as a bare event when the key is empty.
            Instance.rewardVerify = rewardVerify;
            Instance.TalkingDataGAOnEvent(ADRewardVerify, Instance.talkingDataDic, Instance.talkingDataKey);
        }
    }
}
