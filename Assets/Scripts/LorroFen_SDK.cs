/*
 * Static wrapper that forwards payment and ad calls to a native Android object through
 * AndroidJavaObject. The static constructor creates a persistent GameObject named LorroFenSDK
 * carrying this component, which gives the private on… result handlers an object to live on. On
 * Android it also creates the Java object. The callback-taking methods store the caller's callback
 * in a static field and then call the matching Java method, and the handlers invoke that field
 * later. Every method that touches the Java object returns early, or returns false, off Android,
 * where lorroFenSdk stays null.
 */
using System;
using UnityEngine;


public class LorroFen_SDK : MonoBehaviour
{
	/// <summary>
	/// Holds one pending payment callback, so a second Pay or CheckPay before a reply replaces the
	/// first.
	/// </summary>
	public static Action<bool, string> onPayResultEvent;
    public static Action onExitSDKEvent;
	public static Action onRewardEvent;
	public  static AndroidJavaObject lorroFenSdk;
    /// <summary>
    /// 创建SDK单例
    /// </summary>
    static LorroFen_SDK()
    {
        // Runs once, on the first use of any static member. A UnityException here is only logged,
        // and the Android setup below still runs.
        try
        {
            GameObject _gameobject = new GameObject("LorroFenSDK");
           _gameobject.AddComponent<LorroFen_SDK>();
            DontDestroyOnLoad(_gameobject);
        }
        catch (UnityException)
        {
            Debug.LogWarning(
                "It looks like you have the LorroFenSDK on a GameObject in your scene." +
                " Please remove the script from your scene.");
        }

        //调用安卓接口
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		lorroFenSdk = new AndroidJavaObject("com.norvario.LorroFen.LorroFenSDK");
    }

	 /// <summary>
    /// 支付,最重要接口请认真对待
    /// </summary>
    /// <param name="json">接入文档将会告诉你需要什么信息！</param>
    /// <param name="payResultEvent">支付结果回调</param>
    public static void Pay(string json,Action<bool, string> payResultEvent)
    {
        // Off Android the callback is neither stored nor invoked, so the caller never gets a
        // result.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Stored here and invoked later by onPayResultSuccess or onPayResultFail, not by this
        // method.
        onPayResultEvent = payResultEvent;
		lorroFenSdk.Call("pay", json);
    }

    /// <summary>
    /// 检查支付
    /// </summary>
    public static void CheckPay(Action<bool, string> payResultEvent)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        onPayResultEvent = payResultEvent;
		lorroFenSdk.Call("checkPay");
    }

    /// <summary>
    /// 充值成功后回调
    /// </summary>
    /// <param name="resultInfo">购买结果</param>
    private void onPayResultSuccess(string resultInfo)
    {
        // Clearing after the invoke makes each stored callback fire at most once, so a duplicate
        // reply is only logged.
        onPayResultEvent?.Invoke(true, resultInfo);
        onPayResultEvent = null;
        Debug.Log(resultInfo);
    }

    /// <summary>
    /// 充值失败或取消后回调
    /// </summary>
    /// <param name="resultInfo"></param>
    private void onPayResultFail(string resultInfo)
    {
        onPayResultEvent?.Invoke(false, resultInfo);
        onPayResultEvent = null;
        Debug.Log(resultInfo);
    }

    /// <summary>
    /// 退出sdk
    /// </summary>
    /// <param name="exitSDKEvent"></param>
    public static void ExitSDK(Action exitSDKEvent) {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        onExitSDKEvent = exitSDKEvent;
		lorroFenSdk.Call("exitSdk");
    }

    /// <summary>
    /// 成功退出
    /// </summary>
    /// <param name="str"></param>
    private void onExitSDK(string str) {
        // Unlike the pay handlers, this does not clear the callback, so a repeated exit reply
        // invokes it again.
        onExitSDKEvent?.Invoke();
    }


    /// <summary>
    /// 显示Banner
    /// </summary>
    public static void ShowBanner() {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		lorroFenSdk.Call("showBanner");
    }

    /// <summary>
    /// 隐藏Banner
    /// </summary>
    public static void HideBanner() {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		lorroFenSdk.Call("hideBanner");
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public static void ShowInterstitial() {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		lorroFenSdk.Call("showInterstitial");
    }

    /// <summary>
    /// 显示广告，广告成功被观看后会回调此接口
    /// </summary>
    /// <param name="rewardEvent"></param>
    public static void ShowVideo(Action rewardEvent) {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		// onVideoReward never clears this field, so a later reward reply reuses the last callback.
		onRewardEvent = rewardEvent;
		lorroFenSdk.Call("showVideo");
    }

   



    /// <summary>
    /// 显示原生广告
    /// </summary>
    public static void ShowNativeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		lorroFenSdk.Call("showNativeAd");
    }

    /// <summary>
    /// 是否有插屏广告
    /// </summary>
    /// <returns></returns>
    public static bool HasInterstAd() {
        // Returns true on every platform without asking the native object.
        return true;
    }

    /// <summary>
    /// 是否有广告
    /// </summary>
    /// <returns></returns>
    public static bool HasVideoAd() {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
		// Call<bool> returns the Java method's boolean result as a C# bool.
		return lorroFenSdk.Call<bool>("hasVideoAd");
    }


    /// <summary>
    /// 是否有原生广告
    /// </summary>
    /// <returns></returns>
    public static bool HasNativeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
		return lorroFenSdk.Call<bool>("hasNativeAd");
    }
    
    /// <summary>
    /// 视频播放结束回调
    /// </summary>
    /// <param name="str"></param>
    private void onVideoReward(string str) {
        onRewardEvent?.Invoke();
    }
   

}
