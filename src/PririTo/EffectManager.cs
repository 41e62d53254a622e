namespace PririTo
{
    /// <summary>
    /// Holds nothing yet: the game's factories load their own effects through the asset manager.
    /// </summary>
    public class EffectManager : IEffectManager, IMgr
    {
        private IAssetManager assetMgr;

        public EffectManager(IAssetManager _assetMgr)
        {
            assetMgr = _assetMgr;
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return assetMgr.IsInited();
        }

        public void Dispose()
        {
        }
    }
}
