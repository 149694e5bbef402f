using UnityEngine;

public static class SDK_Init
{
    //初始化sdk
    public static void SDKInit(Canvas _canvas)
    {
        // Initializes the payment SDK first, since other code reads its type through
        // NorvarioSDK.SdkType() to pick prices.
        NorvarioSDK.Instance.Init(_canvas, IAPTYPE.AiBei, isContinueToLoad: true);

        GameAnalysis.Init();

        BuglyAgent.ConfigDebugMode(false);
        string curChannelName = GameAnalysis.GetChannel();
        BuglyAgent.ConfigDefault(curChannelName, null, null, 0);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        //延迟2秒激活
        CoroutineManager.Instance.DelayStart(2f, delegate
        {
            BuglyAgent.EnableExceptionHandler();
            BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
        });
    }
}
