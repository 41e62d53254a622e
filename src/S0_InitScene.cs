/*
 * On Awake, raises the target frame rate and starts manager initialization. Save-data setup and
 * the switch to scene 1 run only inside Mgr's completion callback, and the scene change is given
 * an empty callback.
 */
using DG.Tweening;
using UnityEngine;

public class S0_InitScene : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 1000;
        Mgr.inst.Init(() =>
        {
            InitSaveData();
            Debug.Log("Inited!");
            SceneStatic.ChangeScene1(()=>{ return; });
        });
    }

    private void InitSaveData()
    {
    }
}
