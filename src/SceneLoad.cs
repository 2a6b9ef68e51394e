/*
 * Loads a scene packed in an AssetBundle. StartLoad requests the bundle, and its callback starts
 * LoadScene on the manager. Once the scene has loaded in Single mode, the task marks itself End,
 * calls its callback and disposes itself, which releases the bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using Utility;

public class SceneLoad : AssetLoadTaskBasck
{
    System.Action loadEndCallBack;
    BundleLoad bundleLoad;
    public string assetName;
    object userData;

    public void InitScene(AssetInfo bundleInfo, System.Action loadEndCallBack)
    {
        // Assignment replaces any earlier callback, while AddCallBack combines.
        this.loadEndCallBack = loadEndCallBack;
        assetName = bundleInfo.name;
        bundleName = bundleInfo.bundle;
        StartLoad();
    }

    protected override void StartLoad()
    {
        loadState = LoadState.Load;
        bundleLoad = AssetBundleLoadManager.Instance.AddBundleTask(bundleName, delegate(AssetBundle assetBundle, object data)
        {
            AssetBundleLoadManager.Instance.StartCoroutine(LoadScene());
        });

    }

    public void Dispose()
    {
        AssetBundleLoadManager.Instance.RemoveSceneTask(this);
        loadState = LoadState.Disposed;
        // Unloads the bundle unless other tasks still own it through AddOwnTask.
        bundleLoad.RemoveOwnTask(this);
        bundleLoad = null;
    }

    IEnumerator LoadScene()
    {
        // Scene names carry no ".unity" extension. End and the callback follow the finished load,
        // one more frame and UnloadUnusedAssets.
        yield return SceneManager.LoadSceneAsync(assetName.Replace(".unity", ""), LoadSceneMode.Single);
        
        yield return null;
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        loadState = LoadState.End;
        if (loadEndCallBack != null)
            loadEndCallBack();
        Dispose();
    }

    public void AddCallBack(System.Action loadEndCallBack)
    {
        this.loadEndCallBack += loadEndCallBack;
    }
}
