namespace PririTo
{
    /// <summary>
    /// Effects for the other managers. Nothing calls it through the interface yet.
    /// </summary>
    public interface IEffectManager
    {
    }
}
