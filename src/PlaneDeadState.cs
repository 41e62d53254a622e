/*
 * On entering, it stops the plane's skill, raises OnPlaneDead, plays the blast at the plane's
 * position converted into the effect layer's local space, and marks the plane dead.
 */
using UnityEngine;
using PririTo;

public class PlaneDeadState : BaseState
{

    private PlaneCom plane;
    public PlaneDeadState(PlaneCom p)
    {
        plane = p;
    }

    public override void Enter()
    {
        plane.skill.StopSkill();

        
        
        EvtDispatcher.Trigger(Events.OnPlaneDead, plane);
        plane.PlayBlastEff(GamePanel.GetEffectLayerTransform().InverseTransformPoint( plane.transform.position));
        plane.SetDead(true);

    }

    public override void Execute()
    {
    }

    public override void Exit() { }
}
