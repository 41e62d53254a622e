/*
 * Small behaviour objects that drive an EnemyCom. EnemyAI provides empty Start and Update hooks
 * plus ChasePlane, which aims the body at a random object tagged Plane. The normal, elite and
 * small enemy AIs chase on Start; the two boss AIs fly to (0,300,0) and begin their wave attack on
 * arrival.
 */
using DG.Tweening;
using System;
using UnityEngine;
public class Boss1AI : EnemyAI
{
    protected Boss1Com boss;
    public Boss1AI(Boss1Com b) : base(b)
    {
        boss = b;
    }
    public override void Start()
    {
        boss.FlyAndRotTo(new Vector3(0,300,0),OnArrivePos);
    }
    void OnArrivePos()
    {
        boss.WaveAndAttack();
    }

    public override void Update()
    {
        
    }
}

public class Boss2AI : EnemyAI
{
    protected Boss2Com boss;

    public Boss2AI(Boss2Com b) : base(b)
    {
        boss = b;
    }

    public override void Start()
    {
        boss.FlyTo(new Vector3(0, 300, 0), OnArrivePos);
    }
    void OnArrivePos()
    {
        boss.WaveAndAttack();
    }


    public override void Update()
    {

    }
}
public class EliteEnemyAI : EnemyAI
{
    public EliteEnemyAI(EliteEnemyCom e) : base(e)
    {

    }
    public override void Start()
    {
        base.Start();

        ChasePlane();
    }
}

public class EnemyAI
{

    protected EnemyCom body;

    public EnemyAI(EnemyCom e)
    {
        body = e;
    }

    public virtual void Start()
    {

    }
    public virtual void Update()
    {

    }
    public void ChasePlane()
    {
        // This scans the scene on each call; the subclasses here call it once, from Start.
        GameObject[] planes = GameObject.FindGameObjectsWithTag("Plane");

        if (planes.Length > 0)
        {
            // The int overload of Random.Range excludes the max, so the index stays within 0 to
            // Length-1.
            Transform plane = planes[UnityEngine.Random.Range(0, planes.Length)].transform;

            body.FlyToDir(plane);
        }
        else
        {
            // With no plane present, FlyToDir receives null.
            body.FlyToDir(null);
        }
    }
}
public class NormalEnemyAI : EnemyAI
{
    public NormalEnemyAI(NormalEnemyCom e) : base(e)
    {

    }
    public override void Start()
    {
        base.Start();
        ChasePlane();
    }
}

public class SmallEnemyAI : EnemyAI
{

    public SmallEnemyAI(EnemyCom e) : base(e)
    {

    }

    public override void Start()
    {
        base.Start();
        ChasePlane();
    }
}
