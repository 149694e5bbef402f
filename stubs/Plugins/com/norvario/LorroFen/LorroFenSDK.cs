// Stand-in for the LorroFen SDK's Java side on Android, reached through AndroidJavaObject. It
// answers as the native side does, by SendMessage to the LorroFenSDK object (next frame): pay and checkPay
// answer unpaid (never a product id), a video ad rewards, exit answers.
using System.Collections;
using UnityEngine;

namespace com.norvario.LorroFen
{
    public class LorroFenSDK
    {
        /// <summary>As the native side, the reply reaches the LorroFenSDK object on the next frame.</summary>
        static void Reply(string method, string text)
        {
            GameObject.Find("LorroFenSDK").GetComponent<MonoBehaviour>().StartCoroutine(Send(method, text));
        }

        static IEnumerator Send(string method, string text)
        {
            yield return null;
            GameObject.Find("LorroFenSDK").SendMessage(method, text);
        }

        public void pay(string json)
        {
            Debug.Log("[LorroFen] pay " + json);
            Reply("onPayResultFail", "unpaid");
        }

        public void checkPay()
        {
            Debug.Log("[LorroFen] checkPay");
            Reply("onPayResultFail", "no pending payment");
        }

        public void exitSdk() { Reply("onExitSDK", "exit"); }
        public void showBanner() { Debug.Log("[LorroFen] banner shown"); }
        public void hideBanner() { Debug.Log("[LorroFen] banner hidden"); }
        public void showInterstitial() { Debug.Log("[LorroFen] interstitial shown"); }
        public void showNativeAd() { Debug.Log("[LorroFen] native ad shown"); }

        public void showVideo()
        {
            Debug.Log("[LorroFen] video shown");
            Reply("onVideoReward", "reward");
        }

        public bool hasVideoAd() { return true; }
        public bool hasNativeAd() { return true; }
    }
}
