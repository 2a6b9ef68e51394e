// The framework the game leans on: events, timers, the pool, config tables, weighted draws, sounds, bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Excel2Json;
using UnityEngine;
using Utility;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void ListenersMayChangeWhileAnEventIsDispatched()
    {
        List<string> heard = new List<string>();
        Action<object[]> late = a => heard.Add("late" + a[0]);
        Action<object[]> once = null;
        // This listener removes itself and adds another while dispatch 1 runs; the one added is
        // heard only from dispatch 2 on, and a different event id reaches neither.
        once = a =>
        {
            heard.Add("once" + a[0]);
            EventManager.Instance.RemoveEventListener(EventID.TimePass, once);
            EventManager.Instance.AddEventListener(EventID.TimePass, late);
        };
        EventManager.Instance.AddEventListener(EventID.TimePass, once);
        EventManager.Instance.DispatchEvent(EventID.TimePass, 1);
        EventManager.Instance.DispatchEvent(EventID.TimePass, 2);
        EventManager.Instance.DispatchEvent(EventID.EnemyDie, 3);
        Assert.Equal(new[] { "once1", "late2" }, heard);
    }

    [Fact]
    public void TimersFireOnceOrCountTimesUnlessRemoved()
    {
        int once = 0, thrice = 0, removed = 0;
        // One timer fires once at 0.5 s, one every 0.2 s for three calls, and one is removed at
        // 0.25 s, before its 0.3 s mark.
        Timer a = TimerManager.Instance.AddTimer(0.5f, () => once++);
        Timer b = TimerManager.Instance.AddTimer(0.2f, () => thrice++, Timer.TimerType.GameTimeUpdate, 3);
        Timer c = TimerManager.Instance.AddTimer(0.3f, () => removed++);
        Wait(0.25f);
        TimerManager.Instance.RemoveTimer(c);
        // Removing null must not log an error, since Dispose fails the test on logged errors.
        TimerManager.Instance.RemoveTimer(null);
        Assert.Equal((0, 1), (once, thrice));
        Assert.True(TimerManager.Instance.IsContainTimer(a));
        Wait(0.5f);
        // By about 0.78 s the repeating timer has fired at 0.2, 0.4 and 0.6 s. Finished timers
        // leave the manager, and a further second adds no calls.
        Assert.Equal((1, 3, 0), (once, thrice, removed));
        Assert.False(TimerManager.Instance.IsContainTimer(a) || TimerManager.Instance.IsContainTimer(b) || TimerManager.Instance.IsContainTimer(c));
        Wait(1f);
        Assert.Equal((1, 3), (once, thrice));
    }

    [Fact]
    public void PoolReusesDormantObjects()
    {
        GameObject prefab = new GameObject("dot");
        prefab.AddComponent<MonoBehaviourPoolBasic>();
        // The prefab is inactive, but acquired copies come out active under the requested parent.
        prefab.SetActive(false);
        Transform parent = new GameObject("parent").transform;
        IPoolObject a = ObjectPoolManager.Instance.Acquire(prefab, parent), b = ObjectPoolManager.Instance.Acquire(prefab, parent);
        Assert.NotSame(a, b);
        Assert.True(a.isUse && a.myTran.gameObject.activeSelf && a.myTran.parent == parent);
        ObjectPoolManager.Instance.Recycle(a);
        Assert.False(a.isUse || a.myTran.gameObject.activeSelf);
        // After a recycle, the next acquire returns that same object and reparents it to the new
        // parent.
        Assert.Same(a, ObjectPoolManager.Instance.Acquire(prefab, prefab.transform));
        Assert.Equal(prefab.transform, a.myTran.parent);
        // Putting the pool named "dot" to sleep deactivates all its objects, but both stay in the
        // hierarchy under their last parents.
        ObjectPoolManager.Instance.DormantPool("dot");
        Assert.False(a.isUse || b.isUse || b.myTran.gameObject.activeSelf);
        Assert.Equal(2, parent.childCount + prefab.transform.childCount);
    }

    [Fact]
    public void ConfigTablesReadEachRowOnce()
    {
        List<StoryConfig> story = ConfigDataManager.Instance.GetConfigDataDictionary<StoryConfig>();
        // A repeat request returns the same list instance.
        Assert.Same(story, ConfigDataManager.Instance.GetConfigDataDictionary<StoryConfig>());
        for (int place = 1; place <= 5; place++)
            for (int type = 1; type <= 4; type++)
                Assert.Contains(story, s => s.placeId == place && s.type == type);
        StoryConfig row = ConfigDataManager.Instance.GetConfigData<StoryConfig>(12);
        Assert.Equal((2, 1), (row.type, row.placeId));
        Assert.Equal("你在青木林的树根下发现了{0}。", row.des);
        Assert.NotEmpty(ConfigDataManager.Instance.GetConfigDataDictionary<BoysNameConfig>());
        // An id with no row gives null.
        Assert.Null(ConfigDataManager.Instance.GetConfigData<GirlsNameConfig>(999));
    }

    [Fact]
    public void WeightedDrawNeverPicksZeroWeights()
    {
        int[] count = new int[7];
        // The weights sum to 50. Index 4 is expected 38/50 × 5000 = 3800 times and index 6 2/50 ×
        // 5000 = 200 times. The ranges allow for chance, and the seed of 7 from the base
        // constructor makes each run the same.
        for (int i = 0; i < 5000; i++) count[GlobleHelper.GetWeightRandValueID(new[] { 0, 0, 0, 0, 38, 10, 2 })]++;
        Assert.Equal(new[] { 0, 0, 0, 0 }, count.Take(4));
        Assert.InRange(count[4], 3600, 4000);
        Assert.InRange(count[6], 100, 300);
    }

    [Fact]
    public void SoundsPlayByNameAndEnd()
    {
        // Boot brings up the AudioManager.
        Boot();
        AudionPlayElement tap = AudioManager.Instance.PlayAudion("tap");
        Assert.True(tap.isPlay);
        Assert.Equal("tap", tap.source.clip.name);
        // A second sound playing at the same time gets its own element.
        Assert.NotSame(tap, AudioManager.Instance.PlayAudion("boxClick"));
        AudionPlayElement ding = AudioManager.Instance.PlayAudion("ding", true);
        // With the second argument true, asking for a sound that is still playing returns the
        // element already playing it.
        Assert.Same(ding, AudioManager.Instance.PlayAudion("ding", true));
        // An unknown name still returns an element, but one that is not playing.
        Assert.False(AudioManager.Instance.PlayAudion("no such sound").isPlay);
        Wait(0.2f);
        Assert.False(tap.isPlay);
        Assert.True(ding.isPlay);
        Wait(0.5f);
        Assert.False(ding.isPlay);
        // Once tap has ended, its element is reused for the next sound.
        Assert.Same(tap, AudioManager.Instance.PlayAudion("talentup"));
        GameObject button = new GameObject("button");
        button.AddComponent<ButtonAudioPlay>().audioName = "ui_open";
        Wait(0.1f);
        Click(button, 0);
        Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), a => a.clip.name == "ui_open");
        // The A1 button plays area_occupy.
        Engine.PressButton("A1");
        Wait(0.1f);
        Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), a => a.clip.name == "area_occupy");
    }

    // A data folder of its own: bundle "tex" and "scenes" both depend on "base".
    void Bundles()
    {
        // The manager reads from Application.dataPath, so redirecting it to this temp tree makes
        // the manager read these files.
        string sa = Path.Combine(temp, "data", "StreamingAssets", "Android");
        foreach (string dir in new[] { "Android", "tex", "base", "scenes" }) Directory.CreateDirectory(Path.Combine(sa, dir));
        // The asset config maps each asset name to its bundle. gone.png is listed under tex but no
        // file is written for it.
        File.WriteAllText(Path.Combine(sa, "assetconfig.text"), "{\"assetsList\":[{\"name\":\"icon.png\",\"bundle\":\"tex\"},{\"name\":\"0000.png\",\"bundle\":\"base\"},{\"name\":\"gone.png\",\"bundle\":\"tex\"},{\"name\":\"main.unity\",\"bundle\":\"scenes\"}]}");
        // The manifest lists each bundle's dependencies.
        File.WriteAllText(Path.Combine(sa, "Android", "AssetBundleManifest"), "{\"tex\":[\"base\"],\"base\":[],\"scenes\":[\"base\"]}");
        File.WriteAllBytes(Path.Combine(sa, "tex", "icon.png"), new byte[24]);
        File.WriteAllBytes(Path.Combine(sa, "base", "0000.png"), new byte[24]);
        File.WriteAllText(Path.Combine(sa, "scenes", "main.unity"), "");
        Application.dataPath = Path.Combine(temp, "data");
        bool ready = false;
        AssetBundleLoadManager.Instance.InitAssetsManager(() => ready = true);
        Wait(0.1f);
        Assert.True(ready);
    }

    [Fact]
    public void BundleTasksAreSharedAndHoldTheirDependencies()
    {
        Bundles();
        AssetBundleLoadManager m = AssetBundleLoadManager.Instance;
        List<UnityEngine.Object> got = new List<UnityEngine.Object>();
        LoadResourceTask a = m.AddAssetTask("icon.png", (o, d) => got.Add(o));
        // A second request for the same asset returns the same task and adds its callback.
        Assert.Same(a, m.AddAssetTask("icon.png", (o, d) => got.Add(o)));
        bool loaded = false;
        m.AddSceneTask("main.unity", () => loaded = true);
        // The scene task loads scenes, which also needs base, so base is owned by two tasks.
        Assert.True(m.m_currLoadBundle.ContainsKey("tex") && m.m_currLoadBundle.ContainsKey("base"));
        Assert.Equal(2, m.m_currLoadBundle["base"].ownTask.Count);
        Engine.Frame(1f / 30f);
        // After one frame both icon callbacks have fired. tex is released, but base stays because
        // the scene task still owns it.
        Assert.Equal(2, got.Count);
        Assert.All(got, o => Assert.Equal("icon.png", o.name));
        Assert.Empty(m.m_currLoadAsset);
        Assert.False(m.m_currLoadBundle.ContainsKey("tex"));
        Assert.True(m.m_currLoadBundle.ContainsKey("base"));
        Wait(0.2f);
        Assert.True(loaded);
        Assert.Empty(m.m_currLoadScene);
        // Once the scene has loaded, base and scenes are both released.
        Assert.False(m.m_currLoadBundle.ContainsKey("base") || m.m_currLoadBundle.ContainsKey("scenes"));
        // A listed asset missing from its bundle reaches every callback as null (the task logs it once).
        got.Clear();
        for (int i = 0; i < 2; i++) m.AddAssetTask("gone.png", (o, d) => got.Add(o));
        Assert.Equal(new UnityEngine.Object[] { null, null }, got);
        // The single error is removed so that Dispose does not fail on it.
        Assert.Contains("no callbacks", Assert.Single(errors));
        errors.Clear();
    }

    [Fact]
    public void TexturesComeFromBundles()
    {
        Bundles();
        MyUITexture icon = new GameObject("icon").AddComponent<MyUITexture>(), empty = new GameObject("empty").AddComponent<MyUITexture>();
        icon.spriteName = "icon";
        empty.spriteName = "";
        Wait(0.2f);
        // A sprite name resolves to the same-named texture.
        Assert.Equal("icon.png", icon.mainTexture.name);
        // An empty sprite name falls back to 0000.png from base.
        Assert.Equal("0000.png", empty.mainTexture.name);
    }
}
