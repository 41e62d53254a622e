/*
 * Turns the plane's color to All for the buff's duration: Start records the current color and End
 * puts it back before the base cleanup.
 */
using UnityEngine;

public class AllColorBuff : BaseBuff
{
    PlaneCom plane;
    eColor startColor;
    public AllColorBuff(PlaneCom p, float sec)
    {
        plane = p;
        this.duration = sec;
    }
    public override void Start()
    {
        AddBuffEff();
    }
    private void AddBuffEff()
    {
        startColor = plane.GetColor();
        plane.SetColor(eColor.All, true);
    }

    public override void End()
    {
        plane.SetColor(startColor, true);

        base.End();
    }
}
