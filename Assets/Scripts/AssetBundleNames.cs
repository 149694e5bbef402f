/// <summary>
/// The asset bundles under StreamingAssets; GameManager loads each at launch.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
}
