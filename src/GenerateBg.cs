/*
 * Scrolls five background layers upward at fractions of the build speed and reveals new background
 * pieces as the level advances. BuildMove pushes its speed and move flag through SetMoveSpeed and
 * SetMoveState, and Update moves each layer whose flag is set. GenerateBgTex turns a group index
 * into a stage. On each new stage it activates the next piece of each list and clones the last
 * mountain once that list runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateBg : MonoBehaviour {

    private static GenerateBg instance;

    public Transform speed1_trans;
    public Transform speed2_trans;
    public Transform speed3_trans;
    public Transform speed4_trans;
    public Transform speed5_trans;
    private bool isCanMove;
    private float speed;
    //生成背景准备
    public float speed1_sensity=0.6f;
    public float speed2_sensity = 0.3f;
    public float speed3_sensity = 0.1f;

    Transform currentSpeed1BaseTrans;
    Transform currentSpeed2BaseTrans;
    Transform currentSpeed3BaseTrans;
    Transform currentSpeed4BaseTrans; 
    //主题循环背景
    public List<GameObject> bgList = new List<GameObject>();//五种背景
    public List<GameObject> bigBgList=new List<GameObject>();
    public List<GameObject> bigCloudList = new List<GameObject>();
    public List<GameObject> bigMountineList = new List<GameObject>();
    public List<GameObject> smallCloundList = new List<GameObject>();
    /// <summary>
    /// Groups per stage, replaced in Start by GeneratePath's value.
    /// </summary>
    int everyStageNum=10;
    /// <summary>
    /// Starts at -1 so that the first stage, index 0, is accepted.
    /// </summary>
    int currentStageIndex=-1;
    int currentBigBgIndex=0;
    int currentBigCloundIndex=0;
    int currentBigMountineIndex = 0;
    int currentSmallCloundIndex=0;


    public float speed4_sensity = 0.1f;
    public float speed5_sensity = 0.1f;

    bool isCanSamllCloundMove=true;
    bool isCanBgMountineMove = true;
    bool isCanBigCloundMove = true;
    bool isCanSkyMove = true;
    bool isCanSunMove = true;

 
    public static GenerateBg Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }
    void Start ()
    {
        // Requires GeneratePath.Instance to be set before this Start runs.
        everyStageNum=GeneratePath.Instance.everyThemeGroupNum;
	}
    void Update()
    {
        // Each enabled layer moves by speed times its factor. With the defaults and speed 5, layer
        // 1 moves 3 units per second, layer 2 moves 1.5, and layers 3 to 5 move 0.5.
        if (isCanMove)
        {
            if (isCanSamllCloundMove)
            {
               speed1_trans.Translate(Vector3.up * speed * speed1_sensity * Time.deltaTime);
            }
            if (isCanBgMountineMove)
            {
                speed2_trans.Translate(Vector3.up * speed * speed2_sensity * Time.deltaTime);
            }
             if (isCanBigCloundMove)
            {
                 speed3_trans.Translate(Vector3.up * speed * speed3_sensity * Time.deltaTime);
            }
             if (isCanSkyMove)
            {
                speed4_trans.Translate(Vector3.up * speed * speed4_sensity * Time.deltaTime);
            }

          if (isCanSunMove)
           {
            speed5_trans.Translate(Vector3.up * speed * speed5_sensity * Time.deltaTime);
           }
          

        }
    }
    public void SetMoveSpeed(float speedTem)
    {
        speed = speedTem;

    }
    public void SetMoveState(bool isCanMoveTem)
    {
        isCanMove = isCanMoveTem;
    }
    public void GenerateBgTex(int groupIndex)
    { 
        // Integer division maps groups to stages. With 10 groups per stage, groups 0-9 give -1 and
        // are ignored, 10-19 give 0, and 25 gives 1. A stage already handled, or an older one,
        // returns early, so each stage reveals only once.
        int currentIndex=groupIndex/everyStageNum-1;
        if(currentIndex<=currentStageIndex)
        {
            return;
        }
        currentStageIndex=currentIndex;

    if(currentBigBgIndex<bigBgList.Count)
    {
       bigBgList[currentBigBgIndex].SetActive(true);
       currentBigBgIndex++;
    }
    
    if(currentBigCloundIndex<bigCloudList.Count)
    {
       bigCloudList[currentBigCloundIndex].SetActive(true);
       currentBigCloundIndex++;
    }
    // When the mountain list is used up, two clones are appended. Each clone raises the index and
    // the count together, so the second clone chains off the first, and this branch matches again
    // on the next stage.
    if (currentBigMountineIndex < bigMountineList.Count)
    {
        bigMountineList[currentBigMountineIndex].SetActive(true); 
        currentBigMountineIndex++;
    }
    else if(currentBigMountineIndex == bigMountineList.Count)
    {
        GenerateMountineBg(bigMountineList[currentBigMountineIndex-1].transform);
        GenerateMountineBg(bigMountineList[currentBigMountineIndex-1].transform);
    }
    if (currentSmallCloundIndex < smallCloundList.Count)
    {
        smallCloundList[currentSmallCloundIndex].SetActive(true);
        currentSmallCloundIndex++;
    }
      
    }

    void GenerateMountineBg(Transform mountineListEndTrans)
    {
           // The clone is placed at the "sign" child of the given mountain, and nothing is made
           // without that child.
           Transform current= StringManager.FindChildByName(mountineListEndTrans,"sign");

           if(current!=null)
           {
             GameObject go= Instantiate(mountineListEndTrans.gameObject, current);
             if(go!=null)
             {
               Transform currentTrans = go.transform;
               if(currentTrans==null)
               {
                   Debug.LogError("该背景生成出错了：");
               }
               // Zeroing the local pose puts the clone exactly on the sign. Reparenting it to the
               // second layer then keeps that world pose, so it scrolls with the other mountains.
               currentTrans.localPosition=Vector3.zero;
            
               currentTrans.localRotation=Quaternion.identity;
               currentTrans.localScale=Vector3.one;
               currentTrans.parent=speed2_trans;
               currentBigMountineIndex++;
               bigMountineList.Add(go);
             }
           }
    }

    void GenerateAloneBg(Transform parent,Transform currentTrans,int prefabIndex)
    {
             GameObject go= Instantiate(bgList[prefabIndex], parent);//标志地址
             if(go!=null)
             {
               Transform currentTrans1 = go.transform;
               if(currentTrans==null)
               {
                   Debug.LogError("该背景生成出错了：" + prefabIndex);
               }
               // Copies the world position of currentTrans but resets rotation relative to the
               // parent.
               currentTrans1.position=currentTrans. position;
               currentTrans1.localRotation=Quaternion.identity;
              
               // Even prefab indices record their "sign" child as currentSpeed1BaseTrans and odd
               // ones as currentSpeed2BaseTrans. For example, index 3 gives 1.
               int currentSpeedIndex = prefabIndex % 2;
                if (currentSpeedIndex == 0)
                {
                    currentSpeed1BaseTrans = StringManager.FindChildByName(currentTrans1, "sign");
                
                }
                else if (currentSpeedIndex == 1)
                {
                    currentSpeed2BaseTrans = StringManager.FindChildByName(currentTrans1, "sign");

                }

            }
    }
    public void EveryBgTypeMoveStateControl(int bgType,bool isCanMoveTem)
    {
        // Types 1 to 5 match speed1_trans to speed5_trans in Update, and other values are ignored.
        switch(bgType)
        {
            case 1:
                isCanSamllCloundMove = isCanMoveTem;
                break;
            case 2:
                isCanBgMountineMove = isCanMoveTem;
                break;
             case 3:
                isCanBigCloundMove = isCanMoveTem;
                break;
             case 4:
                isCanSkyMove = isCanMoveTem;
                break;
             case 5:
                isCanSunMove = isCanMoveTem;
                break;
        }
    }
}
