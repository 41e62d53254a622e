using System;
using UnityEngine;

/// <summary>
/// Hands its collider's trigger entries to whoever listens.
/// </summary>
public class Collider2DTriggerCom : MonoBehaviour
{
    public Action<Collider2D> OnTriggerEnter;

    void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerEnter?.Invoke(other);
    }
}
