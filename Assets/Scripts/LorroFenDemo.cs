/*
 * Button handlers for a demo screen that drive the LorroFen_SDK wrapper. One handler builds a
 * purchase request as a string dictionary, serializes it to JSON and starts a payment. The others
 * show a banner, or check that an ad is ready before showing an interstitial or a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;

public class LorroFenDemo : MonoBehaviour
{
    public LorroFenDemo()
    {
    }

    void Start()
	{
	}

	public void Btn_btn2()
	{
		Dictionary<string, string> paramDic = new Dictionary<string, string>();
		paramDic.Add(LorroFenSDKProtocolKeys.PRODUCT_ID,"1");//产品id
		paramDic.Add(LorroFenSDKProtocolKeys.PRODUCT_NAME, "100个元宝");// 购买产品的名称
		paramDic.Add (LorroFenSDKProtocolKeys.PRICE, "1");//产品价格，元为单位
		paramDic.Add (LorroFenSDKProtocolKeys.PRODUCT_DESC, "获得100个元宝");//产品的描述，可选

		// The keys come from LorroFenSDKProtocolKeys, and every value, including the price, is
		// passed as a string.
		string json = Json.Serialize(paramDic);
		LorroFen_SDK.Pay(json,(arg1,arg2)=>{
			if(arg1){
				Debug.Log("=========支付成功======"+arg2);
			}else{
				Debug.Log("=========支付失败======"+arg2);
			}
		});

	}

	public void Btn_btn1()
	{
		LorroFen_SDK.ShowBanner();
	}

	public void Btn_btn3()
	{
		if (LorroFen_SDK.HasInterstAd())
		{
			LorroFen_SDK.ShowInterstitial();
		}
		else
		{
			Debug.Log("插屏广告没有准备好!");
		}
	}

	public void Btn_btn4()
	{
		// Off Android HasVideoAd returns false, so only the else branch runs there.
		if (LorroFen_SDK.HasVideoAd())
		{
			// The lambda is stored by the SDK and runs later, when the native side reports a
			// reward through onVideoReward.
			LorroFen_SDK.ShowVideo(() => {

				Debug.Log("视频广告加载完成!添加奖励");

			});
		}else{
			Debug.Log("视频广告没有准备好!");
		}
	}
}
