/*
 * Turns mouse presses, drags and releases into player actions each frame, as long as gameState is
 * 1. Update only calls GetMouseEvent, which ignores frames with two or more touches. It tracks the
 * last pointer position so that each drag step measures movement since the previous frame.
 * GetTouchEvent applies the same begin, move and end handling to touches, and adds a two-finger
 * guard. Releases go to PlayerController1.TouchOver and drags to InTouch; the drag offset itself
 * is not passed on.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    private static InputManager instance = null;
    public static InputManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Static and set in Awake, so IsInited reports true only while an instance exists after its
    /// Awake.
    /// </summary>
    private static bool isInited = false;

    PlayerController1 playInstance;

    Transform cameraMainTrans;

    private Vector2 touchStartPos;
    /// <summary>
    /// Set once two fingers touch and cleared only when no finger remains, so lifting the last
    /// finger after a two-finger touch is not treated as a release.
    /// </summary>
    private bool getTwoTouch = false;   //是否获得过2模拟
    private float disBtwTouch;
    private bool isMouseDown = false;

    /// <summary>
    /// Touch deltas are scaled by this value and mouse deltas by five times it; e.g. a 100-pixel
    /// mouse drag gives 100 × 0.008 × 5 = 4.
    /// </summary>
    public float inputSensity = 0.008f;

    private int gameState = 1;

    public static bool IsInited()
    {
        return null != instance && isInited;
    }

    void Awake()
    {
        instance = this;
        isInited = true;
    }
    public void Start()
    {
        touchStartPos = Vector2.zero;
        getTwoTouch = false;
        isMouseDown = false;
        // Cached here, so PlayerController1.Instance must already be set when this Start runs.
        playInstance = PlayerController1.Instance;
    }
    /// <summary>
    /// input开始输入
    /// </summary>
    public void HandleTouchOrMouseBegin()
    {
        if (gameState == 1)
        {

        } else if (gameState == 0)
        {

        }
    }
    /// <summary>
    /// inputUp
    /// </summary>
    public void HandleTouchOrMouseOver()
    {
        if (gameState == 1) {
            playInstance.TouchOver();
        } else if (gameState == 0) {

        }

    }

    /// <summary>
    /// 输入中
    /// </summary>
    /// <param name="offset"></param>
    public void HandleTouchOrMouseOn(Vector3 offset)
    {
        if (gameState == 1) {
            playInstance.InTouch();
        } else if (gameState == 0) {

        }
    }

    // Update is called once per frame
    void Update()
    {
        GetMouseEvent();
    }
    /// <summary>
    /// 移动设备上的输入
    /// </summary>
    void GetTouchEvent()
    {
        //当没有触摸时
        if (Input.touchCount == 0)
        {
            getTwoTouch = false;
            return;
        }
        //当有一次触摸时
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStartPos = touch.position;

                HandleTouchOrMouseBegin();
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // touchStartPos is reset after each move, so the delta covers only the movement
                // since the last Moved phase.
                Vector2 delta = touch.position - touchStartPos;
                Vector3 offset = new Vector3(delta.x, delta.y, 0) * inputSensity;

                HandleTouchOrMouseOn(offset);

                touchStartPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (getTwoTouch)
                {
                    return;
                }   

                HandleTouchOrMouseOver();
            }
        }
        //当有两次触摸时
        if (Input.touchCount == 2)
        {
            Touch touch00 = Input.GetTouch(0);
            Touch touch01 = Input.GetTouch(1);

            // When one of two fingers lifts, tracking moves to the remaining finger, so its next
            // delta does not jump from the other finger's position.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                touchStartPos = touch01.position;
            }

            if (Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                touchStartPos = touch00.position;
            }

            getTwoTouch = true;
        }
    }
    /// <summary>
    /// 判断是否触摸
    /// </summary>
    /// <param name="touch"></param>
    /// <returns></returns>
    bool IsTouchDown(Touch touch)
    {
        return touch.phase == TouchPhase.Stationary ||
            touch.phase == TouchPhase.Moved;
    }

    /// <summary>
    /// 编辑器下输入 pc
    /// </summary>
    void GetMouseEvent()
    {
        // Frames with two or more touches are skipped entirely, so no press, release or drag is
        // reported for them.
        if (Input.touchCount >= 2)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            touchStartPos = Input.mousePosition;
            isMouseDown = true;

            HandleTouchOrMouseBegin();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touchStartPos = Input.mousePosition;
            isMouseDown = false;

            HandleTouchOrMouseOver();
        }
        else if (Input.GetMouseButton(0))
        {
            // A button held without a press seen by this script, such as a press made during a
            // skipped two-touch frame, produces no drag.
            if (isMouseDown == false)
            {
                return;
            }

            Vector2 delta = (Vector2)Input.mousePosition - touchStartPos;
            // Mouse steps use five times the touch sensitivity, e.g. a 10-pixel step gives an
            // offset of 0.4.
            delta = new Vector3(delta.x, delta.y, 0) * inputSensity * 5;
            HandleTouchOrMouseOn(delta);

            touchStartPos = Input.mousePosition;
        }
    }
    /// <summary>
    /// 屏幕到世界坐标
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    Vector3 ScreenToWorld(Vector3 vec)
    {
        return Vector3.zero;
    }
    /// <summary>
    /// 相机得到偏移量
    /// </summary>
    /// <param name="vec1"></param>
    /// <param name="vec2"></param>
    /// <param name="targetZ"></param>
    /// <returns></returns>
    Vector3 GetTwoScreenPointToWorldOffset(Vector2 vec1, Vector2 vec2, float targetZ)
    {
        return Vector3.zero;
    }
}
