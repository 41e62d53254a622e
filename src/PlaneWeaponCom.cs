/*
 * Fires bullets at a steady rate of game time by raising bullet-creation events rather than
 * creating bullets itself. While the game runs and hitting is allowed, Update copies the game
 * clock into currentTime and aims Shoot at the target at most every 0.05 s; RetinueShoot is called
 * from outside with a direction. Both shot methods share one accumulator: bulletShouldShoot grows
 * by rate times elapsed time, bulletShooted counts what was fired, and each call fires the
 * whole-number gap as a row across the plane. Both measure time with currentTime, which only
 * Update sets.
 */
using UnityEngine;

public class PlaneWeaponCom : MonoBehaviour
{
    private IHitable target;
    private float lastShootTime;
    /// <summary>
    /// Fractional running total of bullets owed. It grows without bound alongside bulletShooted,
    /// and only the difference between the two matters.
    /// </summary>
    private float bulletShouldShoot;
    private int bulletShooted;
    private int bulletPerSec;
    private eColor color;
    private float atk;
    private bool addSkillProgress;

    public const float BULLET_WIDTH = 15f;
    public const float PLANE_HEIGHT = 60f;
    public string bulletPrefabName = "bullet1";

    float currentTime;
    bool canHit = true;
    /// <summary>
    /// Extra bullets per second added on top of bulletPerSec. It defaults to 1, so the rate is
    /// bulletPerSec + 1 unless it is changed.
    /// </summary>
    float bulletPlusPreSec = 1;

    public void SetAddSkillFlag(bool f)
    {
        addSkillProgress = f;
    }

    public void SetBulletPerSec(int v)
    {
        bulletPerSec = v;
    }

    public void SetCanHit(bool flag)
    {
        canHit = flag;
    }

    public void SetAtk(float a)
    {
        atk = a;
    }

    public void SetBulletPlus(float v)
    {
        bulletPlusPreSec = v;
    }

    public bool IsCanHit()
    {
        return canHit;
    }

    public float GetBulletPlus()
    {
        return bulletPlusPreSec;
    }

    public void SetColor(eColor c)
    {
        color = c;
    }

    public void SetBullet(string name)
    {
        bulletPrefabName = name;
    }

    public eColor GetColor()
    {
        return color;
    }

    public void SetTarget(IHitable t)
    {
        target = t;
    }

    public IHitable GetTarget()
    {
        return target;
    }

    void Update()
    {
        if (TimeScaleStatic.IsGamePause() || !IsCanHit())
        {
            return;
        }

        currentTime = TimeScaleStatic.inst.GetGameTime();

        AttackAndRefreshSkill();
    }

    void AttackAndRefreshSkill()
    {
        // The 0.05 s gate caps Shoot at 20 calls per second. The accumulator inside Shoot then
        // decides how many bullets each call actually fires.
        if (PririTo.UnityUtils.NotNull(target) && currentTime - lastShootTime >= 0.05f)
        {
            Shoot((target.GetLocalPos() - GamePanel.GetBulletLayerTransform().InverseTransformPoint(transform.position)).normalized);
        }
    }

    public void RetinueShoot(Vector3 dir)
    {
        // Bullets accrue for the time since the last shot, at most 0.1 s: no burst after a pause.
        float delta = currentTime - lastShootTime;

        delta = Mathf.Clamp(delta, 0, 0.1f);
        bulletShouldShoot += (bulletPerSec + bulletPlusPreSec) * delta;

        // The fractional remainder carries over between calls. Example: a rate of 10 + 1 over a
        // clamped 0.1 s adds 1.1; with 0.9 already owed the gap is 2.0, so two bullets fire and
        // nothing is left owed.
        int bulletCount = (int)(bulletShouldShoot - bulletShooted);
        if (bulletCount >= 1)
        {
            Vector3 offset = Vector3.zero;
            // The first offset is chosen so the row is centred at 16-unit spacing. Two bullets
            // start at -8 and step to +8. Three start at (-3)/2 = -1, so at -16, then 0 and +16.
            // Every bullet sits half the plane height above the plane's origin.
            if (bulletCount % 2 == 0)
            {
                offset = new Vector3((-(bulletCount / 2 - 0.5f)) * 16f, PLANE_HEIGHT / 2, 0);
            }
            else
            {
                offset = new Vector3((-bulletCount / 2) * 16f, PLANE_HEIGHT / 2, 0);
            }

            for (int i = 0; i < bulletCount; i++)
            {
                // TransformPoint turns the local offset into a world position, so the row follows
                // the plane's rotation and scale.
                EvtDispatcher.Trigger(Events.OnCreateRetinueBullet, transform.TransformPoint(offset), dir, color, atk);

                offset += new Vector3(16f, 0, 0);
            }
            Mgr.audioMgr.PlayShoot();
            bulletShooted += bulletCount;

            if (addSkillProgress)
            {
                AddSkillProgress();
            }
        }
        // This runs even when no bullet fires, so the next call only accrues the new interval.
        lastShootTime = currentTime;
    }

    public void Shoot(Vector3 dir)
    {
        // Bullets accrue for the time since the last shot, at most 0.1 s: no burst after a pause.
        float delta = currentTime - lastShootTime;
        
        delta = Mathf.Clamp(delta, 0, 0.1f);
        bulletShouldShoot += (bulletPerSec + bulletPlusPreSec) * delta;

        int bulletCount = (int)(bulletShouldShoot - bulletShooted);
        if (bulletCount >= 1)
        {
            Vector3 offset = Vector3.zero;
            if (bulletCount % 2 == 0)
            {
                offset = new Vector3((-(bulletCount / 2 - 0.5f)) * 16f, PLANE_HEIGHT / 2, 0);
            }
            else
            {
                offset = new Vector3((-bulletCount / 2) * 16f, PLANE_HEIGHT / 2, 0);
            }

            for (int i = 0; i < bulletCount; i++)
            {
                // Unlike RetinueShoot, this event also carries the bullet prefab name.
                EvtDispatcher.Trigger(Events.OnCreateBullet, transform.TransformPoint(offset), dir, color, atk, bulletPrefabName);

                offset += new Vector3(16f, 0, 0);
            }
            Mgr.audioMgr.PlayShoot();
            bulletShooted += bulletCount;

            if (addSkillProgress)
            {
                AddSkillProgress();
            }
        }
        lastShootTime = currentTime;
    }

    private void AddSkillProgress()
    {
        // This is called before lastShootTime is updated, so it measures the gap since the
        // previous shot call. Progress is added only when calls come less than 0.1 s apart, and
        // never while lastShootTime is still 0.
        if (currentTime - lastShootTime < 0.1f && lastShootTime != 0)
        {
            EvtDispatcher.Trigger(Events.OnAddSkillSec);
        }
    }
}
