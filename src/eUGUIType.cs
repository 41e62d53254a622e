/// <summary>
/// Two element kinds, numbered 0 and 1 in declaration order.
/// </summary>
public enum eUGUIType
{
    Text,
    Image
}
