/*
 * Holds the enemy bookkeeping lists for the endless mode and forwards EndGame to the endGame
 * callback when one is set. Awake replaces the three public lists with empty ones, so any values
 * assigned before Awake are discarded.
 */
using PririTo;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterControlCom : BaseFSMCom
{
    private Vector3 groupSize;
    public System.Action endGame;
    public List<int> endlessEnemyType;
    public List<Transform> currentEnemyList;
    public List<Transform> destroyedEnemy;
    public int destroyedEnemyCount;
    private float lastCreateEnemyTime;
    private float createEnemyCD;
    private List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();

    protected override void Awake()
    {
        base.Awake();
        endlessEnemyType = new List<int>();
        currentEnemyList = new List<Transform>();
        destroyedEnemy = new List<Transform>();
    }

    public void EndGame()
    {
        if(endGame != null)
        {
            endGame();
        }
    }
}
