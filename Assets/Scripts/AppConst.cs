using System;
using UnityEngine;

/// <summary>
/// The game's addresses. The gift-key address is a setting: GIFT_KEY_URL, else this machine.
/// </summary>
public static class AppConst
{
    public static string MoreGameURL = "https://example.com/moregames";
    public static string LikeURL = "https://example.com/game";
    public static string AppraiseURL = "https://example.com/store/game";
    public static string GiftKeyURL = Environment.GetEnvironmentVariable("GIFT_KEY_URL") ?? "http://localhost:8080/giftkey";

    public static void OpenMoreGame()
    {
        GameAnalysis.OpenMoreGame();
        Application.OpenURL(MoreGameURL);
    }
}
