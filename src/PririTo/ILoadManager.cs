/*
 * A manager that only reports whether its setup has finished.
 */
namespace PririTo
{
    public interface ILoadManager
    {
        bool IsInited();
    }
}
