/// <summary>
/// Event names that NotificationCenter matches when it notifies its observers.
/// </summary>
public enum NotificationName
{
    RefreshGlod,
    RefreshLanguage,
}
