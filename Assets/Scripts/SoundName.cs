/// <summary>
/// Sound clip names in the sounds bundle.
/// </summary>
public enum SoundName
{
    bgm1,
    bgm2,
    button,
}
