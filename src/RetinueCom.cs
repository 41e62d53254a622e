/*
 * Drives one retinue that escorts the player's plane, through a state machine from BaseFSMCom.
 * Awake creates its lists, finds FirePos and enters the fly state. The creator then sets plane,
 * targets and createDirection and calls Init, which sets up the weapon. Start later places the
 * retinue flyRange units out along createDirection. Every frame its parent is moved onto the
 * plane, the nearest hittable target is chosen, and the retinue orbits the parent at rotateSpeed
 * degrees per second of game time. On destroy its tracked bullets go back to the pool and the
 * current state is stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class RetinueCom : BaseFSMCom
{
    public float atk;
    public int bulletPerSec;
    public float retinueFlySpeed = 500;
    public float atkRange = 3000;
    public float flyRange = 100;
    public float attackCD = 0.05f;
    public float rotateSpeed = 100;
    public List<IHitable> targets;
    public IHitable currentTarget;
    public Transform firePos;
    public Transform plane;
    public List<RetinueBulletCom> retinueBulletList;
    public float lastShootTime;
    private Vector2 destin;
    public Vector3 lastLocalPos;
    public PlaneWeaponCom mainWeapon;
    public Vector3 createDirection;

    protected override void Awake()
    {
        base.Awake();
        InitDatas();
        InitComponents();
        Fly();
    }

    private void InitComponents()
    {
        firePos = transform.Find("FirePos");
    }

    public void Init(float atk, int bulletPerSec)
    {
        this.atk = atk;
        this.bulletPerSec = bulletPerSec;
        InitWeapons();
    }

    protected virtual void InitWeapons()
    {
        // The weapon fires every color and adds one bullet, at the attack and rate given to Init.
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        mainWeapon.SetColor(eColor.All);
        mainWeapon.SetBulletPerSec(bulletPerSec);
        mainWeapon.SetAtk(atk);
        mainWeapon.SetBulletPlus(1);
    }

    private void InitDatas()
    {
        targets = new List<IHitable>();
        retinueBulletList = new List<RetinueBulletCom>();
    }

    protected virtual void Start()
    {
        // Example: createDirection left with flyRange 100 puts the retinue at (-100, 0, 0)
        // relative to its parent.
        transform.localPosition = createDirection * flyRange;
    }

    protected override void Update()
    {
        base.Update();
        // The parent is the orbit pivot, so keeping it on the plane makes the retinue circle the
        // plane.
        transform.parent.localPosition = plane.localPosition;
        RefreshPlaneTarget();
        transform.RotateAround(transform.parent.position, Vector3.forward, TimeScaleStatic.inst.GetGameTimeDeltaTime() * rotateSpeed);
    }

    private void RefreshPlaneTarget()
    {
        float minDistance = float.MaxValue;
        IHitable nearestTarget = null;
        if (targets == null)
        {
            return;
        }

        for (int i = 0; i < targets.Count; i++)
        {
            // Equals(null) goes through the object's own Equals, so a destroyed Unity object
            // behind the interface also counts as null and is skipped.
            if (!targets[i].Equals(null) && targets[i].CanHit())
            {
                // Both positions are compared in the object layer's local space.
                float distance = Vector3.Distance(targets[i].GetLocalPos(), GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position));
                //find the neerest transform
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestTarget = targets[i];
                }
            }
        }
        // Stays null when the list is empty or no target can be hit.
        currentTarget = nearestTarget;
    }

    public void Fly()
    {
        ChangeState(new RetinueFlyState(this));
    }

    public void Attack()
    {
        ChangeState(new RetinueAttackState(this));
    }

    private void OnDestroy()
    {
        // Walks backward so removing an entry does not shift the entries still to visit.
        for (int i = retinueBulletList.Count - 1; i >= 0; i--)
        {
            RetinueBulletFactory.UnSpawn(retinueBulletList[i].transform);
            retinueBulletList.Remove(retinueBulletList[i]);
        }
        StopCurrentState();
    }
}
