namespace PririTo
{
    /// <summary>
    /// Keeps loaded assets by type and name until they are released.
    /// </summary>
    public interface ICacheManager
    {
        T Get<T>(eAssetType type, string name) where T : UnityEngine.Object;
        void Release(eAssetType type, string name);
    }
}
