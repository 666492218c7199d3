/*
 * Moves the camera in x and z to follow player2 as it advances toward lower z, leaving the
 * camera's y untouched. Movement runs only after FollowTwoCameraControl(true) has captured the
 * starting positions of both players and the camera. LateUpdate runs the step, so it happens after
 * that frame's movement. Later enables reuse the captured values until CameraMoveToOrigion tweens
 * back to the first saved position and clears the data for recapture.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour {
    private static CameraController instance;
    public static CameraController Instance
    {
        get
        {
            return instance;
        }
    }
    public AnimationCurve curve;
    public Transform player1;
    public Transform player2;
    /// <summary>
    /// Absolute z gap between the two players at capture; it divides both ratio and the x mapping,
    /// so it must be nonzero for finite positions.
    /// </summary>
    private float z_fix;
    private float x_fix;
    private Vector3 stand_Vec3;
    private Vector3 player_pos_ori;
    private Vector3 camera_pos_ori;
    private float ratio;
    private bool isNeedCameraFollowTwo=false;
    private Vector3 cameraFixPos;
    private float start_y=-2.77f;
    private float player_pos_z;
    private bool isNeedCameraDoTween = false;
    bool isInitData = true;
    bool isFirstSureCameraValue = true;
    public float target_y = -1.5f;
    public float doTweenTime = 0.2f;
    private void Awake()
    {
        instance = this;
    }
    void Start () {
        start_y = transform.position.y;
    }
	
	void Update () {
    }
    private void LateUpdate()
    {
        if (!isNeedCameraFollowTwo)
        {
            return;
        }
        CameraMove_1();
    }
    public void FollowTwoCameraControl(bool startCamera)
    {
        if (!startCamera)
        {         
            isNeedCameraFollowTwo = false;
            return;
        }
        // Kills a running return tween so it does not fight the per-frame follow.
        StopTween();
        isNeedCameraFollowTwo = startCamera;
        // Captures only on the first enable, or again after CameraMoveToOrigion has reset
        // isInitData.
        if (startCamera&&isInitData)
        {
            z_fix = Mathf.Abs((player2.position - player1.position).z);
            stand_Vec3 = transform.position;
            x_fix = Mathf.Abs(transform.position.x - player1.position.x);
            // Example: camera z 10, player1 z 0, player2 z 20 gives z_fix 20 and ratio 0.5.
            ratio = Mathf.Abs(stand_Vec3.z - player1.position.z )/ z_fix;
            player_pos_ori = player2.position;
            player_pos_z = player_pos_ori.z;
            camera_pos_ori = transform.position ;
            if (isFirstSureCameraValue)
            {
                // Set once per lifetime, so CameraMoveToOrigion always returns to the very first
                // captured spot.
                cameraFixPos = camera_pos_ori; isFirstSureCameraValue = false;
            }
            isInitData = false;
        }
    }
  
    private void CameraMove_1()
    {
        // player_pos_z holds the lowest z reached so far, so only new progress toward lower z
        // moves the camera.
        if (player2.position.z > player_pos_z)
        {
            if (player2.position.z > player_pos_ori.z)
            {
            }
        }
        else
        {
            player_pos_z = player2.position.z;
            Vector3 deltaVec = (player2.position - player_pos_ori) * ratio * 1;
            float z0 = stand_Vec3.z + deltaVec.z;
            // Example: ratio 0.5 and player2 moved -4 in z give deltaVec.z -2; with z_fix 20 and
            // x_fix 6, x0 = stand.x - 0.6 and z0 = stand.z - 2.
            float x0 = deltaVec.z / z_fix * x_fix + stand_Vec3.x;
            // Past these bounds the camera holds still, although player_pos_z has already
            // advanced.
            if (z0<1||x0<-21)
            {
                return;
            }
            transform.position = new Vector3(x0, transform.position.y, z0);
        }

    }
    private void CameraMove_2()
    {
        Vector3 deltaVec = (player2.position - player_pos_ori) * ratio * 1;
        if (deltaVec.z > 0)
        {
            transform.position = new Vector3(stand_Vec3.x, transform.position.y, stand_Vec3.z);
            isNeedCameraFollowTwo = false; isInitData = true;
            return;
        }
        float z0 = stand_Vec3.z + deltaVec.z;

        float x0 = deltaVec.z / z_fix * x_fix + stand_Vec3.x;
        transform.position = new Vector3(x0, transform.position.y, z0);

        
    }
    public void CameraMoveToOrigion()
    {
        if (!isInitData)
        {
            // Tweens home over 0.8 seconds and marks the data so the next enable captures it
            // again.
            transform.DOMove(cameraFixPos, 0.8f);
            isInitData = true;
        }
        
       
    }
    public void MoveUpAni()
    {
    }
    public void MoveDownAni()
    {
    }
    public void StopTween()
    {
        transform.DOKill();
    }
}
