/*
 * A chest whose pickup spawns an explosion effect under the chest's parent at its position and
 * plays the explosion sound. It then attaches a ChestExplodeCom whose attack is max(chapter id /
 * 8, 1). skillDuration is copied from that component during the pickup, before the base handler
 * passes it to the skill UI.
 */
using UnityEngine;


public class ExplodeChestCom : BaseChestCom
{
    private const string ENEMYBLAST_EFF_NAME = "chestExplode";
    public const float EXPLODE_RADIUS = 300;

    public ExplodeChestCom()
    {
    }


    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        this.CreateExplode(EXPLODE_RADIUS);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

    protected override string GetChestType()
    {
        return "skillUIExplode";
    }

    private void CreateExplode(float radius)
    {
        GameObject explode =
            Object.Instantiate(
                Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME));
        // Parenting comes first and scale and position are set after, so the effect lands in the
        // chest's layer at the chest's local position.
        explode.transform.SetParent(this.transform.parent);
        explode.transform.localScale = Vector3.one;
        explode.transform.localPosition = this.transform.localPosition;
        Mgr.audioMgr.PlayChestExplode();
        ChestExplodeCom explodeCom = explode.AddComponent<ChestExplodeCom>();
        // Integer division: chapter 20 gives 2, and any chapter below 16 gives the floor of 1.
        explodeCom.atk = Mathf.Max(SaveStatic.GetCurrentChapterId() / 8, 1);
        this.skillDuration = explodeCom.duration;
    }
}
