using UnityEngine;
using System;
using System.Collections.Generic;
using Norvario.SDK;
using System.Xml.Serialization;
#if UNITY_ANDROID
using AOT;
using System.Runtime.InteropServices;
#endif

public static class GameAnalysis
{
    public static void Init()
    {
        String channel= GetChannel();
        if (NorvarioSDK.Instance.m_IAPtype== IAPTYPE.LorroFen)
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID_1", channel);
        }
        else
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID_2", channel);
        }
       
    }
    public static string GetChannel()
    {
        String channel = "其他";
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            channel = "Google Play";
        }
        else if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei)
        {
            channel = IAPTYPE.AiBei.ToString();
        }
        else if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.Free)
        {
            channel = IAPTYPE.Free.ToString();
        }
        else if(NorvarioSDK.Instance.m_IAPtype==IAPTYPE.LorroFen)
        {
            channel = IAPTYPE.LorroFen.ToString();
        }
        if(NorvarioSDK.Instance.m_IAPtype==IAPTYPE.LorroFen)
        {
            string packageName = AndroidJavaClassMgr.Instance.GetPackageName();
            Debug.Log("------------渠道----------" + packageName);
            if (packageName == "com.brameren.candyescape.nearme.gamecenter")
            {
                channel = "OPPO";
            }
            else if (packageName == "com.brameren.candyescape.vivo")
            {
                channel = "VIVO";
            }
            else if (packageName == "com.brameren.candyescape.huawei")
            {
                channel = "华为";
            }
            else if (packageName == "com.brameren.candyescape.mz")
            {
                channel = "魅族";
            }
            else if (packageName == "com.tencent.tmgp.brameren.candyescape")
            {
                channel = "应用宝";
            }
            else if (packageName == "com.brameren.candyescape.mi")
            {
                channel = "小米";
            }
            else if (packageName == "com.brameren.candyescape.m4399")
            {
                channel = "4399";
            }
            else if (packageName == "com.brameren.candyescape.qihoo")
            {
                channel = "360";
            }
            else if (packageName == "com.brameren.candyescape")
            {
                channel = "母包";
            }
        }
        return channel;
    }

    public static void SetAccount()
    {
        TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
        account.SetGameServer(CurrentBundleVersion.version);

        CheckGoldNum();
    }

    private static string m_NowBuyOrderId;
    public static void IAPBuyProduct_Analysis(int ID, Action<bool, IAPResult> paySuccess)
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.AssetBench)
        {
            int BuyNum = IAPManager.Instance.GetBuyNumByID(ID);
            IAPResult result = new IAPResult();
            result.ID = ID;
            result.BuyNum = BuyNum;
            paySuccess(true, result);
        }
        else
        {
            m_NowBuyOrderId = System.Guid.NewGuid().ToString() + Tools.RandomString(10, true);
            OnPaySuccess = paySuccess;
            OnChargeRequest(m_NowBuyOrderId, ID);
            IAPManager.Instance.BuyProduct(ID, (isSuss, iAPResult) =>
            {
                if (isSuss)
                {
                    OnChargeSuccess(m_NowBuyOrderId, ID);
                }
                if (OnPaySuccess != null)
                {
                    paySuccess(isSuss, iAPResult);
                    OnPaySuccess = null;
                }

            });
        }


    }

    private static Action<bool, IAPResult> OnPaySuccess;
    public static void OnChargeRequest(string nowBuyOrderId, int ID)
    {
        string channel=GetChannel();

        String price = IAPManager.Instance.GetProdectPrice2(ID);
        if (price.IsNull())
        {
            UnityEngine.Debug.LogError("获取价格错误--->ID:" + ID);
        }
        double price2 = 0;
        try
        {
            price2 = double.Parse(price);
        }
        catch (Exception)
        {
            UnityEngine.Debug.LogError("获取价格错误2--->ID:" + ID + " --->" + price);
        }
        var iapItem = IAPManager.Instance.GetIAPItemByID(ID);
        if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei || NorvarioSDK.Instance.m_IAPtype == IAPTYPE.LorroFen)
        {
            int BuyNum = IAPManager.Instance.GetBuyNumByID(ID);
            String str = "商品_" + iapItem.CN_Describe;
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, str, price2, "CNY", BuyNum, channel);
        }
        else
        {
            int BuyNum = 0;
            if(iapItem.Product_ID.Contains("coin"))
            {
                BuyNum = IAPManager.Instance.GetBuyNumByID(ID);
            }
            String str = "商品_" + iapItem.Product_ID;
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, str, price2, "USD", BuyNum, channel);
        }

       

    }
    public static void OnChargeSuccess(string nowBuyOrderId, int ProductId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(nowBuyOrderId);
        CheckGoldNum();
    }
    public static void CheckGoldNum()
    {
    }
    public static void ClickMoreGame(int index)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("下载页" + index, 1);
        TalkingDataGA.OnEvent("点击更多游戏去了下载页", dic);
    }
    public static void OpenMoreGame()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("打开了更多游戏", 1);
        TalkingDataGA.OnEvent("打开了更多游戏", dic);
    }
    public static void VideoCancel()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("取消看视频", 1);
        TalkingDataGA.OnEvent("取消看视频", dic);
        CheckGoldNum();
    }
    public static void VideoGetGold()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("看视频得提示", 1);
        TalkingDataGA.OnEvent("看视频得金币", dic);
        CheckGoldNum();
    }
    public static void AppraiseGetGold()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("评价送金币", 1);
        TalkingDataGA.OnEvent("评价送金币", dic);
        CheckGoldNum();
    }
    public static void NetWorkError()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("网络异常", 1);
        TalkingDataGA.OnEvent("网络异常", dic);
    }
    public static void ConnectError()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("连接服务器失败", 1);
        TalkingDataGA.OnEvent("连接服务器失败", dic);
    }
    public static void ConnectOK()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("获取服务器时间正常", 1);
        TalkingDataGA.OnEvent("获取服务器时间正常", dic);
    }
    //开始结案关卡
    public static void StartCloseCase(string ID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("开始结案关卡ID", ID);
        TalkingDataGA.OnEvent("开始结案", dic);
    }
    //结案失败后上了流程
    public static void CloseCaseFailed(String FlowID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("结案流程FlowID", FlowID);
        TalkingDataGA.OnEvent("结案失败", dic);
    }
    //开始验证猜想
    public static void StartVerify(String GuessID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("猜想ID", GuessID);
        TalkingDataGA.OnEvent("开始验证猜想", dic);
    }
    //验证猜想错误
    public static void VerifyError(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            TalkingDataGA.OnEvent("猜想验证错误", dic);
        }
    }
    //新玩家送金币
    public static void FirstFreeGold(int num)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("新玩家送金币", 1);
        TalkingDataGA.OnEvent("新玩家送金币", dic);
        TDGAVirtualCurrency.OnReward(num, "新玩家送金币");
    }
    /// <summary>
    /// type:0,1,2
    /// </summary>
    /// <param name="type"></param>
    public static void SignInGet(int type, int num)
    {
        if (type == 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("第一天签到获得提示", 1);
            TalkingDataGA.OnEvent("第一天签到获得提示", dic);
        }
        else if (type == 1)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("第二天签到获得金币", 1);
            TalkingDataGA.OnEvent("第二天签到获得金币", dic);
            TDGAVirtualCurrency.OnReward(num, "第二天签到获得金币");
        }
        else if (type == 2)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("第三天签到获得体力", 1);
            TalkingDataGA.OnEvent("第三天签到获得体力", dic);
        }
    }
    public static void OnPurchase(string item, int itemNumber, int priceInVirtualCurrency)//币购买道具
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
        CheckGoldNum();
    }
    public static void OnUse(string item, int itemNumber)//道具使用
    {
        TDGAItem.OnUse(item, itemNumber);
        CheckGoldNum();
    }
    public static void SetUserLevel(int level)
    {
        String str = "UserLevel" + level;
        int number = PlayerPrefs.GetInt("UserLevel", 0);
        if (level > number)
        {
            TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            account.SetAccountType(AccountType.ANONYMOUS);
            account.SetLevel(level);
            PlayerPrefs.SetInt("UserLevel", level);
            PlayerPrefs.Save();
        }
    }
}
