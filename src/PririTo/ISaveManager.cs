/*
 * Saves an object, and loads one of type T, which needs a parameterless constructor.
 */
namespace PririTo
{
    public interface ISaveManager
    {
        void Save<T>(T data);
        T Load<T>() where T : new();
    }
}
