/*
 * Drives the player body, which bounces off buildings while the scenery is moved through
 * BuildMove. Touch input and the collision and trigger callbacks choose the BuildMove mode number,
 * change the body's velocity and turn power-up states on or off. The power-up states are
 * acceleration, portal, shield ("Dun"), magnet and pop. They are boolean flags that gate the
 * handlers and are cleared by coroutines or by callers of ResetPreState, TriggerDoorExitTool and
 * ToolDoorOver. A bounce goes through three steps: AddForce clears the gates, leaving a building
 * re-arms isCanApplyForce, and FinishJumeAni sets the rebound velocity and restores every gate.
 * Road sign triggers track the group and index, which lets GeneratePath generate and delete road
 * segments, and collected hearts absorb thorn and magma hits.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController1 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last component to wake is the one returned; TestMoveFixedPoint reads it
    /// in its Start.
    /// </summary>
    private static PlayerController1 instance;

    public static PlayerController1 Instance
    { get {return instance;}}

    [SerializeField] public float popSpeed = 10;
    /// <summary>
    /// One-shot gate for AddForce's bounce. AddForce clears it; leaving a building, FinishJumeAni
    /// and ResetState set it again.
    /// </summary>
    [SerializeField] private bool isCanApplyForce = true;
    /// <summary>
    /// While this or isInPortalDoorState is set, building and Gold2 collisions, bombs, pop tools
    /// and hazards are ignored, and Gold2 is collected through the trigger path instead.
    /// </summary>
    private bool isInAcceleState;
    private bool isInPortalDoorState;
    [SerializeField] public Transform limitTrans;

    /// <summary>
    /// Cleared by AddForce, so InTouch stops sending mode 1 until FinishJumeAni or ResetState sets
    /// it again.
    /// </summary>
    [SerializeField] private bool isCanMove = true;

    public bool IsCanApplyForce {
        get{ return isCanApplyForce;}
        set{isCanApplyForce = value;}
    }

    public bool IsCanMove{
        get{ return isCanMove;}
        set{isCanMove = value;}
    }

    private bool isInTool_Pop;
    private float dis_tool_door = 100;
    private Vector3 oriVec_LimitTrans;
    [SerializeField] public float popSpeed_pop = 20;
    /// <summary>
    /// Counts finished bounces while isInTool_Pop is set; reaching popCalNum restores limitTrans.
    /// </summary>
    private int currentPopNum;
    /// <summary>
    /// Lets the jump animation and bounce effect play once per bounce; FinishJumeAni re-arms it.
    /// </summary>
    private bool isCanPlayPopAni = true;
    [SerializeField] public float limitMoveDis = 2.4f;
    [SerializeField] private int popCalNum = 4;

    /// <summary>
    /// Hearts ever collected, capped at reviveHeartNum; currentHeartNum is the spendable count,
    /// lowered by each absorbed hit.
    /// </summary>
    private int totalGetHeartNum;
    private int currentHeartNum;
    private int reviveHeartNum = 3;
    public GameObject reviveTipObj;

    private bool isInDunTool;
    [SerializeField] private float dunTool_time = 8;
    private bool isInMagnetTool;
    [SerializeField] private float magnetTool_time = 8;
    /// <summary>
    /// numIndex of the last RoadItem pulled by the magnet, or -1 for none, so one item is not
    /// pulled twice in a row.
    /// </summary>
    private int currentRoadIndex = -1;
    public Transform magnetCenterPoint;
    /// <summary>
    /// The last heart object counted, so a repeated trigger from the same heart adds nothing.
    /// </summary>
    private GameObject lastTouchHeart;

    private float invincibleTime = 2;
    /// <summary>
    /// True for invincibleTime seconds after leaving acceleration or a portal, or after ResetState;
    /// thorns and magma are ignored meanwhile.
    /// </summary>
    private bool isToolOverInvincibleState;

    [SerializeField] public Transform collisionGold2CheckPoint;
    [SerializeField] public Transform toolFlyTargetTrans;

    /// <summary>
    /// Starts false, so building contacts are ignored until FinishJumeAni, ResetState or a death
    /// sets it.
    /// </summary>
    private bool isCanCollsionBuilding;
    /// <summary>
    /// Set when a Gold2 is hit with its z ahead of the check point; Update then polls
    /// CheckGold2CheckPoint against current_gold2_trans.
    /// </summary>
    private bool isNeedCheckGold2Pos;
    private Transform current_gold2_trans;

    /// <summary>
    /// Raised with (common, 1) for each coin or Gold2 collected.
    /// </summary>
    public delegate void CoinGetHandle(CoinGetType type, int num);
    public event CoinGetHandle CoinGetEvent;

    [SerializeField] private Rigidbody rigi;
    [SerializeField] private Animator playerAni;
    [SerializeField] public ConstantForce playerConstance;
    [SerializeField] public SkinnedMeshRenderer playerSkin;

    /// <summary>
    /// Armed when a new road group is generated and cleared once old roads are deleted, so deletion
    /// runs once per group.
    /// </summary>
    private bool isNeedCheckGenerate = false;

    /// <summary>
    /// Cached copy of the controller's state, refreshed on each GameState change; 0 and 2 both block
    /// input and collisions, and 2 is set on death.
    /// </summary>
    private int gameState;
    private bool isNoDeath = true;

    public bool IsNoDeath {
        get{ return isNoDeath;}
        set{isNoDeath = value;}
    }

    [SerializeField] public GameObject checkTriggerGold2WithAddStateObj;
    [SerializeField] public GameObject exploreGold2Effect;
    [SerializeField] public GameObject toolDoorDownPrefab;

    [SerializeField] public GameObject coinAniPrefab;
    [SerializeField] public Transform coinManagerTrans;

    private AudioManager audioInstance;

    /// <summary>
    /// Group tracking fed by HandleUpdateGroupIndex: current group, its road count, last sign
    /// index, and the index thresholds for deletion and generation.
    /// </summary>
    private int groupIndex = 1;
    private int groupRoadNum;
    private int numIndex;
    private int destroyPathIndexMin = 1;
    private int generateRoadIndexMin = 0;

    public int GroupIndex{ get {return groupIndex;}}

    /// <summary>
    /// Set to a sign's parent when leaving its trigger, or to a RevivePos trigger.
    /// </summary>
    private Transform recordPosForRevive;
    /// <summary>
    /// Set on magma death so that ResetState continues with MagmaCommonRevive.
    /// </summary>
    private bool isMagmaRevive;
    [SerializeField] public GameObject accelerate_effect;
    [SerializeField] public ParticleSystem bounceUp_effect;
    [SerializeField] public GameObject portal_effect;
    [SerializeField] public GameObject dun_effect;
    [SerializeField] public GameObject magnet_effect;
    [SerializeField] public GameObject standEffect;


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        audioInstance = AudioManager.Instance;
        rigi = GetComponent<Rigidbody>();
        playerAni = GetComponent<Animator>();
        // Initial forward push of 10 units per second along +z.
        rigi.velocity = Vector3.forward*10;
        isNeedCheckGenerate = false;
        // gameState stays 0 until the first GameState event, and 0 blocks touches and collisions.
        GameController.Instance.GameStateEvent += HandleGameStateChangeEvent;

        // Saved so ResetLimitTrans can undo the pop tool's shift.
        oriVec_LimitTrans = limitTrans.localPosition;
        // These GameController values replace the serialized ones.
        dis_tool_door = GameController.Instance.dis_tool_door;
        dunTool_time = GameController.Instance.dunTool_time;
        magnetTool_time = GameController.Instance.magnetTool_time;
        reviveHeartNum = GameController.Instance.reviveNum;
    }

    private void Update()
    {
        if (isNeedCheckGold2Pos)
        {
            CheckGold2CheckPoint();
        }
    }

    public void TouchBegin()
    {
        if (gameState == 0 || gameState == 2)
        {
            return;
        }
    }

    public void TouchOver()
    {
        if (gameState == 0 || gameState == 2)
        {
            return;
        }
       // Releasing the touch sends mode 2 even mid-bounce, unlike InTouch.
       BuildMove.Instance.StartAndStopMove(2);
    }

    public void InTouch()
    {
        if (gameState == 0 || gameState == 2)
        {
            return;
        }

        if (isCanMove)
        {
            // Mode 1 is sent only when isCanMove is set, which is not the case mid-bounce.
            BuildMove.Instance.StartAndStopMove(1);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (gameState == 2 || gameState == 0)
        {
            return;
        }

        var colTrans = collision.transform;

        switch (colTrans.tag)
        {
            case "Building":
                if (isInPortalDoorState || isInAcceleState)
                {
                    return;
                }
                if (!isCanCollsionBuilding)
                {
                    return;
                }
                // Cleared before bouncing so repeated contact callbacks do nothing until
                // FinishJumeAni.
                isCanCollsionBuilding = false;
                if (isInMagnetTool)
                {
                    RoadItem item = colTrans.GetComponent<RoadItem>();
                    if (item != null)
                    {
                        HandleMagnetTool(item);
                    }
                }
                CameraController.Instance.CameraMoveToOrigion();
                AddForce(true, isInTool_Pop);
                break;
            case "Gold2":
                if (isInPortalDoorState || isInAcceleState)
                {
                    return;
                }
                // The explosion effect is parented to the Gold2's first child at its local origin,
                // before HandleCollisionGold2 detaches that child.
                GameObject colEff = Instantiate<GameObject>(exploreGold2Effect, colTrans.GetChild(0));
                if (colEff != null)
                {
                    colEff.transform.localPosition = Vector3.zero;
                }
                if (isInMagnetTool)
                {
                    RoadItem item = colTrans.GetComponent<RoadItem>();
                    if (item != null)
                    {
                        HandleMagnetTool(item);
                    }
                }
                HandleCollisionGold2(colTrans);
                break;
            default:
                break;
        }

    }

    private void OnCollisionExit(Collision collision)
    {
        if (gameState == 2 || gameState == 0)
        {
            return;
        }

        var colTrans = collision.transform;

        switch (colTrans.tag)
        {
            case "Building":
                // Leaving a building re-arms AddForce for the next contact.
                AddForce_ParamsControl();
                break;
            default:
                break;

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var trans = other.transform;
        string tag = trans.tag;
        // Gold1 is handled before the game-state check, so coins are taken even in state 0 or 2.
        if (tag == "Gold1")
        {
            if (isInPortalDoorState || isInAcceleState)
            {
                // In boosted states a coin is skipped unless the check object is at least 0.2
                // above it. For example, check y 5.1 and coin y 5.0 give 0.1, so the coin is
                // skipped; a coin at y 4.0 gives 1.1 and is taken.
                if (checkTriggerGold2WithAddStateObj.transform.position.y - trans.position.y < 0.2f)
                {
                    return;
                }
            }
            audioInstance.PlaySoundEffect(SoundEffects.Get_Coin);
            // The collider is disabled first because Destroy only takes effect at the end of the
            // frame.
            trans.GetComponent<BoxCollider>().enabled = false;
            Destroy(trans.gameObject);
            GameObject coinAni = Instantiate<GameObject>(coinAniPrefab, coinManagerTrans);
            coinAni.transform.position = trans.position + Vector3.up * 1.0f;
            if (CoinGetEvent != null)
            {
                CoinGetEvent.Invoke(CoinGetType.common, 1);
            }
        }

        // Only state 2 stops the rest; state 0 still passes here, unlike the collision handlers.
        if (gameState == 2)
        {
            return;
        }

        switch (tag)
        {
            case "Building":
                break;
            case "JumpLimt":
                ColliderLimit();
                break;
            case "DisCamera":
                ControlCamera(true);
                break;
            case "Tool_acce":
                if (isInPortalDoorState || isInAcceleState)
                {
                    return;
                }
                // The second child is shown and moved to the tool's parent before the tool is
                // hidden, so deactivating the tool does not hide it too.
                if (trans.childCount > 1)
                {
                    trans.GetChild(1).gameObject.SetActive(true);
                    trans.GetChild(1).parent = trans.parent;
                    trans.gameObject.SetActive(false);
                }
                TriggerAcceleTool(trans);
                isInAcceleState = true;
                checkTriggerGold2WithAddStateObj.SetActive(true);
                audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                break;
            case "Tool_Dun":
                if (trans.childCount > 1)
                {
                    trans.GetChild(1).gameObject.SetActive(true);
                    trans.GetChild(1).parent = trans.parent;
                }
                BoxCollider bc = trans.GetComponent<BoxCollider>();
                if (bc != null)
                {
                    bc.enabled = false;
                }
                // With the shield already on, the pickup is only hidden; its timer is not
                // extended.
                if (isInDunTool)
                {
                    trans.gameObject.SetActive(false);
                    break;
                }
                audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                TriggerDunTool();
                ToolAni ta = trans.GetComponent<ToolAni>();
                ta.FlyAni(toolFlyTargetTrans);
                break;
            case "Tool_Magnet":
                if (trans.childCount > 1)
                {
                    trans.GetChild(1).gameObject.SetActive(true);
                    trans.GetChild(1).parent = trans.parent;
                }
                BoxCollider magnet_bc = trans.GetComponent<BoxCollider>();
                if (magnet_bc != null)
                {
                    magnet_bc.enabled = false;
                }
                if (isInMagnetTool)
                {
                    trans.gameObject.SetActive(false);
                    break;
                }
                audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                TriggerMagnetTool();
                ToolAni magnet_ta = trans.GetComponent<ToolAni>();
                magnet_ta.FlyAni(toolFlyTargetTrans);
                break;
            case "Tool_Bomb":
                if (isInPortalDoorState || isInAcceleState)
                {
                    return;
                }
                audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                // Child indices shift as children are moved out. After the first move the old
                // child 1 becomes index 0, so the second GetChild(0) takes it, and GetChild(1) is
                // then the old child 3. The three moved children are exactly the three activated
                // ones.
                if (trans.childCount > 0)
                {
                    trans.GetChild(0).gameObject.SetActive(true);
                    trans.GetChild(1).gameObject.SetActive(true);
                    trans.GetChild(3).gameObject.SetActive(true);
                    trans.GetChild(0).parent = trans.parent;
                    trans.GetChild(0).parent = trans.parent;
                    trans.GetChild(1).parent = trans.parent;
                }
                trans.gameObject.SetActive(false);
                
                GeneratePath.Instance.DestroySomeTools(trans);
                break;
            case "Tool_portal":
                if (isInAcceleState || isInPortalDoorState)
                {
                    return;
                }
                audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                isInPortalDoorState = true;
                checkTriggerGold2WithAddStateObj.SetActive(true);
                TriggerPortalDoorTool(trans);
                break;
            case "Thorn":
                if (isToolOverInvincibleState)
                {
                    return;
                }
                if (isInAcceleState || isInPortalDoorState || isInDunTool)
                {
                    return;
                }
                // A spare heart absorbs the hit: it is spent, the pop state ends with the limit back
                // in place, and the run continues.
                if (currentHeartNum > 0)
                {
                    audioInstance.PlaySoundEffect(SoundEffects.HeartRevive);
                    currentHeartNum--;
                    InGamePanel.Instance.OnClickUseOneHeart();
                    if (trans.childCount > 0)
                    {
                        trans.GetChild(0).gameObject.SetActive(true);
                        trans.GetChild(0).parent = trans.parent;
                        trans.gameObject.SetActive(false);
                    }
                    if (isInTool_Pop)
                    {
                        currentPopNum = 0;
                        ResetLimitTrans();
                    }
                    return;
                }
                // Death path: it ends the magnet, sets GameController state 2 (echoed back through
                // the event), pushes the body back at 2, and shows the over panel 1.5 seconds
                // later.
                magnet_effect.SetActive(false);
                isInMagnetTool = false;
                isCanMove = true;
                isCanCollsionBuilding = true;
                GameController.Instance.GameState = 2;
                GameController.Instance.Death_ChangeRopeState();
                rigi.velocity = -Vector3.forward*2;
                trans.gameObject.SetActive(false);
                BuildMove.Instance.MagmaCommonDeath(false);
                UIManager.Instance.ShowHidePanel("InGamePanel", false, InPanelHideWay.hideBottom);

                StartCoroutine(WaitShowOverPanel());
                //触发失败点
                audioInstance.PlaySoundEffect(SoundEffects.Death);
                // Integer division groups every ten road groups under one label number: groupIndex
                // 1 gives 1, 10 gives 2, and 25 gives 3.
                string des = "主题" + ((groupIndex / 10) + 1).ToString();
                GameBridge.Instance.OnClickTriggerEvent("A_结束位置", des);
                break;
            case "Magmat":
                if (isToolOverInvincibleState)
                {
                    return;
                }
                if (isInAcceleState || isInPortalDoorState || isInDunTool)
                {
                    return;
                }
                // A heart spent on magma does not just continue the run: the body becomes
                // kinematic and enters the acceleration state with mode 7.
                if (currentHeartNum > 0)
                {
                    currentHeartNum--;
                    InGamePanel.Instance.OnClickUseOneHeart();
                    if (isInTool_Pop)
                    {
                        currentPopNum = 0;
                        ResetLimitTrans();
                    }
                    rigi.isKinematic = true;
                    PlayAcceleEffect(true);
                    BuildMove.Instance.StartAndStopMove(7);
                    isInAcceleState = true;
                    return;
                }
                magnet_effect.SetActive(false);
                isInMagnetTool = false;
                isCanMove = true;
                isCanCollsionBuilding = true;
                GameController.Instance.GameState = 2;
                GameController.Instance.Death_ChangeRopeState();
                rigi.velocity = -Vector3.forward*2;
                isMagmaRevive = true;
                UIManager.Instance.ShowHidePanel("InGamePanel", false, InPanelHideWay.hideBottom);
                StartCoroutine(WaitShowOverPanel());
                audioInstance.PlaySoundEffect(SoundEffects.Death);
                string des2 = "主题" + ((groupIndex / 10) + 1).ToString();
                GameBridge.Instance.OnClickTriggerEvent("A_结束位置", des2);
                break;
            case "Gold2":
                // Gold2 is collected by trigger only in boosted states; otherwise OnCollisionEnter
                // handles it.
                if (!isInPortalDoorState && !isInAcceleState)
                {
                    return;
                }
                if (trans.childCount > 0){
                    trans.GetChild(0).gameObject.SetActive(true);
                    trans.GetChild(0).parent = trans.parent;
                    BoxCollider bc1 = trans.GetComponent<BoxCollider>();
                    if (bc1 != null)
                    {
                        bc1.enabled = false;
                    }
                    trans.gameObject.SetActive(false);
                }
                CoinGetEvent.Invoke(CoinGetType.common, 1);
                break;
            case "Tool_Pop":
                if (isInPortalDoorState || isInAcceleState)
                {
                    return;
                }
                TriggerTool_Pop();
                Destroy(trans.gameObject);
                break;
            case "Life":
                if (trans.childCount > 1)
                {
                    trans.GetChild(0).gameObject.SetActive(true);
                    trans.GetChild(0).parent = trans.parent;
                }
                // With reviveHeartNum 3, the third counted heart tells GeneratePath to stop hearts
                // and hides this one; later hearts fail the cap check.
                if (totalGetHeartNum < reviveHeartNum && trans.gameObject != lastTouchHeart)
                {
                    totalGetHeartNum++;

                    currentHeartNum++;
                    if (totalGetHeartNum == reviveHeartNum)
                    {
                        GeneratePath.Instance.SetHeartBoolValue(true);
                        GeneratePath.Instance.HideHeartTool(trans);
                    }
                    InGamePanel.Instance.TriggerTool(0);
                    audioInstance.PlaySoundEffect(SoundEffects.GetTool);
                    //触发器可能会导致多次执行
                    ToolAni tA = trans.GetComponent<ToolAni>();
                    tA.FlyAni(toolFlyTargetTrans);
    
                    lastTouchHeart = trans.gameObject;
                }

                break;
            default:
                break;

        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (gameState == 2)
        {
            return;
        }
        var trans = collision.transform;
        string tag = trans.tag;
        switch (tag)
        {
            case "sign":
                RoadItem item = null;
                // The sign's parent carries the RoadItem.
                item = trans.parent.GetComponent<RoadItem>();
                if (item != null)
                {
                    HandleUpdateGroupIndex(item, false, trans);
                }
                recordPosForRevive = trans.parent;
                break;
            case "RevivePos":
                recordPosForRevive = trans;
                break;
            case "Gold1":
                break;
            case "Gold2":
                break;
            case "Tool_Pop":
                break;
            case "Tool_portal_exit":
                TriggerDoorExitTool(trans);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Revive after a magma death: jump animation now, then after 0.5 seconds the same kinematic
    /// mode-7 dash used when a heart absorbs magma.
    /// </summary>
    public void MagmaCommonRevive()
    {
        PlayJumpAni();
        isMagmaRevive = false;
        StartCoroutine(WaitMagmaRevive());
    }

    IEnumerator WaitMagmaRevive()
    {
        yield return new WaitForSeconds(0.5f);

        rigi.isKinematic = true;
        PlayAcceleEffect(true);
        BuildMove.Instance.StartAndStopMove(7);
        isInAcceleState = true;
    }

    void HandleCollisionGold2(Transform collisionTrans)
    {

        // A Gold2 whose z is at or behind the check point is collected at once and knocks the body
        // back at half popSpeed, so popSpeed 10 gives velocity (0,0,-5). One further ahead bounces
        // the player and is collected later by CheckGold2CheckPoint.
        if (collisionGold2CheckPoint.position.z >= collisionTrans.position.z)
        {
            if (collisionTrans.childCount > 0)
            {
                collisionTrans.GetChild(0).gameObject.SetActive(true);
                collisionTrans.GetChild(0).parent = collisionTrans.parent;
                BoxCollider c = collisionTrans.GetComponent<BoxCollider>();
                c.enabled = false;
                collisionTrans.gameObject.SetActive(false);

                CoinGetEvent.Invoke(CoinGetType.common, 1);
                GameObject coinAni = Instantiate<GameObject>(coinAniPrefab, coinManagerTrans);
                coinAni.transform.position = collisionTrans.position + Vector3.up * 1.0f;

                rigi.velocity = -Vector3.forward * popSpeed * 0.5f;
                audioInstance.PlaySoundEffect(SoundEffects.Gold2);
            }
        }

        else if (collisionGold2CheckPoint.position.z < collisionTrans.position.z)
        {
            isNeedCheckGold2Pos = true;
            current_gold2_trans = collisionTrans;
            AddForce(true, isInTool_Pop);
        }
    }

    private void CheckGold2CheckPoint()
    {
        if (current_gold2_trans == null)
        {
            return;
        }

        // Collects once the check point drops more than 1.40 below the Gold2, e.g. Gold2 at y 3.0
        // needs the check point below 1.6.
        if (collisionGold2CheckPoint.position.y < current_gold2_trans.position.y - 1.40f)
        {

            isNeedCheckGold2Pos = false;
            if (current_gold2_trans.childCount > 0)
            {
                current_gold2_trans.GetChild(0).gameObject.SetActive(true);
                current_gold2_trans.GetChild(0).parent = current_gold2_trans.parent;
                BoxCollider c = current_gold2_trans.GetComponent<BoxCollider>();
                c.enabled = false;
                current_gold2_trans.gameObject.SetActive(false);
                // The coin animation is spawned only when the event has a subscriber.
                if (CoinGetEvent != null)
                {
                    CoinGetEvent.Invoke(CoinGetType.common, 1);
                    GameObject coinAni = Instantiate<GameObject>(coinAniPrefab, coinManagerTrans);
                    coinAni.transform.position = current_gold2_trans.position + Vector3.up * 1.0f;
                }
                
                audioInstance.PlaySoundEffect(SoundEffects.Gold2);
            }
        }
    }

    public void ColliderLimit()
    {
        rigi.velocity = Vector3.zero;
    }

    public void ConstantForceControl(bool isNeedConstantForce)
    {
        playerConstance.enabled = isNeedConstantForce;
    }

    /// <summary>
    /// Velocity is halved on every call, even when gated, so (0,0,-8) becomes (0,0,-4). The bounce
    /// itself (animation, mode 3, blocking InTouch) runs once until isCanApplyForce is set again.
    /// </summary>
    public void AddForce(bool isPlayBounceEffect, bool isPopTool)
    {
        rigi.velocity = rigi.velocity * 0.5f;

        if (!isCanApplyForce)
        {
            return;
        }
        isCanApplyForce = false;

        if (isCanPlayPopAni)
        {
            PlayJumpAni();
            if (isPlayBounceEffect)
            {
                PlayBounceUpEffect();
            }
            isCanPlayPopAni = false;
        }

        BuildMove.Instance.StartAndStopMove(3);
        isCanMove = false;
    }

    public void AddForce_ParamsControl()
    {
        if (!isCanApplyForce)
        {
            isCanApplyForce = true;
        }
    }

    public void PlaySpace()
    {
        PlaySpaceAni();
        isInTool_Pop = false;
    }

    public void TriggerAcceleTool(Transform parent)
    {
        // Kinematic mode stops physics moving the body while BuildMove runs mode 4.
        InGamePanel.Instance.TriggerTool(3);
        rigi.isKinematic = true;
        PlayAcceleEffect(true);
        BuildMove.Instance.StartAndStopMove(4);
    }

    /// <summary>
    /// 重置冲刺碰撞后——这个其实 包括 传送门重置
    /// </summary>
    public void ResetPreState()
    {
        // Ends acceleration: physics back on, forward 10, Gold2 trigger helper off, and 2 seconds
        // of invincibility.
        rigi.isKinematic = false;
        PlayAcceleEffect(false);
        isInAcceleState = false;
        isToolOverInvincibleState = true;
        StartCoroutine(WaitCancelInvincibleState());
        rigi.velocity = Vector3.forward*10;
        checkTriggerGold2WithAddStateObj.SetActive(false);
    }


    private void TriggerPortalDoorTool(Transform doorTrans)
    {
        // The player is hidden and kinematic while BuildMove runs mode 5, until
        // TriggerDoorExitTool or ToolDoorOver.
        portal_effect.SetActive(true);
        playerSkin.enabled = false;
        BuildMove.Instance.StartAndStopMove(5);
        rigi.isKinematic = true;
    }

    public void TriggerDoorExitTool(Transform doorExitTrans)
    {
        checkTriggerGold2WithAddStateObj.SetActive(false);
        isInPortalDoorState = false;
        playerSkin.enabled = true;
        rigi.isKinematic = false;
        StartCoroutine(WaitDestroyPortalDoor(doorExitTrans.gameObject));
        portal_effect.SetActive(false);
        rigi.velocity = Vector3.forward * 10;
        isToolOverInvincibleState = true;
        StartCoroutine(WaitCancelInvincibleState());
    }

    public void ToolDoorOver()
    {
        checkTriggerGold2WithAddStateObj.SetActive(false);
        isInPortalDoorState = false;
        playerSkin.enabled = true;
        rigi.isKinematic = false;
        BuildMove.Instance.StartAndStopMove(6);
        PlayAcceleEffect(false);
        portal_effect.SetActive(false);
        rigi.velocity = Vector3.forward * 10;
        isToolOverInvincibleState = true;
        StartCoroutine(WaitCancelInvincibleState());
        InstiateToolDoor();
    }

    private void InstiateToolDoor()
    {
        // Placed under GeneratePath's first child, 3 units above the player, scaled 1.4, and
        // destroyed after 3 seconds.
        GameObject doorRelaxView = Instantiate<GameObject>(toolDoorDownPrefab, GeneratePath.Instance.transform.GetChild(0));
        if (doorRelaxView != null)
        {
            doorRelaxView.transform.position = transform.position + Vector3.up * 3;
            doorRelaxView.transform.localScale = Vector3.one * 1.4f;
            StartCoroutine(WaitDestroySelf(doorRelaxView));
        }
    }

    private void TriggerTool_Pop()
    {
        // The pop power-up moves the limit back by limitMoveDis for popCalNum bounces, counted anew
        // when a second pop comes during the first; ResetLimitTrans restores the position saved in
        // Start.
        if (!isInTool_Pop)
        {
            // Vector3.back is -z, so with limitMoveDis 2.4 a limit at z 10 moves to z 7.6.
            limitTrans.position += Vector3.back * limitMoveDis;
        }
        isInTool_Pop = true;
        currentPopNum = 0;
    }

    private void ResetLimitTrans()
    {
        limitTrans.localPosition = oriVec_LimitTrans;
        isInTool_Pop = false;
    }

    private void TriggerDunTool()
    {
        // Because PlayDunEffect refuses to hide the effect while isInDunTool is set,
        // WaitResetDunTool clears the flag before hiding it.
        InGamePanel.Instance.TriggerTool(1);
        PlayDunEffect(true);
        isInDunTool = true;
        StartCoroutine(WaitResetDunTool());
    }

    private void HandleMagnetTool(RoadItem item)
    {
        // 只需要把路径做检查处理
        // 中心点在建筑中点
        int itemIndex = item.numIndex;
        // The magnet acts on each road item once; WaitResetMagnetTool resets the index to -1.
        if (itemIndex != currentRoadIndex)
        {
            item.MagnetTool(magnetCenterPoint);
            currentRoadIndex = itemIndex;
        }

    }

    private void TriggerMagnetTool()
    {
        InGamePanel.Instance.TriggerTool(2);
        PlayMagnetEffect(true);
        isInMagnetTool = true;
        StartCoroutine(WaitResetMagnetTool());
    }

    private void HandleUpdateGroupIndex(RoadItem item, bool tunnelGenerateTrigger, Transform collisiontrans)
    {
        // The sign collider is disabled so each sign counts once.
        collisiontrans.GetComponent<BoxCollider>().enabled = false;
        int item_groupIndex = item.groupIndex;
        int item_numIndex = item.numIndex;
        int item_groupRoadNum = item.groupRoadNum;
        // Example: leaving group 1 on a group-2 sign with index 0 generates the next group and
        // arms deletion. The next group-2 sign with index 1 or more deletes groupRoadNum roads
        // once.
        if (item_groupIndex != groupIndex)
        {
            //开始生成新的 道路组
            if (numIndex >= generateRoadIndexMin)
            {
                GenerateGroupRoad();
                groupRoadNum = item_groupRoadNum;
                groupIndex = item_groupIndex;
                isNeedCheckGenerate = true;
            }
            
        }
        else 
        {
            //确定本轨道独立的道路数再做处理
            if (groupRoadNum <= 0)
            {
                groupRoadNum = item_groupRoadNum;
            }
            //开始检查删除
            if (isNeedCheckGenerate && item_numIndex >= destroyPathIndexMin)
            {
                isNeedCheckGenerate = false;
               DestroySomeRoad(groupRoadNum);
            }
        }
        numIndex = item_numIndex;
    }

    private void DestroySomeRoad(int num)
    {
        GeneratePath.Instance.DestroySomeOfRoadList(num);
        
    }

    private void GenerateGroupRoad()
    {
        GeneratePath.Instance.GenerateGroupPath();
    }
    

    private void ControlCamera(bool triggerCameraCon)
    {
        CameraController.Instance.FollowTwoCameraControl(triggerCameraCon);
    }

    public void PlayDeathAni()
    {
        playerAni.SetTrigger("Tri_Death");
    }

    public void PlayJumpAni()
    {
        playerAni.SetTrigger("Tri_Jump");
    }

    public void PlaySpaceAni()
    {
        playerAni.SetTrigger("Tri_Space");
    }

    public void PlayIdleAni()
    {
        playerAni.SetTrigger("Tri_Idle");
    }

    public void PlayStandEffect(bool isShow)
    {
        standEffect.SetActive(isShow);
    }

    public void PlayBounceUpEffect()
    {
        bounceUp_effect.Play();
    }

    public void PlayAcceleEffect(bool isPlayAcceleAni)
    {
        accelerate_effect.SetActive(isPlayAcceleAni);
    }

    public void PlayMagnetEffect(bool isPlayMagnetEffect)
    {
        magnet_effect.SetActive(isPlayMagnetEffect);
    }

    public void PlayDunEffect(bool isPlayDunEffect)
    {
        // Hiding is refused while the shield tool is active, so the invincibility coroutine cannot
        // hide an active shield's effect.
        if (!isPlayDunEffect && isInDunTool)
        {
            return;
        }
        dun_effect.SetActive(isPlayDunEffect);
    }

    
    public void HandleGameStateChangeEvent(StateType type)
    {
        switch (type)
        {
            case StateType.GameState:
                // Caches GameController's value so handlers need not query it on every call.
                gameState = GameController.Instance.GameState;
                break;
            default:
                break;
        }
    }

    IEnumerator WaitDestroyPortalDoor(GameObject obj)
    {
        Debug.Log("传送门结束后——4——停止背景移动");
        // Mode 6 and the effect change run at once; only the Destroy waits 4 seconds.
        BuildMove.Instance.StartAndStopMove(6);
        PlayAcceleEffect(false);
        yield return new WaitForSeconds(4.0f);
        Destroy(obj);
    }

    IEnumerator WaitInitHeart()
    {
        yield return new WaitForSeconds(2.0f);
    }

    IEnumerator WaitHideReviveTip()
    {
        // Hides reviveTipObj 0.8 seconds after starting.
        yield return new WaitForSeconds(0.8f);
        reviveTipObj.SetActive(false);
    }

    IEnumerator WaitDestroy(GameObject obj)
    {
        yield return new WaitForSeconds(3.0f);
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    IEnumerator WaitResetDunTool()
    {
        // Shield lasts dunTool_time seconds, taken from GameController in Start.
        yield return new WaitForSeconds(dunTool_time);
        isInDunTool = false;
        PlayDunEffect(false);
    }

    IEnumerator WaitResetMagnetTool()
    {
        // Also clears currentRoadIndex so the next magnet can pull any road item.
        yield return new WaitForSeconds(magnetTool_time);
        isInMagnetTool = false;
        PlayMagnetEffect(false);
        currentRoadIndex = -1;
    }

    IEnumerator WaitShowOverPanel()
    {
        // The death animation plays 0.3 seconds after death, and the over panel appears 1.2
        // seconds later.
        yield return new WaitForSeconds(0.3f);
        PlayDeathAni();
        yield return new WaitForSeconds(1.2f);
        UIManager.Instance.ShowHidePanel("OverPanel", true, InPanelHideWay.hideBottom);
    }

    IEnumerator WaitCancelInvincibleState()
    {
        // Shows the shield effect for invincibleTime (2 seconds) as the invincibility cue.
        PlayDunEffect(true);
        yield return new WaitForSeconds(invincibleTime);
        isToolOverInvincibleState = false;
        PlayDunEffect(false);
    }

    IEnumerator WaitDestroySelf(GameObject obj)
    {
        yield return new WaitForSeconds(3f);
        Destroy(obj);
    }

    public void FinishJumeAni()
    {
        // In pop mode the rebound uses popSpeed_pop (20 backward). With popCalNum 4, the fourth
        // rebound resets the count and restores limitTrans.
        if (isInTool_Pop)
        {
            rigi.velocity = Vector3.back * popSpeed_pop;
            currentPopNum++;
            if (currentPopNum >= popCalNum)
            {
                Debug.Log("弹起3次了");
                currentPopNum = 0;
                ResetLimitTrans();
            }
        }
        else
        {
            rigi.velocity = Vector3.back * popSpeed;
        }
        //重置状态
        isCanMove = true;
        // Restores every gate cleared by AddForce and the building handler, allowing the next
        // bounce.
        isCanPlayPopAni = true;
        isCanCollsionBuilding = true;
        isCanApplyForce = true;
    }

    public int GetPlayerGameState(){
        return gameState;
    }

    /// <summary>
    /// Revive path: restores the bounce gates and the constant force, plays idle, grants 2 seconds
    /// of invincibility, and after a magma death continues into MagmaCommonRevive.
    /// </summary>
    public void ResetState(){
        isCanMove = true;
        isCanCollsionBuilding = true;
        isCanApplyForce = true;
        ConstantForceControl(true);
        isCanPlayPopAni = true;
        PlayIdleAni();
        isToolOverInvincibleState = true;
        BuildMove.Instance.MagmaCommonDeath(true);
        StartCoroutine(WaitCancelInvincibleState());
        if (isMagmaRevive)
        {
            MagmaCommonRevive();
        }
    }

}
