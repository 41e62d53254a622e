/// <summary>
/// Steps of the shown HP catching up with the real HP.
/// </summary>
public enum HpState
{
    Stop,
    StartToChange,
    Change,
    FinishChange,
    WaitToStop
}
