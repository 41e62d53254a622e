/*
 * Makes the plane's current skin blink by looping its alpha to 0.5 and back while the buff runs,
 * then restores white at the end. Update restarts the blink on whatever skin GetCurrentSkin
 * returns, whenever the plane's color differs from the one recorded at the last start. With fade
 * off, the buff applies no visual change.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InvincibleBuff : BaseBuff
{
    PlaneCom plane;

    Image skin;

    Tweener tween;

    eColor startColor;

    bool showFade = true;

    /// <summary>
    /// fade false gives invincibility without the blinking fade.
    /// </summary>
    public InvincibleBuff(PlaneCom p, float sec, bool fade = true)
    {
        plane = p;
        this.duration = sec;
        showFade = fade;
    }
    public override void Start()
    {
        AddBuffEff();
    }
    private void AddBuffEff()
    {
        if (showFade)
        {
            StartColor();

        }
    }

    public override void Update()
    {
        // Checking showFade keeps this from acting when no tween was ever started.
        if (plane.GetColor() != startColor && showFade)
        {
            ResetColor();
            StartColor();
        }
    }

    private void StartColor()
    {
        Transform currentSkin = plane.GetCurrentSkin();
        skin = currentSkin.GetComponent<Image>();
        // SetLoops(-1, Yoyo) repeats forever, fading to 0.5 alpha over 0.5 s and back, so the
        // tween must be killed explicitly.
        tween = skin.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        startColor = plane.GetColor();
    }

    private void ResetColor()
    {
        if (showFade)
        {
            tween.Kill();
        }
        // White resets the alpha to 1 as well as the tint.
        skin.color = Color.white;
    }

    public override void End()
    {
        if (showFade)
        {
            tween.Kill();
            skin.color = Color.white;
        }
        base.End();
    }
}
