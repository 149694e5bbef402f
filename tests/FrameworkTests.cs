/*
 * Checks window reuse under the middle layer, failed asset loads that log an error, observer
 * removal by owner in the notification center, and timed fades on an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void WindowPrefabLoadsOnceAndReopens()
    {
        Launch();
        // One instance per window: closing only deactivates it, reopening returns it active as
        // MiddleLayer's first child, and a window never opened gives null.
        var store = WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        WindowManager.Instance.CloseWindow(WindowName.Window_Store);
        Assert.False(store.gameObject.activeSelf);
        Assert.Same(store, Window<Window_Store>(WindowName.Window_Store));
        Assert.Same(store, WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store));
        Assert.True(store.gameObject.activeSelf);
        Assert.Equal(store.transform, Find("MiddleLayer").transform.GetChild(0));
        Assert.Null(Window<Window_Link>(WindowName.Window_Link));
    }

    [Fact]
    public void MissingAssetGivesNullWithAnError()
    {
        Launch();
        Assert.Null(AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "NoSuchSprite"));
        Assert.True(Logged("没有资源:textures/NoSuchSprite"));
        Assert.NotNull(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Chats"));
    }

    [Fact]
    public void AnOwnersObserversGoWithRemoveObserver()
    {
        int calls = 0;
        object owner = new object(), other = new object();
        NotificationCenter.Instance.addObserver(data => calls++, owner, NotificationName.RefreshGlod);
        NotificationCenter.Instance.addObserver(data => calls += 10, other, NotificationName.RefreshGlod);
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLanguage, null);
        Assert.Equal(0, calls);
        // Observers are removed by owner: the other notification name fires nothing, and
        // afterwards only other's +10 runs; other is removed last so none stays on the shared
        // Instance.
        NotificationCenter.Instance.RemoveObserver(owner);
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
        Assert.Equal(10, calls);
        NotificationCenter.Instance.RemoveObserver(other);
    }

    [Fact]
    public void ShowAndHideReachTheirAlphaAfterTheirTime()
    {
        Launch();
        var image = new GameObject("Fade").AddComponent<Image>();
        image.InVisiable();
        Assert.False(image.gameObject.activeSelf);
        // Show(false) activates the image with raycasting off, alpha is partway at 0.25 s and 1 by
        // 0.55 s; Hide(true) reaches 0 within 0.6 s, deactivates it and restores raycasting.
        image.Show(false);
        Assert.True(image.gameObject.activeSelf);
        Assert.False(image.raycastTarget);
        Seconds(0.25f);
        Assert.InRange(image.color.a, 0.1f, 0.99f);
        Seconds(0.3f);
        Assert.Equal(1, image.color.a);
        image.Hide(true);
        Seconds(0.6f);
        Assert.Equal(0, image.color.a);
        Assert.False(image.gameObject.activeSelf);
        Assert.True(image.raycastTarget);
        image.Visiable();
        Assert.Equal(1, image.color.a);
        Assert.True(image.raycastTarget);
    }
}
