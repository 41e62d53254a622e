/*
 * Moves a colored bullet along its direction on each unpaused frame and shows the single skin
 * child that matches its color. On a trigger hit against an IHitable, it damages the target and
 * returns itself to BulletFactory when the color rule allows and the target can be hit; otherwise
 * it bounces away. hasAttacked limits a bullet to one hit until Reset is called on reuse.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;

public class BulletCom : MonoBehaviour
{
    public float speed;

    public Vector3 direction;
    Transform skinRed;
    Transform skinBlue;
    Transform skinYellow;
    Transform skinAll;

    public eColor color = eColor.All;
    public bool isOutOfScreen;
    public float bulletAtk;

    private bool hasAttacked = false;

    void Awake()
    {
        InitSkin();
    }
    public void SetColor(eColor c)
    {
        // Skins are looked up again, so SetColor does not depend on Awake having run; the lookup
        // also hides every skin.
        InitSkin();
        color = c;
        ChangeSkin();
    }
    void InitSkin()
    {
        skinRed = transform.Find("Skins/Red");
        skinBlue = transform.Find("Skins/Blue");
        skinYellow = transform.Find("Skins/Yellow");
        skinAll = transform.Find("Skins/All");

        ResetSkin();
    }

    public void ResetSkin()
    {
        skinRed.gameObject.SetActive(false);
        skinYellow.gameObject.SetActive(false);
        skinBlue.gameObject.SetActive(false);
        skinAll.gameObject.SetActive(false);
    }

    public void ChangeSkin()
    {

        ResetSkin();
        // A color with no case here leaves every skin hidden.
        switch (color)
        {
            case eColor.All:
                skinAll.gameObject.SetActive(true);
                break;
            case eColor.Blue:
                skinBlue.gameObject.SetActive(true);
                break;
            case eColor.Red:
                skinRed.gameObject.SetActive(true);
                break;
            case eColor.Yellow:
                skinYellow.gameObject.SetActive(true);
                break;
        }
    }


    void Start()
    {
        ChangeSkin();
    }
    void Update()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }
        // Position advances in local space by speed times game delta time, so game pause and time
        // scale also govern bullets; setting up turns the sprite along its travel.
        this.transform.localPosition += direction * speed * TimeScaleStatic.inst.GetGameTimeDeltaTime();
        this.transform.up = direction;
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hasAttacked)
        {
            IHitable target = collision.GetComponent<IHitable>();
      
            if (target != null)
            {
                if (GameStatic.IsColorCanShoot(color, target.GetColor()) && target.CanHit())
                {
                    // The hit position is converted from world space into effect-layer local space
                    // for the target.
                    target.BeHit(eHitComType.Bullet,bulletAtk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(transform.position));
                    hasAttacked = true;
                    Dispose();
                } else
                {
                    // The new direction points from the target to the bullet; for example, a
                    // bullet at (0,10) and a target at (0,0) give (0,1), straight away.
                    Reflect(target.GetLocalPos());
                }
            }
        }
    }

    /// <summary>
    /// A pooled bullet that is reused without this keeps hasAttacked true, and its trigger handler
    /// then neither hits nor reflects.
    /// </summary>
    public void Reset()
    {
        hasAttacked = false;
    }

    void Reflect(Vector3 pos)
    {
        direction = (transform.localPosition - pos).normalized;
    }
    public void Dispose()
    {
        BulletFactory.UnSpawn(this.transform);
    }

    /// <summary>
    /// Refreshes the skin each time the pooled object is re-enabled.
    /// </summary>
    void OnEnable()
    {
        ChangeSkin();
    }
}
