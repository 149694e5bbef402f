/*
 * Extension helpers for UI components covering colour and alpha, activation, child component
 * lookup, anchored position get/set/swap, and localized text. They also show and hide a Graphic
 * either at once or with a half-second DOTween fade. Show and Hide return their tween so callers
 * can chain or sequence it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class ExtendClass
{
    public static void SetColor(this Text Text, int r, int g, int b, int a)
    {
        Text.color = Norvario.SDK.Tools.GetColor (r, g, b, a);
	}

    public static void SetActive(this Graphic componet, bool active)
    {
        if (componet.gameObject == null)
        {
            Debug.Log("");
        }
        componet.gameObject.SetActive(active);
    }

    public static void SetAlpha(this Image obj, int value)
    {
        Color color = obj.color;
        // Alpha is given on a 0–255 scale; e.g. 128 becomes about 0.502. Values above 255 give an
        // alpha above 1.
        color.a = value / 255f;
        if (value == 0)
        {
            color.a = 0;
        }
        obj.color = color;
    }

    /// <summary>
    /// obj.Find takes a slash-separated path relative to obj; when no child matches, default(T) is
    /// returned, which is null for reference types.
    /// </summary>
    public static T GetComponent<T>(this Transform obj, string path)
    {
        Transform temp = obj.Find(path);
        T t_Com;
        if (temp != null)
        {
            t_Com = temp.gameObject.GetComponent<T>();
        }
        else
        {
            t_Com = default(T);
        }
        return t_Com;
    }


    public static bool IsNull(this string str)
    {
        // True for null or zero length; a whitespace-only string counts as non-empty.
        return !(str != null && str.Length > 0);
    }

    public static void SetUIPositionAn(this Graphic componet, Vector2 vec2)
    {
        RectTransform rect = componet.gameObject.transform as RectTransform;

        if (rect != null)
        {
            rect.anchoredPosition = vec2;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
    }

    public static Vector2 GetUIPositionAn(this Graphic componet)
    {
        RectTransform rect = componet.gameObject.transform as RectTransform;

        if (rect != null)
        {
            return rect.anchoredPosition;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
        return Vector2.zero;
    }

    /// <summary>
    /// Not an extension method; if either graphic lacks a RectTransform, it logs and leaves both
    /// positions unchanged.
    /// </summary>
    public static void SwapUIPositionAn(Graphic componet1, Graphic componet2)
    {
        RectTransform rect1 = componet1.gameObject.transform as RectTransform;
        RectTransform rect2 = componet2.gameObject.transform as RectTransform;

        if (rect1 != null && rect2 != null)
        {
            Vector2 tmp = rect1.anchoredPosition;
            rect1.anchoredPosition = rect2.anchoredPosition;
            rect2.anchoredPosition = tmp;
        }
        else
        {
            Debug.LogError("Swap Error!  Not have RectTransform");
        }
    }

    public static void SetText(this Text Text, TextID ID)
    {
        // The key is the enum's numeric value as text, e.g. a TextID of value 12 looks up "12".
        Text.text = LanguageManager.Instance.GetText(((int)ID).ToString());
    }

    public static RectTransform GetRectTransform(this Component componet)
    {
        return componet.transform as RectTransform;
    }

    /// <summary>
    /// Shown at once; RaycastTarget says whether it takes clicks.
    /// </summary>
    public static void Visiable(this Graphic componet, bool RaycastTarget = true)
    {
        Color color = componet.color;
        color.a = 1;
        componet.color = color;
        componet.raycastTarget = RaycastTarget;
        componet.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hidden at once.
    /// </summary>
    public static void InVisiable(this Graphic componet, bool RaycastTarget = false)
    {
        componet.raycastTarget = RaycastTarget;
        componet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades in over half a second; the tween is returned so it can join a Sequence.
    /// </summary>
    public static Tween Show(this Graphic componet, bool RaycastTarget = true)
    {
        // Visiable activates the graphic at full alpha, and alpha is then reset to 0 so the fade
        // starts from fully transparent.
        componet.Visiable(RaycastTarget);
        Color color = componet.color;
        color.a = 0;
        componet.color = color;
        return componet.DOFade(1, 0.5f);
    }

    /// <summary>
    /// Fades out over half a second, then is hidden.
    /// </summary>
    public static Tween Hide(this Graphic componet, bool RaycastTarget = false)
    {
        // Raycasts are switched off at once, so the graphic stops taking clicks during the fade;
        // it is deactivated only when the tween completes, so a tween killed early leaves it
        // active.
        componet.raycastTarget = RaycastTarget;
        return componet.DOFade(0, 0.5f).OnComplete(() => componet.gameObject.SetActive(false));
    }
}
