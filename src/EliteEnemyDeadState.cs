/*
 * When an elite enemy enters its dead state, it runs the normal enemy death handling and then
 * schedules one or two small enemies to appear near where it died.
 */
using UnityEngine;
using PririTo;

public class EliteEnemyDeadState : EnemyDeadState
{
    const float SMALL_ENEMY_BORN_RADIUS = 50f;

    public EliteEnemyDeadState(EliteEnemyCom e, bool isDeadBecausePlayer) : base(e, isDeadBecausePlayer)
    {

    }
    public override void Enter()
    {
        base.Enter();
        CreateRandomSmallEnemies();
    }

    void CreateRandomSmallEnemies()
    {
        var dic = DicStatic.GetEnemieyIds();
        var smallList = dic[eEnemyType.Small];
        int enemyId = smallList[UnityEngine.Random.Range(0, smallList.Count)];
        // The integer overload of Random.Range excludes its upper bound, so createNum is 1 or 2.
        // Every spawned enemy shares the one randomly chosen small id and the elite's color.
        int createNum = UnityEngine.Random.Range(1, 3);
        for (int i = 0; i < createNum; i++)
        {
            Vector2 offset = UnityEngine.Random.insideUnitCircle * SMALL_ENEMY_BORN_RADIUS;
            // The delays come out as 0.2 and 0.3. The spawn position is a Vector3 computed now, so
            // the elite moving or being removed later does not shift it.
            DelayCreateSmallEnemy(0.1f * (i + 2), enemyId, new Vector3(offset.x, offset.y, 0) + enemy.transform.localPosition, enemy.GetColor());
        }

    }

    void DelayCreateSmallEnemy(float delay, int id, Vector3 pos, eColor color)
    {
        SupportBehavior.inst.AddCbAfter(delay, () =>
        {
            EvtDispatcher.Trigger(Events.OnCreateEnemy, id, pos, color);
        });
    }

}
