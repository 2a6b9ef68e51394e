/*
 * AssetLoadTaskBasck holds the state a load task moves through (Init, Load, End, Disposed) and the
 * wait for dependency bundles. LoadDependencies registers a BundleLoad per direct dependency with
 * this task as owner, and a coroutine on the manager polls them before calling StartLoad.
 * LoadResourceTask loads one named asset: StartLoad requests its bundle, the bundle callback loads
 * the asset, and each stored callback then receives the asset or a copy of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Utility;

public class AssetLoadTaskBasck
{

    public string bundleName;
    protected List<BundleLoad> m_dependenceTasks = new List<BundleLoad>();
    public enum LoadState
    {
        Init, 
        Load,
        End,
        Disposed
    }

    public LoadState loadState;

    /// <summary>
    /// Disposed counts as ended, so a task waiting on a released dependency does not wait forever.
    /// </summary>
    public virtual bool IsLoadEnd()
    {
        return loadState == LoadState.End || loadState == LoadState.Disposed; 
    }
    //加载资源
    public void LoadDependencies(string bundleName)
    {
        //加载资源的同样也做依赖检查
        string[] bundleDependences = AssetBundleLoadManager.Instance.GetBundleDependencies(bundleName);
        // Null, from a manifest not yet loaded, is handled like an empty list and StartLoad runs
        // at once.
        if (bundleDependences != null && bundleDependences.Length > 0)
        {
            m_dependenceTasks = new List<BundleLoad>();

            for (int i = 0; i < bundleDependences.Length; i++)
            {
                string dependence = bundleDependences[i];
                BundleLoad loadTask = AssetBundleLoadManager.Instance.AddBundleTask(dependence, null);
                loadTask.AddOwnTask(this);
                m_dependenceTasks.Add(loadTask);
            }
            AssetBundleLoadManager.Instance.StartCoroutine(AwaitDependenceLoadEnd());
        }
        else
            StartLoad();
    }

    /// <summary>
    /// Runs as a coroutine on the manager because tasks are not MonoBehaviours; it checks once per
    /// frame until every dependency is End or Disposed.
    /// </summary>
    protected IEnumerator AwaitDependenceLoadEnd()
    {
        while (true)
        {
            bool isEnd = true;
            for(int i = 0; i < m_dependenceTasks.Count; i++)
            {
                if (!m_dependenceTasks[i].IsLoadEnd())
                {
                    isEnd = false;
                    break;
                }
            }
            if (isEnd)
                break;
            yield return 0;
        }
        StartLoad();
    }

    protected virtual void StartLoad()
    {

    }
}

public class LoadResourceTask : AssetLoadTaskBasck
{ 
    private System.Action<UnityEngine.Object, object> loadEndCallBack;
    BundleLoad bundleLoad;
    public string assetName;
    public object userData;
    UnityEngine.Object objAsset;
    /// <summary>
    /// When false, prefabs and ScriptableObjects are instantiated once and that copy goes to every
    /// callback; when true, each callback gets its own copy.
    /// </summary>
    public bool multiPrefabInstances;
    string path;
    UnityEngine.Object instanceObject;

    public void InitAsset(AssetInfo bundleInfo, System.Action<UnityEngine.Object, object> loadEndCallBack)
    {
        assetName = bundleInfo.name;
        bundleName = bundleInfo.bundle;
        this.path = bundleInfo.localPath;
        AddCallBack(loadEndCallBack);
        // Calls StartLoad directly rather than LoadDependencies; the BundleLoad for bundleName
        // handles the dependencies.
        StartLoad();
    }

    protected override void StartLoad()
    {
        loadState = LoadState.Load;
        bundleLoad = AssetBundleLoadManager.Instance.AddBundleTask(bundleName, delegate(AssetBundle assetBundle, object data) 
        {
            objAsset = assetBundle.LoadAsset(assetName);
            LoadAsset(objAsset);
        });

    }

    public void Dispose()
    {
        objAsset = null;
        AssetBundleLoadManager.Instance.RemoveAssetTask(this);
        loadState = LoadState.Disposed;
        if (bundleLoad != null)
        {
            bundleLoad.RemoveOwnTask(this);
            bundleLoad = null;
        }
    }
    /// <summary>
    /// Logs but carries on when there are no callbacks or the asset is null. Each delegate is
    /// called on its own, so an exception in one is caught and logged without stopping the rest.
    /// </summary>
    private void LoadAsset(UnityEngine.Object goAsset)
    {
        if (loadEndCallBack == null || loadEndCallBack.GetInvocationList() == null || loadEndCallBack.GetInvocationList().Length == 0 || goAsset == null)
        {
            Debug.LogError(ToString() + " no callbacks");
            //嘛回调都没有还加载个什么劲
        }
        loadState = LoadState.End;
        if (loadEndCallBack == null)
            return;

        Delegate[] evt = loadEndCallBack.GetInvocationList();
        for (int i = 0; i < evt.Length; i++)
        {
            AssetObjToCallBack(evt[i] as Action<UnityEngine.Object, object>, goAsset);
        }
    }

    void AssetObjToCallBack(Action<UnityEngine.Object, object> callBack, UnityEngine.Object goAsset)
    {
        try
        {
            UnityEngine.Object newGo = goAsset;
            // Example: with two callbacks on a prefab and multiPrefabInstances false, the first
            // call instantiates and caches a clone and the second receives that same clone.
            // Textures and other types are passed through without copying.
            if (goAsset != null && (goAsset.GetType() == typeof(GameObject) || goAsset as ScriptableObject))
            {
                if (instanceObject != null && !multiPrefabInstances)
                    newGo = instanceObject;
                else
                {           
                    newGo = UnityEngine.Object.Instantiate(goAsset);
                    instanceObject = newGo;
               }
            }
            // Replaces the "(Clone)" suffix. An asset that is not copied is renamed itself; a missing
            // asset reaches the callback as null.
            if (newGo != null)
                newGo.name = assetName;
            callBack(newGo, userData);
        }
        catch (Exception ex)
        {
            LogManager.Instance.LogError((goAsset != null ? goAsset.GetType().ToString() : "null") + "_" + assetName + "_" + ex.ToString());
        }
    }

    /// <summary>
    /// After End the callback runs at once under the same copy rules and is not stored; before End
    /// it joins the multicast that LoadAsset later splits.
    /// </summary>
    public void AddCallBack(System.Action<UnityEngine.Object, object> loadEndCallBack)
    {
        if (loadState == LoadState.End)//加载后再添加事件，则添加的事件直接调用啊就可以了
        {
            AssetObjToCallBack(loadEndCallBack, objAsset);
            return;
        }
        this.loadEndCallBack += loadEndCallBack;
    }
}
