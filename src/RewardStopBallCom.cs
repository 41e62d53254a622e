/*
 * A single orb of a reward ball. It shows its hit points in a child Text, tints every child Image
 * to its colour, and hits any plane it touches. Hits lower hp, play a bullet effect, and start a
 * short pulse of the hp text that Update drives through HpState stages on game time. When hp falls
 * below 1, the orb marks itself dead and calls onDeadCb, which the parent uses to remove and
 * destroy it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardStopBallCom : StopBallBase
{
    private eColor color;
    private bool isDead;
    public float hp;
    public Text hpTxt;
    public Action<RewardStopBallCom> onDeadCb;
    /// <summary>
    /// Written by the parent ball's SetWeight.
    /// </summary>
    public int weight;

    private EnemyEffectCom eftCom;

    //动态效果
    private float hpChangeTime;//改变时间

    /// <summary>
    /// Current stage of the hp text pulse; Stop means no pulse is running.
    /// </summary>
    private HpState hpState = HpState.Stop;


    protected override void Awake()
    {
        base.Awake();
        hpTxt = GetComponentInChildren<Text>();
        eftCom = gameObject.GetMissingComponent<EnemyEffectCom>();
    }

    public override bool CanHit()
    {
        return !isDead;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Plane"))
        {
            // The plane's own BeHit decides whether invincibility absorbs the contact.
            collision.GetComponent<PlaneCom>().BeHit(this);
        }
    }


    public override void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        // The hit sound plays even when the orb is already dead.
        Mgr.audioMgr.PlayEnemyBeHit();
        if (!isDead)
        {
            PlayBeHitEffect(comFrom, pos, GamePanel.GetEffectLayerTransform());
            // Only a resting pulse restarts, so hits during a pulse don't reset its timing.
            if (hpState == HpState.Stop)
            {
                hpState = HpState.StartToChange;
            }
            hp = Mathf.Clamp(hp - atk, 0, float.MaxValue);
            hpTxt.text = hp.ToString("0");
            // The test is below 1 rather than at 0. Example: hp 0.4 displays as 0 with the format
            // "0" and counts as dead.
            if (hp < 1)
            {
                isDead = true;
                if (onDeadCb != null)
                {
                    onDeadCb(this);
                }
            }

        }
    }
    protected void PlayBeHitEffect(eHitComType comFrom, Vector3 pos, Transform t)
    {
        // Only bullet hits show the effect, tinted with the orb's colour.
        if (eftCom != null && comFrom == eHitComType.Bullet)
        {    
            eftCom.PlayBeHitEffect(pos, t, GetColor());
        } 
    }

    private void Update()
    {
        JumpHpNum();
    }
    /// <summary>
    /// Pulse: scale 1 at start, 1.5 after 0.1 s, 0.5 after a further 0.2 s, and back to 1 after
    /// another 0.1 s, about 0.4 s in all.
    /// </summary>
    private void JumpHpNum()
    {
        if (hpState == HpState.StartToChange)
        {
            hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            hpState = HpState.Change;
            hpTxt.transform.localScale = Vector3.one;
        }
        else if (hpState == HpState.Change)
        {
            if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.1f)
            {
                hpTxt.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                hpState = HpState.FinishChange;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }
        else if (hpState == HpState.FinishChange)
        {
            if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.2f)
            {
                hpTxt.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                hpState = HpState.WaitToStop;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }
        else if (hpState == HpState.WaitToStop)
        {
            if (TimeScaleStatic.inst.GetGameTime() - hpChangeTime > 0.1f)
            {
                hpTxt.transform.localScale = new Vector3(1, 1, 1f);
                hpState = HpState.Stop;
                hpChangeTime = TimeScaleStatic.inst.GetGameTime();
            }
        }

    }
    public override Vector3 GetLocalPos()
    {
        return GamePanel.GetObjectLayerTransform().InverseTransformPoint(transform.position);
    }


    public override eColor GetColor()
    {
        return color;
    }

    public override void SetColor(eColor eC)
    {
        color = eC;
        ChangeSkin();
    }
    public void ChangeSkin()
    {
        // Every Image under the orb takes the colour, not only the main skin.
        Image[] skinList=transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < skinList.Length; i++)
        {
            skinList[i].color = GameStatic.GetColor(color);
        }
    }

    public override void SetHp(float hp)
    {
        this.hp = hp;
        hpTxt.text = this.hp.ToString("0");
    }
    /// <summary>
    /// The object is deactivated at once because Unity's Destroy takes effect only after the
    /// current update.
    /// </summary>
    public void Destroy()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
