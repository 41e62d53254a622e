/// <summary>
/// Base for saved records; InitDefault fills a fresh record before its first save.
/// </summary>
public class BaseSaveInfo
{
    public virtual void InitDefault()
    {
    }
}
