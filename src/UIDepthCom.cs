/*
 * Applies a fixed sorting order once, in Start. For UI it gives the object its own Canvas with
 * override sorting plus a GraphicRaycaster; otherwise it sets the order on every Renderer on the
 * object and its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepthCom : MonoBehaviour
{
    public int order;
    public bool isUI = true;
    // Use this for initialization
    private void Start()
    {
        if (isUI)
        {
            Canvas can = GetComponent<Canvas>();
            if (can == null)
                can = gameObject.AddComponent<Canvas>();
            can.overrideSorting = true;
            can.sortingOrder = order;
            // A nested Canvas needs its own GraphicRaycaster for its UI elements to receive
            // pointer input.
            GraphicRaycaster ray = gameObject.GetMissingComponent<GraphicRaycaster>();
        }
        else
        {
            Renderer[] rends = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rends)
            {
                if (r!=null)
                    r.sortingOrder = order;
            }
        }
    }

}
