/*
 * Drives a small helper plane spawned by a skill. Each frame it flies along defaultDestination,
 * picks the nearest hittable target, and when that target is within atkRange it turns toward it
 * and fires through a PlaneWeaponCom with RetinueShoot. While attacking it also launches a
 * light-wave projectile every third of duration, keeping only the newest one. After CAN_CRASH_NUM
 * collisions with hittable objects it sets finish, which stops flying and shooting, and invokes
 * finishAhead. Explode spawns a damaging explosion effect at its position.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhiteLittlePlaneCom : BaseFSMCom
{
    public float flySpeed = 100;
    public float atkRange = 3000;
    public float flyRange = 100;
    /// <summary>
    /// Minimum game-time gap between RetinueShoot calls. The weapon's own accumulator decides how
    /// many bullets each call fires.
    /// </summary>
    public float attackCD = 0.05f;
    public float rotateSpeed = 100;
    public float atk;
    public int bulletPerSec;

    public List<IHitable> targets;
    public IHitable currentTarget;

    public Transform firePos;
    public Transform plane;

    public List<RetinueBulletCom> retinueBulletList;
    public float lastShootTime;

    private Vector2 destin;
    public Vector3 lastLocalPos;

    public Vector3 defaultDestination;

    const string ENEMYBLAST_EFF_NAME = "chestExplode";
    int crashNum;
    /// <summary>
    /// Number of collisions with hittable objects that ends the flight.
    /// </summary>
    int CAN_CRASH_NUM = 3;
    bool finish;
    public System.Action finishAhead;

    GameObject explodeGo;

    PlaneWeaponCom mainWeapon;

    public NormalPlaneSkillLightWaveCom skillLightWave;

    public const float SKILL_SPEED = 900;

    /// <summary>
    /// Set by the spawning skill. A light wave is launched every duration/3 seconds while
    /// attacking.
    /// </summary>
    public float duration;
    float startTime;

    protected override void Awake()
    {
        base.Awake();

        InitDatas();
        InitComponents();
    }

    void InitComponents()
    {
        firePos = transform.Find("FirePos");
    }

    /// <summary>
    /// Must run before any frame that finds a target. Attack relies on mainWeapon created here, and
    /// the light-wave timer starts here.
    /// </summary>
    public void Init(float atk, int bulletPerSec)
    {
        this.atk = atk;
        this.bulletPerSec = bulletPerSec;
        InitWeapons();

        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    void InitDatas()
    {
        targets = new List<IHitable>();
        retinueBulletList = new List<RetinueBulletCom>();
    }

    protected virtual void InitWeapons()
    {
        mainWeapon = gameObject.GetMissingComponent<PlaneWeaponCom>();
        // Colour is All and the extra rate is 1, so the weapon fires bulletPerSec + 1 bullets per
        // second; Init(…, 20) gives 21. Its own target stays unset, so its Update only advances
        // its clock and never calls Shoot.
        mainWeapon.SetColor(eColor.All);
        mainWeapon.SetBulletPerSec(bulletPerSec);
        mainWeapon.SetAtk(atk);
        mainWeapon.SetBulletPlus(1);
    }

    protected virtual void Start()
    {
        
    }

    protected override void Update()
    {
        base.Update();

        if (finish)
        {
            return;
        }

        RefreshPlaneTarget();
        RefreshAtk();

        // defaultDestination is a direction, so flySpeed is local units per second of game time.
        transform.localPosition += flySpeed * defaultDestination * TimeScaleStatic.inst.GetGameTimeDeltaTime();
    }

    void ShootLightWave()
    {
        GameObject waveObj = Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "normalPlaneSkill"));
        waveObj.transform.SetParent(transform.parent);
        waveObj.transform.localScale = Vector3.one;
        waveObj.transform.localPosition = transform.localPosition;
        // Only the newest wave is kept: launching one destroys the previous wave's object.
        if (skillLightWave != null)
        {
            Destroy(skillLightWave.gameObject);
        }
        skillLightWave = waveObj.GetMissingComponent<NormalPlaneSkillLightWaveCom>();

        // The wave's rate comes from the saved rate of the current player plane, not from this
        // helper's bulletPerSec.
        skillLightWave.Init(transform.up, SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId()), SKILL_SPEED);
    }

    void RefreshPlaneTarget()
    {
        float minDis = float.MaxValue;
        IHitable closest = null;

        if (targets == null)
        {
            return;
        }

        for (int i = 0; i < targets.Count; i++)
        {
            // For a target that is a Unity object, Equals(null) treats a destroyed target as null,
            // so it is skipped. Targets reporting that they cannot be hit are skipped as well.
            if (targets[i].Equals(null) || !targets[i].CanHit())
            {
                continue;
            }
            // The helper's world position is converted into object-layer local space to match the
            // positions returned by GetLocalPos.
            float dis = Vector3.Distance(targets[i].GetLocalPos(), GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position));
            if (dis < minDis)
            {
                minDis = dis;
                closest = targets[i];
            }
        }

        // Stays null when no target qualifies, and RefreshAtk then does nothing.
        currentTarget = closest;
    }

    void RefreshAtk()
    {
        if (!PririTo.UnityUtils.NotNull(currentTarget))
        {
            return;
        }

        float dis = (currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position)).magnitude;
        Vector3 direction = (currentTarget.GetLocalPos() - GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position)).normalized;
        if (dis <= atkRange)
        {
            transform.up = direction;
            Attack();
        }
        else
        {
            // Out of range, the helper faces its flight direction again.
            transform.up = defaultDestination;
        }
    }

    void Attack()
    {
        // attackCD of 0.05 limits RetinueShoot to 20 calls per second.
        if (PririTo.UnityUtils.NotNull(currentTarget) && TimeScaleStatic.inst.GetGameTime() - lastShootTime >= attackCD)
        {
            lastShootTime = TimeScaleStatic.inst.GetGameTime();

            mainWeapon.RetinueShoot(transform.up);
        }

        // The wave timer is only checked while a target is in range, since Attack only runs then.
        // The first reference point is the time set in Init.
        if (TimeScaleStatic.inst.GetGameTime() - startTime > duration / 3f)
        {
            startTime = TimeScaleStatic.inst.GetGameTime();
            ShootLightWave();
        }
    }

    public void Explode()
    {
        // The explosion is parented to the helper's parent, so it outlives the helper's
        // destruction. ChestExplodeCom gets the helper's attack and a 3 s duration.
        explodeGo = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
        explodeGo.transform.SetParent(transform.parent);
        explodeGo.transform.localScale = Vector3.one;
        explodeGo.transform.localPosition = transform.localPosition;
        Mgr.audioMgr.PlayChestExplode();

        ChestExplodeCom chestExplode = explodeGo.AddComponent<ChestExplodeCom>();
        chestExplode.atk = atk;
        chestExplode.duration = 3f;
    }

    void OnDestroy()
    {
        // Walks backward so removing entries does not shift the ones still to visit. Each bullet
        // is returned to RetinueBulletFactory first.
        for (int i = retinueBulletList.Count - 1; i >= 0; i--)
        {
            RetinueBulletFactory.UnSpawn(retinueBulletList[i].transform);
            retinueBulletList.Remove(retinueBulletList[i]);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // finish is never reset, so later collisions are ignored and finishAhead fires at most
        // once.
        if (finish)
        {
            return;
        }

        IHitable enemyHitable = collision.GetComponent<IHitable>();
        if (enemyHitable != null)
        {
            // Any collider carrying an IHitable counts, so the third such contact ends the flight.
            crashNum++;
            if (crashNum >= CAN_CRASH_NUM)
            {
                finish = true;
                if (finishAhead != null)
                {
                    finishAhead();
                }
            }
        }
    }
}
