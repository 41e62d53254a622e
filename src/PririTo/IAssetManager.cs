/*
 * Loads a typed asset by kind and name, and reports whether loading is ready.
 */
namespace PririTo
{
    public interface IAssetManager
    {
        T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object;
        bool IsInited();
    }
}
