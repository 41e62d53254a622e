/*
 * Standalone hittable ball whose colour, hp and death callback are set through Init. Each hit
 * lowers hp, cut to a third when damage reduction is on, updates the text and raises OnBossBeHit.
 * At zero hp the ball hides itself and calls the callback. Touching a plane hits that plane.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StopBallCom : MonoBehaviour, IHitable
{
    private eColor color;
    private bool isDead;
    private CircleCollider2D circleCollider;
    public float hp;
    private float maxHp;
    public Text hpTxt;
    public bool invincible;
    public bool damReduction;//减伤
    private Action<StopBallCom> onDeadCb;

    private EnemyEffectCom eftCom;

    private void Awake()
    {
        circleCollider = GetComponent<CircleCollider2D>();
        hpTxt = GetComponentInChildren<Text>();
        eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
    }

    /// <summary>
    /// Call before use: this sets both hp and maxHp and clears the dead flag, so it also revives a
    /// dead ball.
    /// </summary>
    public void Init(float h, eColor c, Action<StopBallCom> deadCb)
    {
        hp = h;
        maxHp = h;
        onDeadCb = deadCb;
        color = c;
        isDead = false;
    }

    public bool CanHit()
    {
        // Callers use this to skip the ball; BeHit itself checks only isDead.
        return !invincible && !isDead;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }


    public void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        Mgr.audioMgr.PlayEnemyBeHit();
        float curAtk = atk;
        if (damReduction)
        {
            // Example: an attack of 9 becomes 3, while an attack of 2 becomes 0.67 and is raised
            // to the minimum of 1.
            curAtk = Mathf.Clamp(curAtk / 3f, 1, float.MaxValue);
        }
        if (!isDead)
        {
            PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
            hp = Mathf.Clamp(hp - curAtk, 0, float.MaxValue);
            hpTxt.text = hp.ToString("0");
            // Raised on every hit while the ball is alive, carrying the hit position.
            EvtDispatcher.Trigger(Events.OnBossBeHit, this, pos);
            // The clamp above makes exactly 0 reachable. Example: hp 5 hit for 7 becomes 0.
            if (hp == 0)
            {
                isDead = true;
                // The ball is hidden before the callback runs, so the callback sees it already
                // inactive.
                gameObject.SetActive(false);
                if (onDeadCb != null)
                {
                    onDeadCb(this);
                }
            }
        }
    }

    protected void PlayBeHitEffect(eHitComType comFrom,Vector3 pos,Transform t)
    {
        if(eftCom!=null && comFrom == eHitComType.Bullet)
        {
            eftCom.PlayBeHitEffect(pos, t, GetColor());
        }
    }

    public float GetRadius()
    {
        return circleCollider.radius;
    }

    public Vector3 GetLocalPos()
    {
        return GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position);
    }

    public Vector3 GetWorldPos()
    {
        return transform.position;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public eColor GetColor()
    {
        return color;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    private void OnDestroy()
    {

    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public void EnemyReturnDirection()
    {
      
    }

    public long GetMaxHp()
    {
        // Convert.ToInt64 rounds to the nearest even value. Example: 12.5 gives 12 and 13.5 gives
        // 14.
        return Convert.ToInt64(maxHp);
    }
}
