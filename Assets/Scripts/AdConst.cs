/*
 * Loads ad settings once from the JSON text asset "AdConfig" under Resources and exposes its
 * fields as static read-only properties, returning the Android-suffixed fields. InitAdConfig must
 * run before any property other than UnityRewardPlaceId is read, because each of the others reads
 * m_AdConfig. A missing or unparsable asset leaves a default-constructed AdConfigData in place.
 */
using UnityEngine;

public class AdConst
{
    private static AdConfigData m_AdConfig;

    public static void InitAdConfig()
    {
        AdConfigData data = null;

        var textData = Resources.Load<TextAsset>("AdConfig");

        if (textData != null)
        {
            try
            {
                // JsonUtility.FromJson throws on malformed JSON; the catch logs it and leaves data
                // null, so the default branch below is taken.
                data = JsonUtility.FromJson<AdConfigData>(textData.text);
            }
            catch (System.Exception e)
            {
                Debug.LogError("没有存档！" + e.ToString());
            }
        }

        // After this step m_AdConfig is never null, whatever happened to the asset.
        if (data == null)
        {
            m_AdConfig = new AdConfigData();
        }
        else
        {
            m_AdConfig = data;
        }
    }

    public static int NormalAdCd => m_AdConfig.NormalAdCD;

    public static string APP_ID => m_AdConfig.APP_ID;
    public static string APPV_KEY => m_AdConfig.APPV_KEY;
    public static string PLATP_KEY => m_AdConfig.PLATP_KEY;


    public static string UnityAdId => m_AdConfig.UnityAdId_Android;

    public static string AdMobAppId => m_AdConfig.AdMobAppId_Android;
    public static string MobBannderId => m_AdConfig.MobBannderId_Android;
    public static string MobRectBannderId => m_AdConfig.MobRectBannderId_Android;
    public static string MobInterstitialId => m_AdConfig.MobInterstitialId_Android;
    public static string MobRewardAdId => m_AdConfig.MobRewardAdId_Android;

    public static string VungleId => m_AdConfig.VungleId_Android;
    /// <summary>
    /// A new two-element array is built on each read from the first two configured entries; a null
    /// array or one with fewer than two entries throws here.
    /// </summary>
    public static string[] VungleAdIds => new string[] { m_AdConfig.VungleAdIds_Android[0], m_AdConfig.VungleAdIds_Android[1] };

    public static string TT_AdId => m_AdConfig.TT_AdId_Android;
    public static string TT_AppName => m_AdConfig.TT_AppName_Android;

    public static string TT_BannerCodeID => m_AdConfig.TT_BannerCodeID_Android;
    public static string TT_CubeCodeID => m_AdConfig.TT_CubeCodeID_Android;

    public static string TT_InterteristalCodeID => m_AdConfig.TT_InterteristalCodeID_Android;
    public static string TT_FullScreenVideoCodeID => m_AdConfig.TT_FullScreenVideoCodeID_Android;
    public static string TT_RewardVideoCodeID => m_AdConfig.TT_RewardVideoCodeID_Android;


    public static readonly string UnityRewardPlaceId = "rewardedVideo";
}
