/*
 * Builds a ChapterModel from an id and attaches the chapter component that matches its type to the
 * game panel root's GameObject, then initialises that component with the model and root and
 * returns it. Endless chapters skip the type check and always use EndlessChapterCom.
 */
using UnityEngine;

//调用时才创建实例的工厂
public class ChapterFactory
{
    public ChapterFactory() { }

    public ChapterCom GetChapterById(int id, GamePanelCom root)
    {
        ChapterModel m = new ChapterModel(id);
        ChapterCom comp = null;
        switch (m.GetChapterType())
        {
            case eChapterType.Normal:
                comp = root.gameObject.GetMissingComponent<NormalChapterCom>();
                break;
            case eChapterType.Reward:
                comp = root.gameObject.GetMissingComponent<RewardChapterCom>();
                break;
            case eChapterType.Boss:
                comp = root.gameObject.GetMissingComponent<BossChapterCom>();
                break;
            case eChapterType.Tutorial1:
                comp = root.gameObject.GetMissingComponent<Tutorial1ChapterCom>();
                break;
            // Any other chapter type leaves comp null, so the Init call below throws
            // NullReferenceException.
            default:
                break;
        }

        comp.Init(m, root);
        return comp;
    }

    public EndlessChapterCom GetEndlessChapterById(int id, GamePanelCom root)
    {
            
        ChapterModel m = new ChapterModel(id);
        EndlessChapterCom comp = null;
        comp = root.gameObject.GetMissingComponent<EndlessChapterCom>();
      
        comp.Init(m, root);
        return comp;
    }
}
