/*
 * Builds move paths for reward balls on a grid derived from the screen size. SetBallMoveData is
 * the entry point: it stores the ball rect, rebuilds the 5x5 point grid, the four side groups of
 * start and end points and the inner 3x3 turning points, then fills one of two lists depending on
 * the group type. Each entry holds a point list plus one rotate speed per leg, which the ball
 * components walk through in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardBallCircleMoveData : RewardBallMoveData
{ 

}

public class RewardBallGooseMoveData : RewardBallMoveData
{ 

}

public class RewardBallMoveData
{ 
    //位置切换表
    public List<Vector3> position;
    //旋转速度表
    public List<float> rotateSpeed;
    //延迟时间
    public float delayTime = 0;
    //切换时间
    public float moveTime = 0;

    public void AddData(List<Vector3> position, List<float> rotateSpeed, float delayTime, float moveTime)
    {
        // Copies both lists, so callers can reuse and clear their own lists after the call.
        this.position = new List<Vector3>(position);
        this.rotateSpeed = new List<float>(rotateSpeed);
        this.delayTime = delayTime;
        this.moveTime = moveTime;
    }
}

//数据的管理，单例模式编写
public class RewardBallMoveDataManager
{
    public List<RewardBallCircleMoveData> rewardBallCircleMoveDataList;
    public List<RewardBallGooseMoveData> rewardBallGooseMoveDataList;

    Vector3 rect;
    //25个点用于组合 从左上角 - 右上角，左下角 - 右下角
    //从左到右，从上到下
    //Vector3(position width/2 = 540, position height / 2 = 960)
    Vector3[][] posArray;

    //起点和终结点数组
    Vector3[][] startEndArray;
    //Rote点数组
    Vector3[][] rotateArray;

    static RewardBallMoveDataManager rewardBallMoveDataManager;

    public static RewardBallMoveDataManager inst
    {
        // Creates the one shared instance on first use, with both data lists empty until
        // SetBallMoveData fills them.
        get
        {
            if(rewardBallMoveDataManager == null)
            {
                rewardBallMoveDataManager = new RewardBallMoveDataManager();
                rewardBallMoveDataManager.rewardBallCircleMoveDataList = new List<RewardBallCircleMoveData>();
                rewardBallMoveDataManager.rewardBallGooseMoveDataList = new List<RewardBallGooseMoveData>();
            }
            return rewardBallMoveDataManager;
        }
    }

    private void InitPos()
    {
        InitPosArray();
        InitStartEndArray();
        InitRotateArray();
    }

    private void InitPosArray()
    {
        //组合位置格式
        posArray = new Vector3[5][];

        for (int i = 0; i < posArray.Length; i++)
        {
            posArray[i] = new Vector3[5];
        }

        // The first index is the column and the second the row; the outer columns and rows sit
        // half a rect beyond the screen edge. For a 1080 x 1920 screen and a rect of (200, 200),
        // this point is (-640, 1060).
        posArray[0][0] = new Vector3(-Screen.width/2 - rect.x/2, Screen.height/2 + rect.y/2, 0);
        posArray[0][1] = new Vector3(-Screen.width / 2 - rect.x / 2, Screen.height / 4, 0);
        posArray[0][2] = new Vector3(-Screen.width / 2 - rect.x / 2, 0, 0);
        posArray[0][3] = new Vector3(-Screen.width / 2 - rect.x / 2, -Screen.height / 4, 0);
        posArray[0][4] = new Vector3(-Screen.width / 2 - rect.x / 2, -Screen.height / 2 - rect.y / 2, 0);

        // The middle columns are at plus and minus width/6, for example -180 on a 1080-wide
        // screen; Screen values are integers, so these divisions round toward zero.
        posArray[1][0] = new Vector3(-Screen.width / 6, Screen.height / 2 + rect.y / 2, 0);
        posArray[1][1] = new Vector3(-Screen.width / 6, Screen.height / 4, 0);
        posArray[1][2] = new Vector3(-Screen.width / 6, 0, 0);
        posArray[1][3] = new Vector3(-Screen.width / 6, -Screen.height / 4, 0);
        posArray[1][4] = new Vector3(-Screen.width / 6, -Screen.height / 2 - rect.y / 2, 0);

        posArray[2][0] = new Vector3(0, Screen.height / 2 + rect.y / 2, 0);
        posArray[2][1] = new Vector3(0, Screen.height / 4, 0);
        posArray[2][2] = new Vector3(0, 0, 0);
        posArray[2][3] = new Vector3(0, -Screen.height / 4, 0);
        posArray[2][4] = new Vector3(0, -Screen.height / 2 - rect.y / 2, 0);

        posArray[3][0] = new Vector3(Screen.width / 6, Screen.height / 2 + rect.y / 2, 0);
        posArray[3][1] = new Vector3(Screen.width / 6, Screen.height / 4, 0);
        posArray[3][2] = new Vector3(Screen.width / 6, 0, 0);
        posArray[3][3] = new Vector3(Screen.width / 6, -Screen.height / 4, 0);
        posArray[3][4] = new Vector3(Screen.width / 6, -Screen.height / 2 - rect.y / 2, 0);

        posArray[4][0] = new Vector3(Screen.width / 2 + rect.x / 2, Screen.height / 2 + rect.y / 2, 0);
        posArray[4][1] = new Vector3(Screen.width / 2 + rect.x / 2, Screen.height / 4, 0);
        posArray[4][2] = new Vector3(Screen.width / 2 + rect.x / 2, 0, 0);
        posArray[4][3] = new Vector3(Screen.width / 2 + rect.x / 2, -Screen.height / 4, 0);
        posArray[4][4] = new Vector3(Screen.width / 2 + rect.x / 2, -Screen.height / 2 - rect.y / 2, 0);

    }

    private void InitStartEndArray()
    {
        startEndArray = new Vector3[4][];
        for (int i = 0; i < startEndArray.Length; i++)
        {
            startEndArray[i] = new Vector3[3];
        }

        // The four groups are the sides: 0 left, 1 top, 2 right, 3 bottom. Each side holds its
        // three points not in a corner, so adding 2 modulo 4 always gives the opposite side.
        startEndArray[0][0] = posArray[0][1];
        startEndArray[0][1] = posArray[0][2];
        startEndArray[0][2] = posArray[0][3];

        startEndArray[1][0] = posArray[1][0];
        startEndArray[1][1] = posArray[2][0];
        startEndArray[1][2] = posArray[3][0];

        startEndArray[2][0] = posArray[4][1];
        startEndArray[2][1] = posArray[4][2];
        startEndArray[2][2] = posArray[4][3];

        startEndArray[3][0] = posArray[1][4];
        startEndArray[3][1] = posArray[2][4];
        startEndArray[3][2] = posArray[3][4];
    }

    private void InitRotateArray()
    {
        rotateArray = new Vector3[3][];
        for (int i = 0; i < rotateArray.Length; i++)
        {
            rotateArray[i] = new Vector3[3];
        }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // The inner 3x3 block of the grid, which is on screen, serves as the turning
                // points.
                rotateArray[i][j] = posArray[i + 1][j + 1];
            }
        }
    }

    //下面方法是生成大波数据的
    private void SetBallCircleData(int length)
    {
        //初始化进来清空表
        rewardBallCircleMoveDataList = new List<RewardBallCircleMoveData>();
        RewardBallCircleMoveData rewardBallCircleMoveData = new RewardBallCircleMoveData();
        //设计表内容(思路上是随机跳位置)
        List<Vector3> position = new List<Vector3>();
        List<float> rotateSpeed = new List<float>();

        float delayTime = 0.0f;
        //可调
        float moveTime = 10.0f;
        // Each ball gets three points: a side point, an inner turning point, and a point on a
        // different side; the do-while needs more than one side group in order to end.
        for (int i = 0; i < length; i++)
        {
            rewardBallCircleMoveData = new RewardBallCircleMoveData();
            //模式一
            int startGroup = Random.Range(0, startEndArray.Length);
            position.Add(startEndArray[startGroup][Random.Range(0, startEndArray[startGroup].Length)]);
            int rotateGroup = Random.Range(0, rotateArray.Length);
            position.Add(rotateArray[rotateGroup][Random.Range(0, rotateArray[rotateGroup].Length)]);
            int endGroup;
            do
            {
                endGroup = Random.Range(0, startEndArray.Length);
            }
            while (endGroup == startGroup);
            position.Add(startEndArray[endGroup][Random.Range(0, startEndArray[endGroup].Length)]);
            //撞墙回弹旋转
            rotateSpeed.Add(0);
            rotateSpeed.Add(120);

            rewardBallCircleMoveData.AddData(position, rotateSpeed, delayTime, moveTime);
            rewardBallCircleMoveDataList.Add(rewardBallCircleMoveData);

            position.Clear();
            rotateSpeed.Clear();
        }
    }
    //下面方法是生成小波数据的
    private void SetBallGooseData(int length)
    {
        //初始化进来清空表
        rewardBallGooseMoveDataList = new List<RewardBallGooseMoveData>();
        RewardBallGooseMoveData rewardBallGooseMoveData = new RewardBallGooseMoveData();
        //设计表内容(思路上是随机跳位置)
        List<Vector3> position = new List<Vector3>();
        List<float> rotateSpeed = new List<float>();

        float delayTime = 1.0f;
        float moveTime = 10.0f;
        for (int i = 0; i < length; i++)
        {
            position.Clear();
            rotateSpeed.Clear();
            rewardBallGooseMoveData = new RewardBallGooseMoveData();
            //模式一
            int startGroup = Random.Range(0, startEndArray.Length);
            int pointIndex = Random.Range(0, startEndArray[startGroup].Length);
            position.Add(startEndArray[startGroup][pointIndex]);
            // The end point is the same lane on the opposite side, so a ball starting at the top
            // of column 1 ends at the bottom of column 1.
            position.Add(startEndArray[(startGroup + 2) % 4][pointIndex]);
            rotateSpeed.Add(0);

            rewardBallGooseMoveData.AddData(position, rotateSpeed, delayTime, moveTime);
            rewardBallGooseMoveDataList.Add(rewardBallGooseMoveData);

            position.Clear();
            rotateSpeed.Clear();
        }
    }

    public void SetBallMoveData(Vector3 rect, int length, int type)
    {
        // The grid is rebuilt on every call, so it follows the current screen size and rect.
        this.rect = rect;
        InitPos();
        // Types other than Group1 and Group2 leave both lists as they were.
        switch (type)
        {
            case (int)eEnemyType.Group1:
                SetBallCircleData(length);
                break;
            case (int)eEnemyType.Group2:
                SetBallGooseData(length);
                break;
        }
    }
}
