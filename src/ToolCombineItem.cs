/*
 * Sets up one course segment and carries out item effects on it. Child 0 holds a spawned item, and
 * child 1 is a template that group 7 copies into a column. InitTool places the item and starts the
 * animations on the listed hazards and coins. RealizeMagnetTool and RealizeBombTool search the
 * children, or the grandchildren for groups 7 and up, for tagged objects. RealizeMagnetTool turns
 * on a per-frame pull of the coins it found toward a target, and RealizeBombTool hides each thorn
 * it finds and spawns an effect at its place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 关卡样式组合物体
/// </summary>
public class ToolCombineItem : MonoBehaviour {

    [SerializeField]
    int groupIndex;//跟随跟随的脚本本身是有第几组

    [SerializeField]
    List<Transform> deathList = new List<Transform>();
    [SerializeField]
    List<Transform> gold1List = new List<Transform>();//能被磁铁的值影响到的所有金币
    float zOffset = 2;
    float moveTime = 1f;
    Transform magnet_target_point_trans;
    /// <summary>
    /// Set only by RealizeMagnetTool, after the target and coin list are stored, so Update never
    /// pulls toward an unset target.
    /// </summary>
    bool isCanPlayMagnetAni = false;//能磁铁工作，
    List<Transform> coin_magnet_trans_list = new List<Transform>();
    float moveSpeed = 15;

    private void Start()
    {
        InitObstacleOf7_8();
    }

    private void Update()
    {
        if (isCanPlayMagnetAni)
        {
            PlayMagnetAni();
        }
    }

    public void InitTool(GameObject tool,int aniType) {
        if (tool != null)
        {
            // The item copy is parented to child 0 and centred on it.
            GameObject one = GameObject.Instantiate(tool, this.transform.GetChild(0));
            if (one != null) {
                one.transform.localPosition = Vector3.zero;
            }
        }
        PlayAni(aniType);
    }

    void InitObstacleOf7_8()
    {
        GameObject temObj = this.transform.GetChild(1).gameObject;
        Vector3 tempos = temObj.transform.localPosition;
        int num = 0;
        int moveValue = 0;
        // Only group 7 gets copies; every other group keeps num at 0, so the loop does not run.
        if (groupIndex == 7)
        {
            num = 5;
            moveValue = 3;
        }
        for (int i = 1; i < num; i++)
        {
            GameObject one = Instantiate(temObj, this.transform);
            if (one != null)
            {
                Transform oneTrans = one.transform;
                // Copies i = 1 to 4 sit 3, 6, 9 and 12 units below the template, and each is added
                // as a new child of this object.
                oneTrans.localPosition = tempos + Vector3.down * i * moveValue;
            }
        }
    }

    void PlayAni(int aniType) {
        if (aniType == 2)
        {
            // Type 2 starts movement on the first hazard at once; type 3 starts every hazard 0.5 s
            // apart, at 0, 0.5 and 1.0 s.
            if (deathList.Count > 0)
            {
                StartCoroutine(WaitPlayAni(0, deathList[0]));
            }
            
        }
        else if(aniType == 3) {
            for (int i = 0; i < deathList.Count;i++) {
                StartCoroutine(WaitPlayAni(i*0.5f, deathList[i]));
            }
        }

        // Every listed hazard and coin gets a rotating ObstacleAni whatever the type, so a moving
        // hazard ends up with two ObstacleAni components.
        for (int i = 0; i < deathList.Count; i++) {
            PlayRotateAni(deathList[i]);
        }
        for (int i = 0; i < gold1List.Count; i++) {
            PlayRotateAni(gold1List[i]);
        }
    }

    public void RealizeMagnetTool(Transform magnetCenterPoint)
    {
        List<Transform> temTransList = new List<Transform>();
        // Below group 7 only direct children are checked; from group 7 on only grandchildren are,
        // one level down from each child.
        if (groupIndex < 7)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).tag == "Gold1")
                {
                    Transform one = this.transform.GetChild(i);
                    temTransList.Add(one);
                }
            }
        }
        else
        {
            for (int j = 0; j < this.transform.childCount; j++) {
                for (int i = 0; i < this.transform.GetChild(j).childCount; i++)
                {
                    if (this.transform.GetChild(j).GetChild(i).tag == "Gold1")
                    {
                        Transform one = this.transform.GetChild(j).GetChild(i);
                        temTransList.Add(one);
                    }
                }
            }
        }
        // Replaces any earlier list, so a second call pulls only the newly found coins.
        coin_magnet_trans_list = temTransList;
        magnet_target_point_trans = magnetCenterPoint;
        isCanPlayMagnetAni = true;
    }
    //列表中的炸弹爆炸
    public void RealizeBombTool(GameObject effectCrash) {
        if (groupIndex < 7)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).tag == "Thorn")
                {
                    Transform one = this.transform.GetChild(i);
                    one.gameObject.SetActive(false);
                    // The effect is parented to this segment but placed at the thorn's world
                    // position.
                    GameObject oneEffect = GameObject.Instantiate(effectCrash, this.transform);
                    if (oneEffect != null) {
                        oneEffect.transform.position = one.position;
                    }
                }
            }
        }
        else {
            for (int j = 0; j < this.transform.childCount; j++) {
                for (int i = 0; i < this.transform.GetChild(j).childCount; i++)
                {
                    if (this.transform.GetChild(j).GetChild(i).tag == "Thorn")
                    {
                        Transform one = this.transform.GetChild(j).GetChild(i);
                        one.gameObject.SetActive(false);
                        GameObject oneEffect = GameObject.Instantiate(effectCrash, this.transform);
                        if (oneEffect != null) {
                            oneEffect.transform.position = one.position;
                        }
                    }
                }
            }
        }
    }

    public void HideHeartTool() {

        Transform childTrans   =  this.transform.GetChild(0);
        // Hides the spawned item only if it is tagged Life; it is hidden, not destroyed.
        if (childTrans.childCount > 0 && childTrans.GetChild(0).tag == "Life")
        {
            childTrans.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fixed speed of 15 units per second toward the target. Coins destroyed after pickup turn into
    /// null and are skipped. The move is in world space, so the rotation from ObstacleAni does not
    /// bend the path.
    /// </summary>
    void PlayMagnetAni() {
        for (int i = 0; i < coin_magnet_trans_list.Count; i++) {
            if (coin_magnet_trans_list[i] != null) {
                // The direction is recomputed every frame, so the coins follow a moving target; at
                // 60 fps each step is 0.25 units.
                Vector3 dirVetor = magnet_target_point_trans.position - coin_magnet_trans_list[i].position;
                coin_magnet_trans_list[i].Translate(dirVetor.normalized * moveSpeed * Time.deltaTime, Space.World);
            }
        }
    }

    void PlayRotateAni(Transform toolTrans) {
        // AddComponent adds a new component on every call, so repeated calls stack ObstacleAni
        // instances.
        ObstacleAni aniScript = toolTrans.gameObject.AddComponent<ObstacleAni>();
        if (aniScript != null) {
            aniScript.RotateState = 3;
        }
    }

    IEnumerator WaitPlayAni(float timer, Transform toolTrans) {
        yield return new WaitForSeconds(timer);
        ObstacleAni aniScript = toolTrans.gameObject.AddComponent<ObstacleAni>();
        if (aniScript != null)
        {
            aniScript.MoveState = 1;
        }
    }
}
