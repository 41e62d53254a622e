using UnityEngine;

/// <summary>
/// A component run by one state at a time; the state's Execute runs in Update.
/// </summary>
public class BaseFSMCom : MonoBehaviour
{
    private BaseState currentState;

    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
        if (currentState != null)
            currentState.Execute();
    }

    public BaseState GetCurrentState()
    {
        return currentState;
    }

    /// <summary>
    /// The old state exits before the new one enters.
    /// </summary>
    public void ChangeState(BaseState s)
    {
        BaseState old = currentState;
        currentState = null;
        if (old != null)
            old.Exit();
        currentState = s;
        s.Enter();
    }

    public void StopCurrentState()
    {
        BaseState old = currentState;
        currentState = null;
        if (old != null)
            old.Exit();
    }
}
