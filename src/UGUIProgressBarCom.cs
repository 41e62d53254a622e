using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar over a background: bar fills to the progress.
/// </summary>
public class UGUIProgressBarCom : MonoBehaviour
{
    public Image bar;

    public void SetProgress(float v)
    {
        bar.fillAmount = Mathf.Clamp01(v);
    }
}
