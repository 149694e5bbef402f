/*
 * Holds the ad and ad-network identifiers as public fields of a [Serializable] class, so Unity's
 * serializers can read and write each one by its field name.
 */
using System;

/// <summary>
/// Resources/AdConfig; a missing file gives these defaults.
/// </summary>
[Serializable]
public class AdConfigData
{
    public int NormalAdCD = 60;
    public string APP_ID = string.Empty;
    public string APPV_KEY = string.Empty;
    public string PLATP_KEY = string.Empty;
    public string UnityAdId_Android = string.Empty;
    public string AdMobAppId_Android = string.Empty;
    public string MobBannderId_Android = string.Empty;
    public string MobRectBannderId_Android = string.Empty;
    public string MobInterstitialId_Android = string.Empty;
    public string MobRewardAdId_Android = string.Empty;
    public string VungleId_Android = string.Empty;
    /// <summary>
    /// Starts with two entries, so indices 0 and 1 stay in range until loaded data replaces the
    /// array.
    /// </summary>
    public string[] VungleAdIds_Android = new string[] { string.Empty, string.Empty };
    public string TT_AdId_Android = string.Empty;
    public string TT_AppName_Android = string.Empty;
    public string TT_BannerCodeID_Android = string.Empty;
    public string TT_CubeCodeID_Android = string.Empty;
    public string TT_InterteristalCodeID_Android = string.Empty;
    public string TT_FullScreenVideoCodeID_Android = string.Empty;
    public string TT_RewardVideoCodeID_Android = string.Empty;
}
