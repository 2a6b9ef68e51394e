/*
 * Loads one AssetBundle once its dependencies have ended, preferring a copy in the persistent
 * folder over the packaged root, then calls its callbacks. Dependant tasks register through
 * AddOwnTask. When RemoveOwnTask leaves none, the bundle is unloaded, the task releases its own
 * dependencies and leaves the manager's map.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class BundleLoad : AssetLoadTaskBasck
{
    AssetBundle currBundle;
    System.Action<AssetBundle, object> callBack;
    public List<AssetLoadTaskBasck> ownTask = new List<AssetLoadTaskBasck>();
   
    string url;
    float progress;
    /// <summary>
    /// Never set in this class, so callbacks receive null as their second argument.
    /// </summary>
    object userData;

    /// <summary>
    /// The callback and name are set before LoadDependencies, which may call StartLoad at once, and
    /// the load path is built from bundleName.
    /// </summary>
    public void InitBundle(string bundleName, System.Action<AssetBundle, object> callBack)
    {
        AddCallBack(callBack);
        this.bundleName = bundleName;
        LoadDependencies(bundleName);
        return;
    }

    /// <summary>
    /// After End the new callback runs at once with the loaded bundle. It is also combined into
    /// callBack, but LoadBudnel has already made its one call and does not call again.
    /// </summary>
    public void AddCallBack(System.Action<AssetBundle, object> callBack)
    {
        if (loadState == LoadState.End && callBack != null)//加载后再添加事件，则添加的事件直接调用啊就可以了
            callBack(currBundle, userData);//也调用userdata
        this.callBack += callBack;
    }

    protected override void StartLoad()
    {
        // Released while it waited for its dependencies: nothing is left to load for.
        if (loadState == LoadState.Disposed)
            return;
        loadState = LoadState.Load;
        AssetBundleLoadManager.Instance.StartCoroutine(LoadBudnel());
    }
    IEnumerator LoadBudnel()
    {
        url = UtilTools.CombineString(AssetBundleLoadManager.Instance.rootpersistentBundleURL, bundleName);
        if (!File.Exists(url))
        {
            url = UtilTools.CombineString(AssetBundleLoadManager.Instance.rootBundleURL, bundleName);
        }
        AssetBundleCreateRequest bundleReq = AssetBundle.LoadFromFileAsync(url);
        while (!bundleReq.isDone)
        {
            progress = bundleReq.progress;
            yield return null;
        }
        // Released during the load: the bundle is unloaded at once and nobody is called.
        if (loadState == LoadState.Disposed)
        {
            if (bundleReq.assetBundle != null)
                bundleReq.assetBundle.Unload(false);
            yield break;
        }
        currBundle = bundleReq.assetBundle;
        loadState = LoadState.End;
        if (callBack != null)
            callBack(currBundle, userData);
    }

    public void AddOwnTask(AssetLoadTaskBasck taskBasck)
    {
        ownTask.Add(taskBasck);
    }

    public void RemoveOwnTask(AssetLoadTaskBasck taskBasck){
        if (ownTask.Contains(taskBasck))
        {
            ownTask.Remove(taskBasck);
        }
        if (ownTask.Count <= 0)
        {
            Dispose();
        }
    }
    /// <summary>
    /// Unload(false) frees the bundle but keeps assets already loaded from it alive. Once the map
    /// entry is removed, the next AddBundleTask for this name builds a fresh load.
    /// </summary>
    void Dispose()
    {
        for(int i = 0; i < m_dependenceTasks.Count; i++)
        {
            m_dependenceTasks[i].RemoveOwnTask(this);
        }
        if (currBundle != null)
        {
            currBundle.Unload(false);
            currBundle = null;
        }
        AssetBundleLoadManager.Instance.RemoveBundleTask(this);
        loadState = LoadState.Disposed;
    }
}
