using UnityEngine;

/// <summary>
/// Receives an asset once AssetBundleManager.LoadAssetAsync has loaded it.
/// </summary>
public delegate void LoadFinishCallBack(Object asset);
