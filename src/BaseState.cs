/// <summary>
/// One state of a BaseFSMCom: Enter when it starts, Execute every frame, Exit when it ends.
/// </summary>
public abstract class BaseState
{
    public abstract void Enter();
    public abstract void Execute();
    public abstract void Exit();
}
