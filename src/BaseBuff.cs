/// <summary>
/// An effect on the plane for duration seconds (below 0: until stopped). BuffMgr counts the time,
/// in real time when unTimeScaled, and calls End when it is up.
/// </summary>
public class BaseBuff
{
    public float duration;
    public bool unTimeScaled;
    public float elapsed;
    public bool ended;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void End()
    {
        ended = true;
    }
}
