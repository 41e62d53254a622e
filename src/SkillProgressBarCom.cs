/*
 * Shows one skill progress value on both fill bars at once.
 */
using UnityEngine;

public class SkillProgressBarCom : MonoBehaviour
{
    public UGUIProgressFillBarCom bar1;
    public UGUIProgressFillBarCom bar2;

    public void SetProgress(float v)
    {
        bar1.SetProgress(v);
        bar2.SetProgress(v);
    }
}
