/*
 * Keeps the registry of asset-bundle loads: it reads an asset-to-bundle table and the bundle
 * manifest at start-up, then hands out shared load tasks for assets, bundles and scenes.
 * InitAssetsManager sets the file roots and starts both reads. Each read ends in CallBackLoadEnd,
 * and the caller's callback fires once the counter reaches two. Asset and bundle tasks are shared
 * by name through m_currLoadAsset and m_currLoadBundle, and tasks take themselves out through the
 * Remove methods when disposed. UpdateBundle runs as a render update callback and disposes
 * finished asset tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Utility;

public class AssetBundleLoadManager : SingletonMonoBehaviour<AssetBundleLoadManager>
{
    public bool stopUpdate = false;
    /// <summary>
    /// Filled from the asset config, keyed by asset name; each AssetInfo gives the bundle and local
    /// path. It is empty until the config has been read, so requests made earlier find no entry.
    /// </summary>
    Map<string, AssetInfo> assetToBundleDict = new Map<string, AssetInfo>();
    public List<LoadResourceTask> m_currLoadAsset = new List<LoadResourceTask>();
    public List<SceneLoad> m_currLoadScene = new List<SceneLoad>();
    /// <summary>
    /// Holds one BundleLoad per bundle name; the entry is removed when that BundleLoad disposes
    /// itself.
    /// </summary>
    public Map<string, BundleLoad> m_currLoadBundle = new Map<string, BundleLoad>();

    private string m_rootBundleURL;
    private string m_rootpersistentBundleURL;
    private string m_manifestName;
    private string m_globalConfigName;
    private string m_buildNoName;
    private string m_assetConfigName;//默认包里的配置表

    private AssetBundleManifest assetBundleManifest;
    private int loadEndCount = 0;

    public bool isBundle { 
        get
        {
            return false; 
        } 
    }

    public string rootBundleURL
    {
        get { return m_rootBundleURL; }
    }

    public string rootpersistentBundleURL
    {
        get { return m_rootpersistentBundleURL; }
    }

    public string manifestName
    {
        get { return m_manifestName; }
    } 

    // Use this for initialization
    public void InitAssetsManager(Action loadEndCallBack)
    {
        // The config and manifest load in parallel and each calls CallBackLoadEnd. The count is
        // reset so the callback fires after both.
        this.loadEndCallBack = loadEndCallBack;
        // Both reads use the paths set here, so this must come first.
        SetFileRoot();
        loadEndCount = 0;
        // When the persistent config exists, this coroutine reaches CallBackLoadEnd before
        // StartCoroutine returns, so the callback and counter above must already be set.
        LoadAssetConfig(null);
        LoadManifest();
        StaticUpdater.Instance.AddRenderUpdateCallBack(UpdateBundle);
    }

    private Action loadEndCallBack;

    /// <summary>
    /// Each call adds one. Because the test is &gt;= rather than ==, any call after the second,
    /// such as a further LoadAssetConfig, runs the start-up callback again.
    /// </summary>
    public void CallBackLoadEnd()
    {
        loadEndCount++;
        if (loadEndCount >= 2)
        {
            loadEndCallBack();
        }
    }

    private void SetFileRoot()
    {
        // Files in this folder are preferred over the packaged ones, both for the config and in
        // BundleLoad.
        m_rootpersistentBundleURL = Application.persistentDataPath + "/BundlAsset/";
        m_rootBundleURL = UtilTools.CombineString(Application.dataPath + "!assets", "/", Utility.AssetFilter.GetPlatformFolderForAssetBundles(Application.platform), "/");
        m_assetConfigName = UtilTools.CombineString(Application.streamingAssetsPath, "/", Utility.AssetFilter.GetPlatformFolderForAssetBundles(Application.platform), "/assetconfig.text");
        m_manifestName = AssetFilter.GetPlatformFolderForAssetBundles(Application.platform);
    }

    //需要组织一个静态文件，里面的数据不会改变，读取的时候直接加载即可。
    public void LoadAssetConfig(Action callBack)
    {
        StartCoroutine(DoLoadingAssetConfig(m_assetConfigName, callBack));
    }

    /// <summary>
    /// Clears the table, then reads the persistent copy synchronously if there is one; otherwise it
    /// fetches the packaged file through WWW, polling each frame. On a WWW error it logs and stops,
    /// so neither callBack nor CallBackLoadEnd runs and the start-up callback does not fire.
    /// </summary>
    private IEnumerator DoLoadingAssetConfig(string url, Action callBack)
    {
        assetToBundleDict.Clear();
        var persistentConfigPath = m_rootpersistentBundleURL + "assetconfig.text";
        if (File.Exists(persistentConfigPath))
        {
            LoadPackedInfo(File.ReadAllText(persistentConfigPath), callBack);       
            Debug.Log("本地加载assetconfig");
        }
        else
        {
            var loader = new WWW(url);
            while (!loader.isDone)
            {
                yield return 0;
            }
            if (!string.IsNullOrEmpty(loader.error))
            {
                Debug.LogError( Application.streamingAssetsPath + "m_assetConfigName文件不存在" + m_assetConfigName);
                Debug.LogError(loader.error);
                loader.Dispose();
                yield break;
            }

            LoadPackedInfo(loader.text, callBack);
            loader.Dispose();

        }
    }

    /// <summary>
    /// callBack runs before CallBackLoadEnd, so a caller's own callback sees the filled table
    /// before the start-up callback can run.
    /// </summary>
    void LoadPackedInfo(string json, Action callBack)
    {
        AllPackedAssetsInfo allPackedAssetsInfo = JsonUtility.FromJson<AllPackedAssetsInfo>(json);
        for(int i = 0; i < allPackedAssetsInfo.assetsList.Count; i++)
        {
            AssetInfo assetInfo = allPackedAssetsInfo.assetsList[i];
            assetToBundleDict.Add(assetInfo.name, assetInfo);
        }

        if (callBack != null)
			callBack();
        CallBackLoadEnd();
    }

    //加载信息配置文件类
    private void LoadManifest()
    {
        StartCoroutine(DoLoadingManifest(rootBundleURL + m_manifestName));
    }

    private IEnumerator DoLoadingManifest(string url)
    {
        AssetBundleCreateRequest bundlReq = AssetBundle.LoadFromFileAsync(url);
        while (!bundlReq.isDone)
        {
            yield return bundlReq.progress;
        }
        assetBundleManifest = bundlReq.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        // Unload(false) frees the bundle file but keeps the loaded manifest object, which later
        // dependency lookups still use.
        bundlReq.assetBundle.Unload(false);
        CallBackLoadEnd();
    }

    //得到依赖bundle的包
    public string[] GetBundleDependencies(string bundleName)
    {
        // Returns null until the manifest has loaded; LoadDependencies treats that as no
        // dependencies. Only direct dependencies are returned, and each dependency's own
        // BundleLoad resolves the next level.
        if (assetBundleManifest == null)
            return null;
        return assetBundleManifest.GetDirectDependencies(bundleName);
    }

    /// <summary>
    /// Joins an asset task with the same name that is already listed (the last match if there are
    /// several) and adds the callback to it; otherwise it starts a task from the config entry. For
    /// a name missing from the config it logs a warning and still returns a new task that is
    /// neither initialised nor listed, so its callback never runs.
    /// </summary>
    public LoadResourceTask AddAssetTask(string assetName, Action<UnityEngine.Object, object> callBack)
    {
        LoadResourceTask assetTask = null;
        //一个队列中不一定有覆盖性，一个资源只会加载一次。现在正在加载中。
        for (int i = 0; i < m_currLoadAsset.Count; i++)
        {
            if (m_currLoadAsset[i].assetName == assetName)
            {
                assetTask = m_currLoadAsset[i];
            }
        }
        if (assetTask == null)
        {
            assetTask = new LoadResourceTask();
            if (assetToBundleDict.ContainsKey(assetName))
            {

                AssetInfo abInfo = assetToBundleDict[assetName];
                assetTask.InitAsset(abInfo, callBack);
                m_currLoadAsset.Add(assetTask);
            }
            else
            {
                Debug.LogWarning("没找到资源" + assetName);
            }                
            
        }
        else
        {
            assetTask.AddCallBack(callBack);
        }
       
        return assetTask;
    }

    /// <summary>
    /// Shares one BundleLoad per name, so every asset and dependant bundle waits on a single load;
    /// dependency requests pass a null callback. InitBundle may recurse through this method for its
    /// own dependencies before the new task is stored.
    /// </summary>
    public BundleLoad AddBundleTask(string bundleName, Action<AssetBundle, object> callBack)
    {
        BundleLoad bundleTask = null;
        if (m_currLoadBundle.ContainsKey(bundleName))
        {
            bundleTask = m_currLoadBundle[bundleName];
        }
        if(bundleTask == null)
        {
            bundleTask = new BundleLoad();
            bundleTask.InitBundle(bundleName, callBack);//初始化的时候判断加载的依赖的包
            m_currLoadBundle.Add(bundleName, bundleTask);
        }
        else
        {
            bundleTask.AddCallBack(callBack);
        }

        return bundleTask;
    }

    /// <summary>
    /// A task counts as ended in End or Disposed; its Dispose removes it from m_currLoadAsset and
    /// releases its bundle.
    /// </summary>
    public void UpdateBundle()
    {
        if (stopUpdate)
            return;
        for (int i = 0; i < m_currLoadAsset.Count; i++)
        {
            if (m_currLoadAsset[i].IsLoadEnd())
            {
                m_currLoadAsset[i].Dispose();
            }
        }
    }

    /// <summary>
    /// Unlike assets, every call makes a new scene task, and the name must be in the config table.
    /// </summary>
    public SceneLoad AddSceneTask(string assetName, Action callBack)
    {
        Debug.Log(assetName);
        SceneLoad sceneTask = new SceneLoad();
        AssetInfo abInfo = assetToBundleDict[assetName];
        sceneTask.InitScene(abInfo, callBack);
        m_currLoadScene.Add(sceneTask);

        return sceneTask;
    }

    public void RemoveSceneTask(SceneLoad sceneLoad)
    {
        m_currLoadScene.Remove(sceneLoad);
    }
    public void RemoveAssetTask(LoadResourceTask assetLoad)
    {
        m_currLoadAsset.Remove(assetLoad);
    }
    public void RemoveBundleTask(BundleLoad bundleLoad)
    { 
        m_currLoadBundle.Remove(bundleLoad.bundleName);
    }

    public void ClearUnusedBundles()
    {

    }

    public bool IsAssetInfo(string assetName)
    {
        return true;
    }

}
