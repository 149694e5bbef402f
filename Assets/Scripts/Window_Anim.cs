/*
 * Plays an animation prefab, loaded by name, inside this window and closes Window_Common while it
 * plays. Closing this window destroys the spawned animations and reopens Window_Common.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Anim : WindowBase
{
    public void OpenAnim(string AnimName)
    {
        GameObject animObj = AssetBundleManager.Instance.
            LoadAsset<GameObject>(AssetBundleNames.prefabs, AnimName);

        Transform animTrans = GameObject.Instantiate(animObj).transform;
        animTrans.SetParent(this.GetRectTransform());
        animTrans.localScale = Vector3.one;

        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
    }

    public override void Close()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and indexing by i reaches every child.
        for (int i = 0; i < transform.childCount; i++)
        {
            //动画要删除掉
            Destroy(transform.GetChild(i).gameObject);
        }

        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        base.Close();
    }
}
