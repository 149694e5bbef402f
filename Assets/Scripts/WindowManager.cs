using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain class, not a component. Each window's prefab is loaded and instantiated once, on its first
/// open, and kept for later opens.
/// </summary>
public class WindowManager
{
    static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new WindowManager();
            }
            return m_Instance;
        }
    }

    Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();

    public void Init()
    {
        m_WindowDic.Clear();
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window = GetWindow<WindowBase>(Name);
        if (window == null)
        {
            GameObject go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
            window = Object.Instantiate(go).GetComponent<WindowBase>();
            window.name = Name.ToString();
            window.transform.SetParent(UIRoot.Instance.m_WindowLayers[(int)window.m_Depth], false);
            window.Init(Name);
            m_WindowDic[Name] = window;
        }
        window.Open();
        return window as T;
    }

    /// <summary>
    /// The loaded window, open or closed, or null before its first open.
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (m_WindowDic.TryGetValue(Name, out window) && window != null)
        {
            return window as T;
        }
        return null;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase window = GetWindow<WindowBase>(Name);
        if (window != null)
        {
            window.Close();
        }
    }
}
