using UnityEngine;

/// <summary>
/// Scales its object with the screen's width against the width the UI was laid out for.
/// </summary>
public class UGUIScaleWithCom : MonoBehaviour
{
    public float designWidth = 720;

    void Update()
    {
        transform.localScale = Vector3.one * (Screen.width / designWidth);
    }
}
