/// <summary>
/// LanguageText ids of the texts set by Text.SetText.
/// </summary>
public enum TextID
{
    StoreTitle = 200,
    BtnFreeGold = 201,
    BtnRemoveAd = 202,
    TipTitle = 203,
}
