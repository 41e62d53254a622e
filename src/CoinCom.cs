/*
 * A pooled coin pickup. ShowCoin launches it and schedules a fade at 5 seconds and a return to the
 * pool at 7 seconds. Touching a "Plane"-tagged trigger, or drifting past ±360 in local x, collects
 * it: reciveGoldCb receives the gold amount and the coin goes back to the pool. While it rests on
 * a surface, its horizontal speed is damped. UnSpawn resets the physics, animations and scheduled
 * callbacks so the coin can be reused.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinCom : MonoBehaviour
{
    public Vector3 velocity;
    public int gold;
    public Rigidbody2D rig;

    public Action<int> reciveGoldCb;

    private DOTweenAnimation[] tweens;
    private Image img;

    private bool startReduceSpeed;
    private bool startBlast = true;

    void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        tweens = transform.GetComponentsInChildren<DOTweenAnimation>();
        img = GetComponentInChildren<Image>();
    }

    void Start ()
    {
		
	}

    void OnEnable()
    {

    }

    public void ShowCoin()
    {
        // Without a Rigidbody2D the coin neither moves nor schedules its fade and despawn.
        if (rig != null)
        {
            rig.velocity = velocity;
            SupportBehavior.inst.AddCbAfter(5.0f, HideCoinAnim);
            SupportBehavior.inst.AddCbAfter(7.0f, UnSpawn);
        }
    }

    private void HideCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DOPlay();
        }
    }

    private void KillCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DOKill();
        }
    }

    private void ResetCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DOPause();
        }
        // Pausing the fade tweens leaves the image partly transparent, so alpha is forced back to
        // 1 for the next spawn.
        Color color = img.color;
        color.a = 1;
        img.color = color;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Plane"))
        {
            ReciveCoin();
        }
    }

    public void Update()
    {
        // A coin pushed sideways out of the ±360 local band is collected automatically instead of
        // being lost.
        if (transform.localPosition.x < -360 || transform.localPosition.x > 360)
        {
            ReciveCoin();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        startReduceSpeed = true;
        startBlast = false;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Each contact step moves horizontal speed 5% toward zero, so 10 becomes 9.5 and then
        // 9.025. Adjustment stops once the magnitude is below 0.01.
        Vector2 v = rig.velocity;
        if (Mathf.Abs(v.x) >= 0.01f)
        {
            v.x = Mathf.Lerp(v.x, 0, 0.05f);
            rig.velocity = v;
        }
    }

    public void ReciveCoin()
    {
        ShowRewardCoinEff();
        // The callback must fire before UnSpawn, which clears reciveGoldCb.
        if (reciveGoldCb != null)
        {
            reciveGoldCb(gold);
        }
        UnSpawn();
    }

    private void UnSpawn()
    {
        startReduceSpeed = false;
        startBlast = false;
        rig.velocity = Vector3.zero;
        reciveGoldCb = null;
        CoinFactory.UnSpawn(transform, false);
        ResetCoinAnim();

        // Removing both timers stops callbacks from an earlier spawn from fading or despawning
        // this coin after it is reused.
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(HideCoinAnim);
            SupportBehavior.inst.RemoveCb(UnSpawn);
        }
    }

    private void ShowRewardCoinEff()
    {
    }

    void OnDestroy()
    {
        rig = null;
        reciveGoldCb = null;
        // Kills the tweens and drops the pending timers so nothing acts on the destroyed object.
        KillCoinAnim();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(HideCoinAnim);
            SupportBehavior.inst.RemoveCb(UnSpawn);
        }
    }
}
