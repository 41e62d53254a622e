/*
 * Thunder chain skill. While active, a flash links the plane to every hittable enemy within
 * SKILL_RADIUS, and each flash is a FlashCom made by FlashFactory that carries the damage. Init
 * creates the factory and a hidden self effect under the plane; TriggerSkill starts the timer and
 * shows that effect. Update spins the effect to a random angle each frame. Every 0.2 s of game
 * time it rescans the scene, adding flashes for targets that came into range and removing those
 * that left. After SKILL_DURATION (3 s) StopSkill destroys all flashes, clears the map and hides
 * the effect.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 闪电在有限时间内 攻击范围内所有的敌人
/// </summary>
public class ThunderPlaneSkillCom : PlaneSkillCom
{
    private const float THUNDER_PLANE_SKILL_CD = 4f;
    private const float SKILL_DURATION = 3f;
    private const float SKILL_RADIUS = 300;
    private const int TARGET_ENEMY_NUM = 5;
    private FlashFactory flashFactory;
    float startTime;
    /// <summary>
    /// Maps each target in range to its flash, so a target has at most one flash at a time.
    /// </summary>
    private Dictionary<IHitable, FlashCom> targets = new Dictionary<IHitable, FlashCom>();
    float lastCheckEnemyTime;
    private bool stoped = true;
    private GameObject selfEff;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = THUNDER_PLANE_SKILL_CD;
        flashFactory = new FlashFactory();
        AddLocalEff();
    }

    /// <summary>
    /// 自己的闪电特效图
    /// </summary>
    private void AddLocalEff()
    {
        selfEff = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flashSelfEff"));
        selfEff.transform.SetParent(transform);
        selfEff.transform.localScale = Vector3.one;
        selfEff.transform.localPosition = Vector3.zero;
        // Moved to the first child slot under the plane, ahead of the plane's other children.
        selfEff.transform.SetAsFirstSibling();
        selfEff.SetActive(false);
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();

        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        selfEff.SetActive(true);
    }

    public override void StopSkill()
    {
        base.StopSkill();
        foreach (var item in targets)
        {
            if (item.Value != null && item.Value.gameObject != null)
            {
                UnityEngine.GameObject.Destroy(item.Value.gameObject);
            }
        }
        // Clearing the map after the flashes are destroyed lets the next trigger start with no
        // targets; stoped halts Update until then.
        stoped = true;
        targets.Clear();
        selfEff.SetActive(false);
    }

    void Update()
    {
        if (!stoped)
        {
            selfEff.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
            //每隔0.2秒检查一下场景中的敌人
            if (TimeScaleStatic.inst.GetGameTime() - lastCheckEnemyTime > 0.2f)
            {
                lastCheckEnemyTime = TimeScaleStatic.inst.GetGameTime();

                // FindObjectsOfType returns only active objects, and the scan walks every
                // MonoBehaviour in the scene, so its cost grows with the scene.
                List<MonoBehaviour> behaviours = new List<MonoBehaviour>(GameObject.FindObjectsOfType<MonoBehaviour>());
                for (int i = 0; i < behaviours.Count; i++)
                {
                    if (behaviours[i] is IHitable)
                    {
                        IHitable hitable = behaviours[i] as IHitable;
                        if (hitable.CanHit())
                        {
                            // Range compares the target's local position with the plane's local
                            // position.
                            if (Vector3.Distance(hitable.GetLocalPos(), transform.localPosition) < SKILL_RADIUS)
                            {
                                if (!targets.ContainsKey(hitable))
                                {
                                    // The value passed is skillAtk / 15: skillAtk 150 gives 10 per
                                    // flash.
                                    FlashCom flash = flashFactory.GetFlash(GamePanel.GetEffectLayerTransform(), transform, hitable, skillAtk / (SKILL_DURATION * 5));
                                    targets.Add(hitable, flash);
                                }
                            }
                            else
                            {
                                // A target that moved out of range loses its flash and can gain a
                                // new one if it returns.
                                if (targets.ContainsKey(hitable))
                                {
                                    Destroy(targets[hitable].gameObject);
                                    targets.Remove(hitable);
                                }
                            }
                        }
                    }
                }
            }
            // Checked on every active frame, apart from the 0.2 s scan.
            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                StopSkill();
            }
        }
    }
}
