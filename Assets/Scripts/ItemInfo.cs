/*
 * Holds an item's name, type and sprites; the constructor leaves both sprites null until they are
 * assigned.
 */
using UnityEngine;

public class ItemInfo
{
    public string m_Name;
    public ItemType m_Type;
    public Sprite m_Sprite;
    /// <summary>
    /// 大图
    /// </summary>
    public Sprite m_BigSprite;

    public ItemInfo(string Name, ItemType Type)
    {
        m_Name = Name;
        m_Type = Type;
    }
}
