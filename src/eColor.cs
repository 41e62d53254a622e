/// <summary>
/// All matches every colour. The names are also the names of the colour skins.
/// </summary>
public enum eColor
{
    Red,
    Yellow,
    Blue,
    All
}
