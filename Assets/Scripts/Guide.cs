using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's click target. InitClick shows it at a point; a click on it hides it and runs the
/// step's action.
/// </summary>
public class Guide : MonoBehaviour
{
    public Button m_ClickButton;
    private Action m_OnClick;

    void Awake()
    {
        m_ClickButton.onClick.AddListener(Btn_Click);
    }

    /// <summary>
    /// The target takes the step's name, so it can be found by it.
    /// </summary>
    public void InitClick(Vector2 Pos, int Size, string Name, Action OnClick, int Type)
    {
        gameObject.SetActive(true);
        m_ClickButton.name = Name;
        RectTransform rect = m_ClickButton.GetRectTransform();
        rect.anchoredPosition = Pos;
        rect.sizeDelta = new Vector2(Size, Size);
        m_OnClick = OnClick;
    }

    public void Btn_Click()
    {
        gameObject.SetActive(false);
        Action action = m_OnClick;
        m_OnClick = null;
        if (action != null)
        {
            action();
        }
    }
}
