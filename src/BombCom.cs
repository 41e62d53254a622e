/*
 * Moves a bomb toward its target and announces its arrival. StartMove stores the attack and target
 * and enables movement. Each Update eases the bomb 5% of the remaining distance, scaled by the
 * game time scale. Once it is within 10 units, the bomb deactivates itself and raises OnBombDead
 * with itself as the argument, which the bomb skills listen for.
 */
using UnityEngine;

public class BombCom : MonoBehaviour
{

    private float atk;

    private Vector3 arrivePos;

    private bool canMove;

    private float startTime;

    public const float EXPLODE_RADIUS = 50f;

    public void StartMove(float a, Vector3 pos)
    {
        atk = a;
        arrivePos = pos;
        canMove = true;
        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    private void Update()
    {
        if (!canMove)
        {
            return;
        }
        if (Vector3.Distance(arrivePos, base.transform.localPosition) > 10f)
        {
            float time = TimeScaleStatic.inst.GetGameTime() - startTime;
            Vector3 localPosition = Vector3.Lerp(base.transform.localPosition, arrivePos, 0.05f * TimeScaleStatic.inst.GetGameTimeScale());
            base.transform.localPosition = localPosition;
        }
        else
        {
            canMove = false;
            base.gameObject.SetActive(false);
            EvtDispatcher.Trigger(Events.OnBombDead, this);
        }
    }
}
