/*
 * Keeps the plane inert by disabling the first Collider2D on it or its children.
 * PlaneFlyAndAtkState enables it again.
 */
using PririTo;
using UnityEngine;

public class PlaneIdleState : BaseState
{
    private PlaneCom plane;
    public PlaneIdleState(PlaneCom p)
    {
        plane = p;
    }

    public override void Enter()
    {
        plane.GetComponentInChildren<Collider2D>().enabled = false;
    }
    public override void Execute()
    {
    }

    public override void Exit() { }
}
