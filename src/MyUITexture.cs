/*
 * NGUI texture widget that gets its image by name from the asset bundles: setting spriteName
 * requests the matching .png through AssetBundleLoadManager, and the load callback assigns the
 * texture.
 */
using UnityEngine;
using System;

[AddComponentMenu("NGUI/UI/MyUITexture")]
public class MyUITexture : UITexture
{
    private string m_spriteName;
    public string spriteName
    {   
        get
        {
            return m_spriteName;
        }
        // Null or empty loads the default icon. Otherwise a request is made only for a new name or
        // when no texture is shown, so setting the same name again does nothing.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                DefaultIcon(this);
            }
            else if (m_spriteName != value || mainTexture == null)
            {
                SetMainTextureFromBundle(this, value);
            }
            m_spriteName = value;
        }
    }


    private void SetMainTextureFromBundle(UITexture target, string iconName)
    {
        // "-1" is treated the same as no icon.
        if(string.IsNullOrEmpty(iconName) || iconName == "-1"){
            DefaultIcon(target);
            return;
        }

        LoadResourceTask task = AssetBundleLoadManager.Instance.AddAssetTask(iconName + ".png", delegate(UnityEngine.Object asset, object userData) 
        {
            target.mainTexture = asset as Texture2D;
            // Sizes the widget to the texture; the default icon keeps the current size.
            target.MakePixelPerfect();
        });
        if (task != null)
            task.multiPrefabInstances = true;
        else
            Debug.LogWarning("No tex: " + iconName);
    }

    private void DefaultIcon(UITexture target)
    {
        LoadResourceTask task = AssetBundleLoadManager.Instance.AddAssetTask("0000.png", delegate(UnityEngine.Object asset, object userData) 
        {
            target.mainTexture = asset as Texture2D;
        });
        if (task != null)
            task.multiPrefabInstances = true;
    }

    public void Dispose()
    {
        mainTexture = null;
    }

    void OnDestroy()
    {
        Dispose();
    }
}
