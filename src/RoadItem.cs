/*
 * Sets up one road segment: Init records the segment's group and position indices, resizes the box
 * collider on a tagged child, and, for groups above 1, spawns obstacles as children. Init spawns
 * one prefab scaled 1.4 times and hands it a tool object and animation type. Init_High instead
 * spawns several prefabs stacked downward at random backward offsets. Spawned obstacles go into a
 * list that MagnetTool, DestroyObstacles and HideHeart read, each forwarding only to the first
 * entry's ToolCombineItem, so those calls do nothing until an Init has spawned something.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadItem : MonoBehaviour 
{
    public int groupIndex;
    public int groupRoadNum;
    public int numIndex;
    private float up_down_range;
    /// <summary>
    /// These bounds go to the integer Random.Range, whose upper bound is exclusive, so the backward
    /// offset is 2 or 3 units.
    /// </summary>
    private int for_bac_min = 2;
    private int for_bac_max = 4;

    // 通道上的障碍
    List<GameObject> obstacle_lst = new List<GameObject>();

    void Awake ()
    {
        
    }

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
      
    }

    public void StopCroutine()
    {
        // Stops only coroutines started on this component, not any running on the spawned
        // obstacles.
        StopAllCoroutines();
    }

    public void Init(int group, int num, int currentGroupRoadNum, GameObject prefab, GameObject toolObj, int aniType)
    {
        groupIndex = group;
        numIndex = num;
        groupRoadNum = currentGroupRoadNum;

        // The collider is set up before the group check, so groups 0 and 1 still get it even
        // though they return without obstacles.
        AddSignJudgePathGenerateOrDestroy();

        if (group <= 1)
        {
            return;
        }

        GenerateObstacle(prefab, toolObj, aniType);
    }

    public void Init_High(int group, int num, int currentGroupRoadNum, params GameObject[] preArray)
    {
        groupIndex = group;
        numIndex = num;
        groupRoadNum = currentGroupRoadNum;

        AddSignJudgePathGenerateOrDestroy();

        if (group <= 1)
        {
            return;
        }

        GenerateObstacle_High(preArray);
    }

    /// <summary>
    /// 添加判断怪物路径生成或者销毁的碰撞体
    /// </summary>
    public void AddSignJudgePathGenerateOrDestroy()
    {
        // The child is found by the same name that is then written as its tag; if it is missing,
        // an error is logged and nothing is changed.
        Transform tempTransform = StringManager.FindChildByName(this.transform, StringManager.Tag_BaseTransName);
        if (tempTransform == null)
        {
            Debug.LogError("找不见");
            return;
        }

        GameObject tempDestroyObj = null;
        tempDestroyObj = tempTransform.gameObject;
        tempDestroyObj.tag = StringManager.Tag_BaseTransName;

        BoxCollider boxcollider = tempDestroyObj.GetComponent<BoxCollider>();

        if (boxcollider != null)
        {
            // Widens the collider to 80 by 80 across x and z, 2 high, shifted 8 units back along
            // local z.
            boxcollider.size = new Vector3(80, 2, 80);
            boxcollider.center = new Vector3(0, 0, -8);
        }
        else
        {
            Debug.LogError("collider null");
            return;
        }

    }

    /// <summary>
    /// 创建障碍
    /// </summary>
    void GenerateObstacle(GameObject obstacle, GameObject toolObj, int aniType)
    {
        if (obstacle != null)
        {

            GameObject obstacleObj = GameObject.Instantiate(obstacle);
            Transform obstacleTransform = null;
            if (obstacleObj != null)
            {

                obstacleTransform = obstacleObj.transform;
                // Parented at the segment's origin and enlarged 1.4 times on every axis.
                obstacleTransform.parent = this.transform;
                obstacleTransform.localPosition = Vector3.zero;
                obstacleTransform.localScale = Vector3.one * 1.4f;
            }

            obstacle_lst.Add(obstacleObj);

            // Only this single-prefab path passes the tool object and animation type on.
            ToolCombineItem toolComb = obstacleObj.GetComponent<ToolCombineItem>();

            if (toolComb != null)
            {
                toolComb.InitTool(toolObj, aniType);
            }
        }
    }

    /// <summary>
    /// 多个障碍
    /// </summary>
    void GenerateObstacle_High(params GameObject[] pre_prefab)
    {
        // The spacing is 60 percent of the first child's local y distance; y = -10 gives 6, and
        // with three prefabs each gap is 6 / 2 = 3, putting them 0, 3 and 6 units down. A lone
        // prefab takes the whole 6 as its gap but, being index 0, still sits at zero depth.
        float space = Mathf.Abs(transform.GetChild(0).localPosition.y) * 0.6f;

        int length = pre_prefab.Length;
        float BtwObstacleSpace = 0;
        if (length == 1)
        {
            BtwObstacleSpace = space;
        }
        else
        {
            BtwObstacleSpace = space / (length - 1);
        }

        for (int i = 0; i < length; i++)
        {
            GameObject obstacleObj = GameObject.Instantiate(pre_prefab[i]);
         
            obstacle_lst.Add(obstacleObj);
            Transform obstacleTransform = null;

            if (obstacleObj != null)
            {
                obstacleTransform = obstacleObj.transform;
            }

            obstacleTransform.parent = this.transform;
            // Each obstacle goes 2 or 3 units back, plus i gaps down, each gap lengthened by a
            // random amount up to up_down_range.
            obstacleTransform.localPosition = (Vector3.back) * (GetRandomIntValue(for_bac_min, for_bac_max)) + i * (Vector3.down) * (BtwObstacleSpace + GetRandomFloatValue(0, up_down_range));

            ObstacleAni OA = obstacleTransform.GetComponent<ObstacleAni>();
            if (OA != null)
            {
                // Random.Range(0, 2) yields 0 or 1, so about half the obstacles that have
                // ObstacleAni get MoveState 3.
                int sign = GetRandomIntValue(0, 2);
                if (sign == 1)
                {
                    OA.MoveState = 3;
                }
            }
        }
    }

    /// <summary>
    /// 带走吸铁石
    /// </summary>
    /// <param name="magnetCenterPoint"> 磁场中心点</param>
    public void MagnetTool(Transform magnetCenterPoint)
    {
        if (obstacle_lst.Count > 0)
        {
            // Only the first spawned obstacle is asked; after Init_High any others are ignored
            // here.
            ToolCombineItem toolComb = obstacle_lst[0].GetComponent<ToolCombineItem>();

            if (toolComb != null)
            {
                toolComb.RealizeMagnetTool(magnetCenterPoint);
            }
        }
    }

    /// <summary>
    /// 摧毁障碍
    /// </summary>
    public void DestroyObstacles(GameObject effectCrash)
    {
        if (obstacle_lst.Count > 0)
        {
            ToolCombineItem toolComb = obstacle_lst[0].GetComponent<ToolCombineItem>();

            if (toolComb != null)
            {
                toolComb.RealizeBombTool(effectCrash);
            }
        }
    }

    /// <summary>
    /// 隐藏掉生命组件
    /// </summary>
    public void HideHeart()
    {
        if (obstacle_lst.Count > 0)
        {
            ToolCombineItem toolComb = obstacle_lst[0].GetComponent<ToolCombineItem>();

            if (toolComb != null)
            {
                toolComb.HideHeartTool();
            }
        }
    }

    /// <summary>
    /// Integer overload with an exclusive max, so (2, 4) returns 2 or 3.
    /// </summary>
    public int GetRandomIntValue(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// Float overload, where both bounds can be returned.
    /// </summary>
    public float GetRandomFloatValue(float min, float max)
    {
        return Random.Range(min, max);
    }

}
