/// <summary>
/// The names are the names of the localization files.
/// </summary>
public enum eLanguage
{
    EN,
    CN
}
