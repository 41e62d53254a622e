namespace PririTo
{
    /// <summary>
    /// Base of the game's tutorial manager: Init runs InitTutorials, where a game registers its
    /// tutorials.
    /// </summary>
    public class TutorialManager : IMgr
    {
        protected ISaveManager saveMgr;

        public TutorialManager(ISaveManager _saveMgr)
        {
            saveMgr = _saveMgr;
        }

        public void Init()
        {
            InitTutorials();
        }

        public virtual void InitTutorials()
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
