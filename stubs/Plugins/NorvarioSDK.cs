// Stand-in for the Norvario SDK (the publisher's own Unity plug-in): its type of build, its
// network check switch, its tools, its purchase records and the Android package name.
using System;
using System.Text;
using UnityEngine;

/// <summary>The one enum of the build's payment/ad type (also read as SdkType and BuyType).</summary>
public enum IAPTYPE
{
    GoogleAndIos,
    AiBei,
    Free,
    LorroFen,
    Local,
    AssetBench,
}

public class NorvarioSDK
{
    static NorvarioSDK m_Instance;
    public static NorvarioSDK Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NorvarioSDK();
            }
            return m_Instance;
        }
    }

    public IAPTYPE m_IAPtype;

    /// <summary>Switched on once a mission starts; AdManager then watches the network.</summary>
    public bool StartNetWorkCheck;

    public void Init(Canvas canvas, IAPTYPE type, bool isContinueToLoad)
    {
        m_IAPtype = type;
        StartNetWorkCheck = false;
        Debug.Log("[NorvarioSDK] Init " + type + " continueToLoad=" + isContinueToLoad);
    }

    public static IAPTYPE SdkType()
    {
        return Instance.m_IAPtype;
    }
}

namespace Norvario.SDK
{
    public static class Tools
    {
        static readonly System.Random s_Random = new System.Random();

        /// <summary>A colour from 0-255 channels.</summary>
        public static Color GetColor(int r, int g, int b, int a)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        public static string RandomString(int length, bool useNumbers)
        {
            string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ" + (useNumbers ? "0123456789" : "");
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++) sb.Append(chars[s_Random.Next(chars.Length)]);
            return sb.ToString();
        }
    }

    public class IAPItem
    {
        public int ID;
        public string Product_ID;
        public string CN_Describe;
        public string Price;
        public int BuyNum;
    }

    public class IAPResult
    {
        public int ID;
        public int BuyNum;
    }

    public class AndroidJavaClassMgr
    {
        static AndroidJavaClassMgr m_Instance;
        public static AndroidJavaClassMgr Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AndroidJavaClassMgr();
                }
                return m_Instance;
            }
        }

        public string GetPackageName()
        {
            return Application.identifier;
        }
    }
}
