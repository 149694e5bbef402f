/// <summary>
/// The ItemType number of a BagItems row. An item other than Normal has a close-up, opened by the
/// bag pop of that name.
/// </summary>
public enum ItemType
{
    Normal = 0,
    BagPop = 1,
}
