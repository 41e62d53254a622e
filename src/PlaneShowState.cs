/*
 * Holds a plane and a target. Only Exit does anything, and it clears the plane's target.
 */
using UnityEngine;
using PririTo;

public class PlaneShowState : BaseState {

    PlaneCom plane;
    IHitable target;
    
	public PlaneShowState(PlaneCom p, IHitable t)
	{
		plane = p;
        target = t;
	}

	public override void Enter(){
        
	}

	public override void Execute()
	{
        
        
	}

    public override void Exit() {
        plane.ClearTarget();
    }

    
}
