/*
 * A chapter that adds one event to the base ones: until the game is finished, each OnCreateEnemy
 * spawns an enemy whose id, birth position and color come from the event arguments.
 */
using UnityEngine;

public class NormalChapterCom : ChapterCom
{

    public NormalChapterCom()
    {

    }

    public override void InitEvents()
    {
        base.InitEvents();
        // The listener is added here and removed in DisposeEvents, so each subscription is paired
        // with one removal.
        EvtDispatcher.AddListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    public override void DisposeEvents()
    {
        base.DisposeEvents();
        EvtDispatcher.RemoveListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    void OnCreateEnemy(params object[] args)
    {
        // Events that arrive after the game ends are ignored.
        if (!this.finishGame)
        {
            int id = (int)args[0];
            Vector3 birthPos = (Vector3)args[1];
            eColor color = (eColor)args[2];

            this.AddEnemy(id, birthPos, false, false, color, -1f, -1f);
        }
    }
}
