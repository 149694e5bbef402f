using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A lock of sprite digits: each digit button turns its digit; the set code opens the lock and
/// saves its operation.
/// </summary>
public class LockSpriteBase : PopBase
{
    /// <summary>
    /// 密码
    /// </summary>
    public string m_Code;
    /// <summary>
    /// 开锁后保存的操作
    /// </summary>
    public string m_OperationName;
    public Image[] m_DigitImages;
    /// <summary>
    /// 数字0-9
    /// </summary>
    public Sprite[] m_DigitSprites;

    private int[] m_Digits;

    public override void Open()
    {
        base.Open();
        OpenInit();
    }

    /// <summary>
    /// Every open starts from zeros, or shows the code once the lock is open.
    /// </summary>
    protected virtual void OpenInit()
    {
        bool isOpen = GameDataManager.GetOpreationData(m_OperationName);
        m_Digits = new int[m_DigitImages.Length];
        for (int i = 0; i < m_Digits.Length; i++)
        {
            m_Digits[i] = isOpen ? m_Code[i] - '0' : 0;
            m_DigitImages[i].sprite = m_DigitSprites[m_Digits[i]];
        }
    }

    public void Btn_Digit(int Index)
    {
        if (GameDataManager.GetOpreationData(m_OperationName))
        {
            return;
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_Digits[Index] = (m_Digits[Index] + 1) % 10;
        m_DigitImages[Index].sprite = m_DigitSprites[m_Digits[Index]];

        string code = string.Empty;
        for (int i = 0; i < m_Digits.Length; i++)
        {
            code += m_Digits[i];
        }
        if (code == m_Code)
        {
            LockOpen();
        }
    }

    public virtual void LockOpen()
    {
        GameDataManager.SaveOperationData(m_OperationName);
    }
}
