using UnityEngine;

/// <summary>
/// A quadratic curve from start to end, bent towards control, travelled in sec seconds.
/// </summary>
public class Bezier
{
    private Vector3 start;
    private Vector3 end;
    private Vector3 control;
    private float sec;

    public Bezier(Vector3 _start, Vector3 _end, Vector3 _control, float _sec)
    {
        start = _start;
        end = _end;
        control = _control;
        sec = _sec;
    }

    /// <summary>
    /// The point t seconds along; the end once the time is up.
    /// </summary>
    public Vector3 GetPointAt(float t)
    {
        float u = sec <= 0 ? 1 : Mathf.Clamp01(t / sec);
        return (1 - u) * (1 - u) * start + 2 * u * (1 - u) * control + u * u * end;
    }
}
