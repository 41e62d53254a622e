/// <summary>
/// Two kinds, UGUI as 0 and NGUI as 1, by declaration order.
/// </summary>
public enum eUIType
{
    UGUI,
    NGUI
}
