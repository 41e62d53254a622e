namespace PririTo
{
    /// <summary>
    /// Holds nothing yet: downloads go through LoadManager.
    /// </summary>
    public class WebManager : IWebManager, IMgr
    {
        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return true;
        }

        public void Dispose()
        {
        }
    }
}
