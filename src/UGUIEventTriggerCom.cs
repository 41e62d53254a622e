using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands its object's pointer presses and releases to whoever listens.
/// </summary>
public class UGUIEventTriggerCom : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action onPointerDown;
    public Action onPointerUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        onPointerDown?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPointerUp?.Invoke();
    }
}
