namespace PririTo
{
    /// <summary>
    /// Web access for the other managers. Nothing calls it through the interface yet.
    /// </summary>
    public interface IWebManager
    {
    }
}
