/*
 * Plays the chapter-passed animation. The three chapter icons spin one full turn in one second.
 * Half a second after the spin starts, the icon labels switch to the saved chapter numbers and the
 * ShowRewardArea callback fires. Both delayed calls go through SupportBehavior. On destroy, only
 * the label change is unscheduled.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterInfoCom : MonoBehaviour
{
    public Image preChapterIcon;
    public Image curChapterIcon;
    public Image nextChapterIcon;
    public Text progress;
    public Transform CoinArea;
    public Action ShowRewardArea;

    public ChapterInfoCom()
    {
    }

    public void ShowPassAnim()
    {
        preChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1, RotateMode.FastBeyond360);
        curChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1, RotateMode.FastBeyond360);
        nextChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1, RotateMode.FastBeyond360);
        // Both callbacks are scheduled for the same 0.5 seconds, so the labels change midway
        // through the one-second spin.
        SupportBehavior.inst.AddCbAfter(0.5f, ChangeText);
        SupportBehavior.inst.AddCbAfter(0.5f, OnShowRewardArea);
    }

    void OnShowRewardArea()
    {
        if (this.ShowRewardArea != null)
        {
            this.ShowRewardArea();
        }
    }

    void ChangeText()
    {
        // Labels show the saved chapter id and the two after it, so an id of 4 shows 4, 5 and 6.
        preChapterIcon.transform.GetComponentInChildren<Text>().text = SaveStatic.GetCurrentChapterId().ToString();
        curChapterIcon.transform.GetComponentInChildren<Text>().text = (SaveStatic.GetCurrentChapterId() + 1).ToString();
        nextChapterIcon.transform.GetComponentInChildren<Text>().text = (SaveStatic.GetCurrentChapterId() + 2).ToString();
    }

    void OnDestroy()
    {
        // The SupportBehavior singleton may already be null when this object is destroyed, so it
        // is checked before unscheduling.
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(ChangeText);
        }
    }
}
