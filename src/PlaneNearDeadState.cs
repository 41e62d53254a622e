/*
 * Puts the plane into a near-death stage: it stops every buff and the skill, raises
 * OnPlaneNearDead and already marks the plane dead, but plays no blast.
 */
using PririTo;

public class PlaneNearDeadState : BaseState
{
    private PlaneCom plane;
    public PlaneNearDeadState(PlaneCom p)
    {
        plane = p;
    }

    public override void Enter()
    {
        plane.StopAllBuff();

        plane.skill.StopSkill();

        //播放警告动画
        EvtDispatcher.Trigger(Events.OnPlaneNearDead, plane);        

        plane.SetDead(true);

    }

    public override void Execute()
    {
    }

    public override void Exit() { }
}
