using System;
using UnityEngine;

/// <summary>
/// Moves the engine's time scale to a target over real seconds, then calls back.
/// </summary>
public class TimeScaleTweenCom : MonoBehaviour
{
    private float from;
    private float to;
    private float duration;
    private float elapsed;
    private Action onDone;
    private bool running;

    public void ChangeTimeScale(float target, float sec, Action cb)
    {
        from = Time.timeScale;
        to = target;
        duration = sec;
        elapsed = 0;
        onDone = cb;
        running = true;
    }

    /// <summary>
    /// Stops a change under way where it is, without its callback.
    /// </summary>
    public void Dispose()
    {
        running = false;
        onDone = null;
    }

    void Update()
    {
        if (!running)
            return;
        elapsed += Time.unscaledDeltaTime;
        Time.timeScale = duration <= 0 ? to : Mathf.Lerp(from, to, elapsed / duration);
        if (elapsed < duration)
            return;
        running = false;
        Action cb = onDone;
        onDone = null;
        cb?.Invoke();
    }
}
