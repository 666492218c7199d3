/*
 * Builds the running road from prefab pieces, one group of everyGroupNum pieces per
 * GenerateGroupPath call. Each piece is placed where the previous one's base child sits, so the
 * pieces chain end to end. Every everyThemeGroupNum groups the road switches to the next pair of
 * materials and puts one cloud mask at the join. Each piece gets a RoadItem carrying its group,
 * position, random tool combination, random tool and a road type based on group count. Other
 * scripts call the removal and hiding methods, which work through roadList in placement order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the road one group at a time: one at start, one a second later, then one each time
/// the player reaches a new group's signs. Every placed piece is kept in roadList so the oldest
/// pieces can be removed first.
/// </summary>
public class GeneratePath : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the Instance getter logs an error and returns null until then.
    /// </summary>
    private static GeneratePath instance = null;

    public static GeneratePath Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            Debug.LogError("instance null");
            return null;
        }
    }

    // 平路的数量
    private int flatRoad_1_length;
    // 障碍物的数量
    private int obstacle_length;
    // 平路(水泥  草地  砖块  沙子    已有预制)
    public List<GameObject> flatRoad_1 = new List<GameObject>();
    //工具(风门   岩浆   门   平台  路障)
    public List<GameObject> obstacle_list = new List<GameObject>();

    //工具组合
    public List<GameObject> toolCombineList = new List<GameObject>();
    //路列表(路：传送门(5)  工具(3))
    List<RoadItem> roadList = new List<RoadItem>();

    //当跑每一组，让其有一个机会随机生成传送门，红心就关闭，当有一次生成时，每组有一定概率生成传送门，然后在变为false
    bool isCanGenePortalDoor = false;



    //路块
    public List<Material> roadMatList = new List<Material>();

    //每个主题路块数据处理
    private int currentThemeIndex = 0;
    /// <summary>
    /// Null until the first theme change, which is why GenerateFlatRoad only assigns materials once
    /// currentThemeIndex is at least 1.
    /// </summary>
    Material currentMat1;
    Material currentMat2;
    bool isNeedAddMask = false;
    public GameObject cloundMask;
    public Material cloundMaskMat;
    public Color[] cloundMaskColor;

    //累积组的数量
    private int currentAllGroupIndex = 0;
    //生成道路总父节点
    public Transform pathManagerAllTrans;

    //每个主题生成组的数量
    public int everyThemeGroupNum = 15;

    //每组的路块的数量
    public int everyGroupNum = 20;
    //大门的间隔
    public int everyGroupNum_GeneDoor = 5;

    //新版道具出现的组数
    public int toolStage_1 = 15;

    //关卡2
    public int toolStage_2 = 5;
    //关卡3
    public int toolStage_3 = 20;

    //关卡4
    public int toolStage_4 = 25;
    //当前生成的位置节点
    public Transform currentPosBaseTrans;

    // 工具间隔个数
    public int toolSpaceNum = 2;
    // 当前已经生成的工具个数
    int currentToolSpaceNum = 0;
    //工具概率
    public int toolProbability = 50;

    /// <summary>
    /// Counts every call to CertainToolCombineIndex, which happens once per placed piece, not once
    /// per group.
    /// </summary>
    int allAloneGroupNum = 0;

    /// <summary>
    /// When true, CertainTool's 5% slot for obstacle_list[0] yields no tool instead.
    /// </summary>
    bool isArriveMaxHeart = false;

    public GameObject effect_crash_prefab;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
    }

    private void Init()
    {
        currentAllGroupIndex = 0;
        flatRoad_1_length = flatRoad_1.Count;
        obstacle_length = obstacle_list.Count;


        InitGenerateRoad();
    }

    #region 生成当前路段的所有组
    /// <summary>
    /// Places the first group immediately and the second one second later through the coroutine.
    /// </summary>
    public void InitGenerateRoad()
    {
        GenerateGroupPath();
        StartCoroutine(WaitGeneratePath());
    }
    public void GenerateGroupPath()
    {
        // Incremented first, so the first group is number 1 in every later calculation.
        currentAllGroupIndex++;
        isCanGenePortalDoor = true;
        GenerateAGroupDangBan(everyGroupNum);
        GenerateBg.Instance.GenerateBgTex(currentAllGroupIndex);
    }
    #endregion

    #region 生成每一组的当板
    private void GenerateAGroupDangBan(int num)
    {
        // Theme index is group / everyThemeGroupNum; with 15, groups 1–14 stay on 0 and group 30
        // gives 2, which uses materials 2 and 3. Each theme is applied once, and only themes 1–5
        // exist, so roadMatList needs ten entries.
        int index = currentAllGroupIndex / everyThemeGroupNum;
        if (index > currentThemeIndex && index < 6)
        {
            currentMat1 = roadMatList[(index - 1) * 2];
            currentMat2 = roadMatList[(index - 1) * 2 + 1];
            currentThemeIndex = index;
            if (currentThemeIndex == 2)
            {
            }
            else if (currentThemeIndex == 4)
            {
            }
            // The mask is placed by the next SetCloneObjProperty call, at the join before the new
            // theme's first piece.
            isNeedAddMask = true;
        }

        for (int i = 0; i < num; i++)
        {
            GenerateFlatRoad(i);
        }
    }
    /// <summary>
    /// 生成平路
    /// </summary>
    void GenerateFlatRoad(int numIndex)
    {
        GameObject itemGo = null;
        // The integer Range excludes the upper bound, so any flat piece can be picked.
        int index = GetRandomIntValue(0, flatRoad_1_length);
        itemGo = flatRoad_1[index];
        GameObject instanceObj = Instantiate(itemGo);

        if (currentThemeIndex >= 1)
        {
            // The last flat prefab takes the same two materials in reversed slot order.
            if (index == flatRoad_1_length - 1)
            {
                instanceObj.GetComponent<MeshRenderer>().materials = new Material[] { currentMat2, currentMat1 };
            } else
            {
                instanceObj.GetComponent<MeshRenderer>().materials = new Material[] { currentMat1, currentMat2 };
            }
            
        }

        SetCloneObjProperty(instanceObj, numIndex, everyGroupNum);
    }
    /// <summary>
    /// 设置当板
    /// </summary>
    /// <param name="obj"></param>
    void SetCloneObjProperty(GameObject obj, int numIndex, int currentGroupRoadNum)
    {
        Transform objT = obj.transform;
        objT.parent = pathManagerAllTrans;
        objT.localRotation = Quaternion.identity;
        objT.localScale = Vector3.one;
        // The new piece is placed at the current base point, and then the base point moves to this
        // piece's own base child so the next piece attaches to its end.
        objT.position = currentPosBaseTrans.position;
        if (isNeedAddMask)
        {
            // Runs before currentPosBaseTrans advances, so the mask is parented to the previous
            // piece's base point.
            AddMaskAmongTwoBuilding();
            isNeedAddMask = false;
        }
        currentPosBaseTrans = StringManager.FindChildByName(objT, StringManager.Tag_BaseTransName);
        RoadItem item = obj.AddComponent<RoadItem>();
        if (item != null)
        {
            // E.g. with defaults, group 22 is above toolStage_3 (20) and gets type 2, and group 26
            // is above toolStage_4 (25) and gets type 3.
            int roadType = 1;
            if (currentAllGroupIndex > toolStage_4)
            {
                roadType = 3;
            } else if(currentAllGroupIndex > toolStage_3)
            {
                roadType = 2;
            }
            item.Init(currentAllGroupIndex, numIndex, currentGroupRoadNum, CertainToolCombineIndex(), CertainTool(), roadType);
        }
        // Pieces are appended in placement order, so index 0 is always the oldest still present.
        roadList.Add(item);
    }

    void AddMaskAmongTwoBuilding()
    {
        GameObject maskObj = GameObject.Instantiate(cloundMask, currentPosBaseTrans);
        Transform maskTrans = null;
        if (maskObj != null)
        {
            maskTrans = maskObj.transform;
            maskTrans.localRotation = Quaternion.Euler(0, 180, 0);
            maskTrans.localScale = new Vector3(1.2f, 1, 1);
            maskTrans.localPosition = new Vector3(-3.5f, 4.5f, 5.8f);
            // Sets the color on the cloundMaskMat asset itself, not on the new object: theme 4
            // uses color 1, theme 5 color 2, and any other theme color 0.
            if (currentThemeIndex == 4)
            {
                cloundMaskMat.color = cloundMaskColor[1];
            }
            else if (currentThemeIndex == 5)
            {
                cloundMaskMat.color = cloundMaskColor[2];
            } else
            {
                cloundMaskMat.color = cloundMaskColor[0];
            }
        }
    }
    #endregion

    #region 生成与删除障碍物

    private GameObject CertainTool()
    {
        // toolProbability is a percentage; with 50, about half the pieces get a tool. The second
        // roll splits 0–4, 5–14, 15–24, 25–44, 45–69 and 70–99, which is 5, 10, 10, 20, 25 and 30
        // percent for entries 0 to 5.
        if (UnityEngine.Random.Range(0, 100) < toolProbability)
        {
            int randomValue = UnityEngine.Random.Range(0, 100);

            if (randomValue < 5)
            {
                if (isArriveMaxHeart)
                {
                    return null;
                }
                return obstacle_list[0];
            } else if (randomValue < 15)
            {
                return obstacle_list[1];
            }
            else if (randomValue < 25)
            {
                return obstacle_list[2];
            }
            else if (randomValue < 45)
            {
                return obstacle_list[3];
            } else if (randomValue < 70)
            {
                return obstacle_list[4];
            } else
{
                return obstacle_list[5];
            }
        }
        else
        {
            return null;
        }

        
    }

    private GameObject CertainToolCombineIndex()
    {
        allAloneGroupNum++;

        // With toolStage_2 = 5, pieces 5, 10, 15, … always get combination 7, which also counts
        // toward the spacing below.
        if (allAloneGroupNum % toolStage_2 == 0)
        {
            currentToolSpaceNum++;
            return toolCombineList[7];
        }

        // Once toolSpaceNum combinations have been placed in a row (combination 7 can push the count
        // past it), one piece is left without any, and then the count starts over.
        if (currentToolSpaceNum >= toolSpaceNum) {
            currentToolSpaceNum = 0;
            return null;
        }

        // Up to group toolStage_1 only combinations 0–4 are drawn; after it, 0–6.
        if (currentAllGroupIndex <= toolStage_1)
        {
            currentToolSpaceNum++;
            return toolCombineList[UnityEngine.Random.Range(0, 5)];
        } else
        {
            currentToolSpaceNum++;
            return toolCombineList[UnityEngine.Random.Range(0, 7)];
        }

    }

    /// <summary>
    /// 在一段路块里面生成多组障碍物
    /// </summary>
    /// <returns></returns>
    GameObject[] CertainPrefabArray(int groupIndex, int numIndex)
    {

        // Obstacle count grows with the group and is capped at 4: group 3 gives 1, group 7 gives
        // 2, and group 17 gives 4.
        int instanceNum = groupIndex / 5 + 1;

        if (instanceNum >= 4)
        {
            instanceNum = 4;
        }

        GameObject[] targetArray = new GameObject[instanceNum];

        for (int i = 0; i < targetArray.Length; i++)
        {
            if (groupIndex % 2 == 0 || groupIndex % 2 == 1)
            {
                if(isCanGenePortalDoor)
                {
                    // Draws from the last five entries of obstacle_list; every other slot draws
                    // from the entries before them.
                    targetArray[i] = obstacle_list[GetRandomIntValue(obstacle_length - 5, obstacle_length)];
                    isCanGenePortalDoor = false;
                    continue;
                }
            }
            targetArray[i] = obstacle_list[GetRandomIntValue(0, obstacle_length - 5)];
        }

        return targetArray;
    }
    #endregion

    #region 工具类

    /// <summary>
    /// The upper bound is exclusive for the int overload and inclusive for the float overload.
    /// </summary>
    public int GetRandomIntValue(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public float GetRandomFloatValue(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    #endregion

    public void SetHeartBoolValue(bool isCanGenerateHeart)
    {
        // Stored as isArriveMaxHeart, so true makes CertainTool skip obstacle_list[0].
        isArriveMaxHeart = isCanGenerateHeart;
    }

    #region 销毁指定数量的roadList的项（path  obs  tool）
    public void DestroySomeOfRoadList(int destroyNum)
    {
        // If more pieces are asked for than exist, nothing at all is removed.
        if (destroyNum > roadList.Count)
        {
            return;
        }
        for (int i = 0; i < destroyNum; i++)
        {
            // Always takes the front of the list, so the oldest pieces go first.
            RoadItem item = roadList[0];
            roadList.Remove(item);
            Destroy(item.gameObject);
        }
    }

    public void DestroySomeTools(Transform trans)
    {
        // The given transform must sit three levels below the object that carries the RoadItem.
        RoadItem item = trans.parent.parent.parent.GetComponent<RoadItem>();
        int index = roadList.IndexOf(item);
        // Covers the previous piece and this one, e.g. index 5 clears 4 and 5, and index 0 clears
        // only 0.
        for (int i = Mathf.Max(index - 1, 0); i < index + 1; i++)
        {
            roadList[i].DestroyObstacles(effect_crash_prefab);
        }
    }

    public void HideHeartTool(Transform trans)
    {
        RoadItem item = trans.parent.parent.parent.GetComponent<RoadItem>();
        int index = roadList.IndexOf(item);
        // Only pieces placed after this one have their heart hidden.
        for (int i = index + 1; i < roadList.Count; i++)
        {
            roadList[i].HideHeart();
        }
    }
    #endregion

    IEnumerator WaitGeneratePath()
    {
        yield return new WaitForSeconds(1);
        GenerateGroupPath();
    }
}
