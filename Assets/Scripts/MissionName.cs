/// <summary>
/// The missions, by index; each name is its prefab's name and its save file's name.
/// </summary>
public enum MissionName
{
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
}
