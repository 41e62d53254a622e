using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills its own image to the progress.
/// </summary>
public class UGUIProgressFillBarCom : MonoBehaviour
{
    public void SetProgress(float v)
    {
        GetComponent<Image>().fillAmount = Mathf.Clamp01(v);
    }
}
