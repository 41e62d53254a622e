/*
 * A tutorial chapter that switches to its own start and end states, ignores isWin, and pays
 * chapterBaseCoin times GetChapterPercent.
 */
using UnityEngine;
using System;

public class Tutorial1ChapterCom : ChapterCom {

    

    public Tutorial1ChapterCom()
    {        
    }

    public override void StartGame()
    {
        this.ChangeState(new Tutorial1ChapterStartState(this));
    }

    public override void EndGame(bool isWin)
    {
        this.ChangeState(new Tutorial1ChapterEndState(this));
    }

    public override long GetChapterCoin()
    {
        // Rounded by Convert.ToInt64: a base of 100 and a percent of 0.5 pay 50.
        return Convert.ToInt64(this.chapterBaseCoin * this.GetChapterPercent());
    }
}
