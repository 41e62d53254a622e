/*
 * Raises the main weapon's bullet bonus by one on each update, capped at 100, and sets it back to
 * 0 when the buff ends.
 */
using UnityEngine;

public class FireUpBuff : BaseBuff
{
    public const int BULLET_PLUS_NUM = 100;

    PlaneCom plane;

    public FireUpBuff(PlaneCom p, float sec)
    {

        plane = p;
        this.duration = sec;


    }
    public override void Update()
    {
        base.Update();

        if (plane.mainWeapon != null)
        {
            // Growth is per frame, not per second: at 60 updates a second, the cap of 100 is
            // reached in about 1.7 seconds.
            plane.mainWeapon.SetBulletPlus(Mathf.Clamp(plane.mainWeapon.GetBulletPlus() + 1, 0, BULLET_PLUS_NUM));
        }
    }

    public override void End()
    {
        if (plane.mainWeapon != null)
        {
            plane.mainWeapon.SetBulletPlus(0);
        }
        base.End();
    }


}
