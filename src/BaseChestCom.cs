/*
 * Moves a pickup chest on the game clock and hands its effect to the touching plane. Each frame
 * the chest moves toward destination. After four game seconds its child images start a looping
 * fade, and after eight seconds it destroys itself. When a PlaneCom enters its trigger, it applies
 * the subclass effect, destroys itself and plays the chest sound. If showSkillUI is set, it then
 * receives the subclass type string and skillDuration. Start calls PlayAppearEffect, Disappear
 * calls PlayDisappearEffect, and subclasses change behaviour through the four protected virtuals.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseChestCom : MonoBehaviour
{
    public Vector3 destination;
    private float speed = 100;
    private float existDuration = 8;
    private float existNotificationDuration = 4;
    private float startTime;
    protected float skillDuration;
    public bool beDestroyed;
    public Action<string, float> showSkillUI;

    private bool notificated;

    public void Start()
    {
        this.PlayAppearEffect();
        this.startTime = TimeScaleStatic.inst.GetGameTime();
    }

    public void Disappear()
    {
        this.PlayDisappearEffect();
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void Notificate()
    {
        Image[] images = this.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            // Fades each image toward white at alpha 0.2 over 0.7 seconds; a loop count of -1 with
            // Yoyo makes the fade run back and forth until the object is destroyed.
            Tweener tw = DOTweenModuleUI.DOColor(images[i], new Color(1, 1, 1, 0.2f), 0.7f);
            tw.SetLoops(-1, LoopType.Yoyo);
        }
    }


    void Update()
    {
        // Movement stops once the chest is within 10 units of destination, so it settles near the
        // point instead of stepping around it.
        if (Vector3.Distance(this.transform.localPosition, destination) >= 10)
        {
            Vector3 dir = (destination - this.transform.localPosition).normalized;
            // Uses the game-time delta, so the chest covers 100 units per game second and slows or
            // pauses with the game clock.
            this.transform.localPosition += dir * TimeScaleStatic.inst.GetGameTimeDeltaTime() * speed;
        }

        // The notificated flag makes the fade start once; without it, a new looping tween would be
        // added to every image each frame after the four seconds.
        if(!notificated && TimeScaleStatic.inst.GetGameTime() - startTime > this.existNotificationDuration)
        {
            notificated = true;
            this.Notificate();
        }

        if (TimeScaleStatic.inst.GetGameTime() - startTime > this.existDuration)
        {
            this.Disappear();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlaneCom>() != null)
        {
            // The effect runs before Disappear, and Unity destroys the object only at the end of
            // the frame, so the sound and skill UI lines below still run.
            this.OnTriggerItemEffect(collision.GetComponent<PlaneCom>());
            this.Disappear();
            Mgr.audioMgr.PlayChest();
            if (this.showSkillUI != null)
            {
                // skillDuration is read after the effect, so a subclass that sets it during the
                // effect, as the explode chest does, reports that value.
                this.showSkillUI(this.GetChestType(), this.skillDuration);
            }
        }
    }

    protected virtual string GetChestType()
    {
        return string.Empty;
    }

    protected virtual void OnTriggerItemEffect(PlaneCom plane)
    {
        EvtDispatcher.Trigger(Events.OnGetChest, this, plane);
    }

    protected virtual void PlayDisappearEffect()
    {
        this.beDestroyed = true;
    }

    protected virtual void PlayAppearEffect()
    {
        this.beDestroyed = false;
    }
}
