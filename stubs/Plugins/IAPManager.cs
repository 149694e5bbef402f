// Stand-in for the billing SDK: a small product catalogue. Purchases answer unpaid and restore
// finds nothing, unless a test's own call sets AnswerPaid.
using System;
using System.Collections.Generic;
using Norvario.SDK;
using UnityEngine;

public class IAPManager
{
    static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    public bool m_IsPurchasing;

    /// <summary>Only a test sets this: the store then answers paid.</summary>
    public bool AnswerPaid;

    readonly List<IAPItem> m_Items = new List<IAPItem>
    {
        new IAPItem { ID = 0, Product_ID = "removead", CN_Describe = "去除广告", Price = "12", BuyNum = 0 },
        new IAPItem { ID = 1, Product_ID = "gift", CN_Describe = "新手礼包", Price = "6", BuyNum = 30 },
        new IAPItem { ID = 2, Product_ID = "promotion", CN_Describe = "限时特惠", Price = "6", BuyNum = 60 },
        new IAPItem { ID = 3, Product_ID = "coin10", CN_Describe = "10金币", Price = "1", BuyNum = 10 },
        new IAPItem { ID = 4, Product_ID = "coin70", CN_Describe = "70金币", Price = "6", BuyNum = 70 },
    };

    public IAPItem GetIAPItemByID(int ID)
    {
        return m_Items.Find(item => item.ID == ID);
    }

    public int GetBuyNumByID(int ID)
    {
        IAPItem item = GetIAPItemByID(ID);
        return item == null ? -1 : item.BuyNum;
    }

    public string GetProdectPrice(int ID)
    {
        IAPItem item = GetIAPItemByID(ID);
        return item == null ? string.Empty : item.Price;
    }

    public string GetProdectPrice2(int ID)
    {
        return GetProdectPrice(ID);
    }

    public void BuyProduct(int ID, Action<bool, IAPResult> callBack)
    {
        m_IsPurchasing = true;
        Debug.Log("[IAP] BuyProduct " + ID + (AnswerPaid ? ": paid" : ": unpaid"));
        var result = new IAPResult { ID = ID, BuyNum = GetBuyNumByID(ID) };
        m_IsPurchasing = false;
        callBack?.Invoke(AnswerPaid, result);
    }

    public void RestoreTransaction(Action<bool> callBack)
    {
        Debug.Log("[IAP] RestoreTransaction: nothing to restore");
        callBack?.Invoke(false);
    }
}
