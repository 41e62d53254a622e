/*
 * Places up to three colored trigger zones. When an object tagged Plane enters one, the plane's
 * color and effect skin switch to that zone's color and the zone's DOTween animation restarts.
 * Init hides all three zone parents and chooses the three-, two- or one-slot position list by the
 * number of colors. It then shows each listed color's zone and moves it to its slot, in list
 * order. Reset hides the zones and fades the backgrounds to the All color.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ColorStationCom : MonoBehaviour
{
    public Collider2DTriggerCom red;
    public Collider2DTriggerCom yellow;
    public Collider2DTriggerCom blue;

    DOTweenAnimation redTween;
    DOTweenAnimation yellowTween;
    DOTweenAnimation blueTween;

    /// <summary>
    /// Physics layer that Init assigns to all three zones.
    /// </summary>
    const int GAME_LAYER = 9;

    /// <summary>
    /// In Init, entry i of the chosen list positions colors[i], so that list needs at least as many
    /// entries as there are colors. A count of 0 or more than 3 falls back to onePos.
    /// </summary>
    public List<Transform> threePos;
    public List<Transform> twoPos;
    public List<Transform> onePos;

    public Image[] backgrounds;

    private float scale;
    private bool canScale;

    /// <summary>
    /// The trigger callbacks and tween lookups are set once here, so each zone object must carry a
    /// DOTweenAnimation.
    /// </summary>
    private void Awake()
    {
        red.OnTriggerEnter = OnEnterRedZone;
        yellow.OnTriggerEnter = OnEnterYellowZone;
        blue.OnTriggerEnter = OnEnterBlueZone;
        redTween = red.GetComponent<DOTweenAnimation>();
        yellowTween = yellow.GetComponent<DOTweenAnimation>();
        blueTween = blue.GetComponent<DOTweenAnimation>();
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// The tagged collider must also carry PlaneCom, or the calls below throw
    /// NullReferenceException.
    /// </summary>
    public void OnEnterRedZone(Collider2D cld)
    {
        if (cld.CompareTag("Plane"))
        {
            var plane = cld.GetComponent<PlaneCom>();
            plane.SetColor(eColor.Red, true);
            plane.effCom.ChangeSkin(eColor.Red);
            redTween.DORestart();
        }
    }

    public void OnEnterYellowZone(Collider2D cld)
    {
        if (cld.CompareTag("Plane"))
        {
            var plane = cld.GetComponent<PlaneCom>();
            plane.SetColor(eColor.Yellow, true);
            plane.effCom.ChangeSkin(eColor.Yellow);
            yellowTween.DORestart();
        }
    }

    public void OnEnterBlueZone(Collider2D cld)
    {
        if (cld.CompareTag("Plane"))
        {
            var plane = cld.GetComponent<PlaneCom>();
            plane.SetColor(eColor.Blue, true);
            plane.effCom.ChangeSkin(eColor.Blue);
            blueTween.DORestart();
        }
    }

    public void Init(List<eColor> colors, Vector3 localPos)
    {
        red.gameObject.layer = GAME_LAYER;
        yellow.gameObject.layer = GAME_LAYER;
        blue.gameObject.layer = GAME_LAYER;

        // Hiding all three first keeps colors missing from the list invisible. A repeated color
        // moves the same zone twice, and its later slot wins.
        red.transform.parent.gameObject.SetActive(false);
        yellow.transform.parent.gameObject.SetActive(false);
        blue.transform.parent.gameObject.SetActive(false);

        var pos = colors.Count == 3 ? threePos : (colors.Count == 2 ? twoPos : onePos);

        for (int i = 0; i < colors.Count; i++)
        {
            Collider2DTriggerCom zone = null;
            switch (colors[i])
            {
                case eColor.Blue:
                    zone = blue;
                    break;
                case eColor.Red:
                    zone = red;
                    break;
                case eColor.Yellow:
                    zone = yellow;
                    break;
                // eColor.All leaves zone null, so the lines below throw a
                // NullReferenceException.
                case eColor.All:
                    break;
            }
            zone.transform.parent.position = pos[i].position;
            zone.transform.parent.gameObject.SetActive(true);
        }
        transform.localPosition = localPos;
    }


    public void Reset()
    {
        ChangeBackgroundColor(eColor.All);
        red.transform.parent.gameObject.SetActive(false);
        yellow.transform.parent.gameObject.SetActive(false);
        blue.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each background image fades to the mapped color over one second through DOTween.
    /// </summary>
    public void ChangeBackgroundColor(eColor c)
    {
        Color color = GameStatic.GetColor(c);
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].DOColor(color, 1);
        }
    }
}
