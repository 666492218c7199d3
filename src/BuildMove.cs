/*
 * Drives the upward movement of the object it sits on and of the magma, and passes each speed
 * change to GenerateBg so the background scrolls with it. Callers pick a movement mode through
 * StartAndStopMove. Update then ramps currentSpeed up or down each frame, moves the transform and
 * scrolls the rope texture. Boost and portal modes set flags that block normal starts and stops,
 * and they end through coroutines timed by GameController values read in Start. Each frame the
 * current height is also sent as a score through ScoreChangeEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum StateType
{
    MachineState, GameState
}
public class BuildMove : MonoBehaviour
{

    private static BuildMove instance;
    public Material ropeMaterial;
    public Transform magmatTrans;
    private GenerateBg generateBgInstance;
    public float moveSpeed = 5f;
    public float portal_doorSpeed = 50f;
    public float moveSpeedMax = 20f;
    public float speedOffset_add_common;
    public float speedOffset_add_accele;
    float currentSpeed;
    private bool isCanMagmaMove = false;
    private float magmaMoveSpeed;
    private float accele_all_time = 3f;
    bool isNeedMove;
    bool isNeedAddSpeed;
    bool isNeedMinusSpeed;
    private bool isAccelerating;
    private bool isPortalDoos;
    private float toolDoor_all_time = 3f;
    private float accele_revive_time = 0.5f;
    private bool isPlayMagmaSound = false;
    private Vector2 ropeOffset = Vector3.zero;
    public float ropeOffsetIntensity = 0.4f;
    bool isCanCameraMove = true;
    private float magmaUpLimit = 26;
    private float magmaDownLimit = 11;
    public delegate void ScoreChangeHandle(UpdateScoreType type, int scoreAdd);
    public event ScoreChangeHandle ScoreChangeEvent;
    public static BuildMove Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// The setter forwards the value to GenerateBg, so it relies on generateBgInstance being
    /// assigned in Start. Writing currentSpeed directly skips the background.
    /// </summary>
    public float CurrentSpeed
    {
        get
        {
            return currentSpeed;
        }
        set
        {
            currentSpeed = value;
            generateBgInstance.SetMoveSpeed(currentSpeed);
        }
    }

    /// <summary>
    /// The setter mirrors the flag into GenerateBg, which scrolls its layers only while it is true.
    /// </summary>
    public bool IsNeedMove
    {
        get
        {
            return isNeedMove;
        }
        set
        {
            isNeedMove = value;
            generateBgInstance.SetMoveState(isNeedMove);
        }
    }

    public bool IsCanManmaMove
    {
        get
        {
            return isCanMagmaMove;
        }
        set
        {
            isCanMagmaMove = value;
        }
    }

    void Awake()
    {
        instance = this;

    }

    void Start()
    {
        // With the default moveSpeed of 5 the magma moves at 0.7 units per second, and the two
        // ramp rates become 10 and 40 per second. These overwrite any Inspector values.
        magmaMoveSpeed = moveSpeed * 0.14f;
        speedOffset_add_common = moveSpeed * 2;
        speedOffset_add_accele = moveSpeedMax * 2;
        ropeMaterial.mainTextureOffset = ropeOffset;
        generateBgInstance = GenerateBg.Instance;
        accele_all_time = GameController.Instance.accele_all_time;
        toolDoor_all_time = GameController.Instance.doorTool_time;

    }
    void Update()
    {
        if (isNeedMove)
        {

            if (isNeedAddSpeed)
            {
                AddSpeedDampFun();
            }
            if (isNeedMinusSpeed)
            {
                MinusSpeedDampFun();
            }
            Move();
        }
        // Raised every frame, whether moving or not, with the height truncated to an int. For
        // example, y = 12.8 sends 12.
        if (ScoreChangeEvent != null)
        {
            ScoreChangeEvent(UpdateScoreType.common, (int)transform.position.y);
        }
        if (isCanMagmaMove)
        {
            MagmaMove();
        }
    }

    /// <summary>
    /// Reverses the magma's direction for three seconds, after which WaitResetMagmaSpeed flips the
    /// sign back, so each pair of flips restores the original speed.
    /// </summary>
    public void HeartReviveMagmaMove()
    {
        magmaMoveSpeed *= -1;
        StartCoroutine(WaitResetMagmaSpeed());
    }
    public void MagmaCommonDeath(bool isMagMove)
    {
        isCanMagmaMove = isMagMove;
    }
    IEnumerator WaitResetMagmaSpeed()
    {
        yield return new WaitForSeconds(3f);
        magmaMoveSpeed *= -1;
    }
    private void MagmaMove()
    {
        // Once the magma climbs above 26 it is pulled back down by 6, which keeps it below that
        // band.
        if (magmatTrans.position.y > magmaUpLimit)
        {
            magmatTrans.position -= Vector3.up * 6;
        }
        magmatTrans.Translate(Vector3.down * magmaMoveSpeed * Time.deltaTime);
        // The sound starts below 11 and stops only at 12 or above, so the one-unit gap keeps it
        // from toggling every frame near the limit.
        if (!isPlayMagmaSound)
        {
            if (magmatTrans.position.y < magmaDownLimit)
            {
                AudioManager.Instance.PlaySpecialBGM(SoundEffects.Magma, true);
                isPlayMagmaSound = true;
            }
        }
        else
        {
            if (magmatTrans.position.y >= magmaDownLimit + 1)
            {
                AudioManager.Instance.PlaySpecialBGM(SoundEffects.Magma, false);

                isPlayMagmaSound = false;
            }
            // The magma stops only while its sound is playing, that is, after it has dropped below
            // 11 and stayed under 12.
            if (magmatTrans.position.y < -10)
            {
                isCanMagmaMove = false;
            }

        }
    }
    private void Move()
    {
        transform.Translate(Vector3.up * currentSpeed * Time.deltaTime);
        RopeMaterialMove();
    }
    private void AddSpeedDampFun()
    {
        if (isAccelerating)
        {
            // Boost ramp: at 40 per second from 0 it reaches the default maximum of 20 in 0.5 s,
            // then clamps and stops ramping.
            CurrentSpeed += speedOffset_add_accele * Time.deltaTime;
            if (currentSpeed >= moveSpeedMax)
            {
                CurrentSpeed = moveSpeedMax;
                isNeedAddSpeed = false;
            }
        }
        else
        {
            // Normal ramp: at 10 per second it reaches the default speed of 5 in 0.5 s.
            CurrentSpeed += speedOffset_add_common * Time.deltaTime;
            if (currentSpeed >= moveSpeed)
            {
                CurrentSpeed = moveSpeed;
                isNeedAddSpeed = false;
            }

        }
    }
    private void MinusSpeedDampFun()
    {
        if (isAccelerating)
        {
            CurrentSpeed -= speedOffset_add_accele * 1f * Time.deltaTime;

        }
        else
        {
            // Normal braking is twice the normal ramp, 20 per second, so a speed of 5 drops to 0
            // in 0.25 s. Boost braking uses 40 per second, so 20 drops to 0 in 0.5 s.
            CurrentSpeed -= speedOffset_add_common * 2f * Time.deltaTime;
        }
        // Reaching zero ends all movement. A finished boost also hands control back to
        // PlayerController1 and clears isAccelerating, which unblocks modes 1 to 3.
        if (currentSpeed <= 0f)
        {
            CurrentSpeed = 0;
            IsNeedMove = false;
            isNeedMinusSpeed = false;
            if (isAccelerating)
            {
                PlayerController1.Instance.ResetPreState();
                isAccelerating = false;
            }
        }
    }
    /// <summary>
    /// Modes: 1 smooth start, 2 smooth stop, 3 instant stop, 4 timed boost, 5 portal at a fixed
    /// speed, 6 instant stop that ends the portal, 7 short boost that also starts the magma. Modes
    /// 1 to 3 are ignored while a boost or portal is active, and other values do nothing.
    /// </summary>
    public void StartAndStopMove(int moveState)//移动状态 1开始2结束
    {
        if (moveState == 1)//普通的开始与停止
        {
            if (isAccelerating || isPortalDoos)
            {
                return;
            }
            IsNeedMove = true;
            isNeedAddSpeed = true;
            isNeedMinusSpeed = false;
            // isCanCameraMove makes the camera rise once per start, and mode 2 re-arms it.
            if (isCanCameraMove)
            {
                CameraController.Instance.MoveUpAni();
                isCanCameraMove = false;
            }
        }
        else if (moveState == 2)
        {
            if (isAccelerating || isPortalDoos)
            {
                return;
            }
            isNeedMinusSpeed = true;
            isNeedAddSpeed = false;
            isCanCameraMove = true;
            // The camera lowers only if movement was running when the stop was requested.
            if (IsNeedMove)
            {
                CameraController.Instance.MoveDownAni();
            }
        }
        else if (moveState == 3)//立即停止移动
        {
            if (isAccelerating || isPortalDoos)
            {
                return;
            }

            IsNeedMove = false;
            CurrentSpeed = 0;
        }
        else if (moveState == 4)//加速启动
        {
            IsNeedMove = true;
            isAccelerating = true;
            isNeedAddSpeed = true;
            isNeedMinusSpeed = false;
            // Braking begins after accele_all_time seconds and continues until the speed reaches
            // zero, which clears the boost.
            StartCoroutine(WaitMinusSpeed());
        }
        else if (moveState == 5)//传送门
        {
            IsNeedMove = true;
            isAccelerating = false;
            isNeedAddSpeed = false;
            isNeedMinusSpeed = false;
            isPortalDoos = true;
            // Portal speed is set at once with no ramp, and isPortalDoos stays set until mode 6.
            CurrentSpeed = portal_doorSpeed;
            StartCoroutine(WaitToolDoorOverSpeed());
        }
        else if (moveState == 6)//立即停止移动
        {
            IsNeedMove = false;
            CurrentSpeed = 0;
            isPortalDoos = false;
        }
        else if (moveState == 7)//岩浆加速启动
        {
            IsNeedMove = true;
            isAccelerating = true;
            isNeedAddSpeed = true;
            isNeedMinusSpeed = false;
            // Braking starts after only 0.5 s, so this boost is short. The magma is enabled now
            // and again when braking starts.
            StartCoroutine(WaitMinusSpeed_MagmaRevive());
            MagmaCommonDeath(true);
        }
    }
    private void RopeMaterialMove()
    {
        // The texture offset scrolls against the movement at 0.4 of the speed, for example 2 units
        // per second at speed 5, so the rope appears to slide past.
        ropeOffset -= Vector2.up * currentSpeed * Time.deltaTime * ropeOffsetIntensity;
        ropeMaterial.mainTextureOffset = ropeOffset;
    }
    IEnumerator WaitMinusSpeed()//上升总时间
    {
        yield return new WaitForSeconds(accele_all_time);
        isNeedMinusSpeed = true;
    }
    IEnumerator WaitToolDoorOverSpeed()//传送门上升总时间
    {
        yield return new WaitForSeconds(toolDoor_all_time);
        PlayerController1.Instance.ToolDoorOver();
    }
    IEnumerator WaitMinusSpeed_MagmaRevive()//岩浆
    {
        yield return new WaitForSeconds(accele_revive_time);
        isNeedMinusSpeed = true;
        isCanMagmaMove = true;
    }
    IEnumerator WaitCheckPos()
    {
        yield return null;
    }
}
