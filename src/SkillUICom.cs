/*
 * Drains a skill icon's fill from full to empty over duration seconds of unscaled time counted
 * from Start, then calls finishSkill once with itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUICom : MonoBehaviour
{
    [HideInInspector]
    public float duration;
    float startTime;

    public Image skillImg;

    public System.Action<SkillUICom> finishSkill;

    bool isFinished;

    void Start()
    {
        startTime = Time.unscaledTime;
    }

    void Update()
    {
        if (isFinished)
        {
            return;
        }

        float deltaTime = Time.unscaledTime - startTime;

        if (deltaTime < duration)
        {
            skillImg.fillAmount = 1 - deltaTime / duration;
        }
        else
        {
            // isFinished is only set when a callback exists. With none, the check repeats every
            // frame, and a callback assigned later still fires.
            if (finishSkill != null)
            {
                isFinished = true;
                finishSkill(this);
            }
        }
    }
}
