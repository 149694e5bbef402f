/*
 * Loads asset bundles from StreamingAssets in the background and serves assets from them.
 * LoadAssetBundleAsync raises a loading counter and starts a coroutine on GameManager's object.
 * That coroutine stores the bundle under its enum name and lowers the counter whether or not the
 * load succeeded, so IsLoadAssetBundle turns false once every started load has ended. LoadAsset
 * and LoadAssetAsync read the shared dictionary, so they find a bundle only after its load has
 * finished. LoadAssetAsync is an iterator and does nothing unless it is run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain class, not a component. Holds the loaded bundles; the loading coroutines run on the
/// GameManager object.
/// </summary>
public class AssetBundleManager
{
    static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AssetBundleManager();
            }
            return m_Instance;
        }
    }

    Dictionary<AssetBundleNames, AssetBundle> m_AssetBundleDic = new Dictionary<AssetBundleNames, AssetBundle>();
    int m_LoadingCount;

    /// <summary>
    /// True while any bundle is still loading.
    /// </summary>
    public bool IsLoadAssetBundle
    {
        get { return m_LoadingCount > 0; }
    }

    public void Init()
    {
        m_AssetBundleDic.Clear();
        m_LoadingCount = 0;
    }

    public void LoadAssetBundleAsync(AssetBundleNames Name)
    {
        m_LoadingCount++;
        GameManager.Instance.StartCoroutine(LoadAssetBundle(Name));
    }

    IEnumerator LoadAssetBundle(AssetBundleNames Name)
    {
        // The file name is the enum member's name; for example, AssetBundleNames.textures reads
        // StreamingAssets/textures.
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + Name);
        yield return request;
        if (request.assetBundle == null)
        {
            Debug.LogError("资源包加载失败:" + Name);
        }
        else
        {
            // Assignment through the indexer means a second load of the same name replaces the
            // earlier entry instead of throwing.
            m_AssetBundleDic[Name] = request.assetBundle;
        }
        m_LoadingCount--;
    }

    /// <summary>
    /// Null, with an error logged, when the bundle or the asset is missing.
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames BundleName, string AssetName) where T : Object
    {
        AssetBundle bundle;
        T asset = null;
        if (m_AssetBundleDic.TryGetValue(BundleName, out bundle))
        {
            asset = bundle.LoadAsset<T>(AssetName);
        }
        // Also reached when the bundle itself is missing, because asset is still null then.
        if (asset == null)
        {
            Debug.LogError("没有资源:" + BundleName + "/" + AssetName);
        }
        return asset;
    }

    public IEnumerator LoadAssetAsync<T>(AssetBundleNames BundleName, string AssetName, LoadFinishCallBack CallBack) where T : Object
    {
        AssetBundle bundle;
        if (!m_AssetBundleDic.TryGetValue(BundleName, out bundle))
        {
            Debug.LogError("没有资源包:" + BundleName);
            // Unlike LoadAsset, a missing bundle ends the coroutine without calling back, so the
            // callback never runs.
            yield break;
        }
        AssetBundleRequest request = bundle.LoadAssetAsync<T>(AssetName);
        yield return request;
        if (request.asset == null)
        {
            Debug.LogError("没有资源:" + BundleName + "/" + AssetName);
        }
        else if (CallBack != null)
        {
            CallBack(request.asset);
        }
    }
}
