/*
 * A chest whose pickup only dispatches OnGetCoin with no arguments. It replaces the base effect,
 * so OnGetChest is not sent. It keeps the base empty chest type, and its skillDuration stays at
 * zero.
 */
using UnityEngine;


public class CoinChestCom : BaseChestCom
{
    private const string ENEMYBLAST_EFF_NAME = "chestExplode";
    public const float EXPLODE_RADIUS = 300;

    public CoinChestCom()
    {
    }


    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        this.GetCoin();
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

    private void GetCoin()
    {
        EvtDispatcher.Trigger(Events.OnGetCoin, System.Array.Empty<object>());
    }
}
