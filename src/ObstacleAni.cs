/*
 * Moves one obstacle every frame according to two state numbers. Setting MoveState to 1 records
 * the current local z and makes the obstacle slide back 4 units and return, over and over. Setting
 * it to 3 picks a random spin speed and direction. The spin itself runs only while RotateState is
 * 3.
 */
using UnityEngine;
using System.Collections;

public class ObstacleAni : MonoBehaviour
{
    private float moveSpeed = 6f;
    private float rotateSpeed = 200f;
    private float forwardMoveSpeed = 2f;
    /// <summary>
    /// Recorded when MoveState is set to 1; the max is 4 below the min, since the obstacle first
    /// moves toward negative z.
    /// </summary>
    private float forward_bacak_min;
    private float forward_bacak_max;

    private float moveOffset = 4f;
    private int moveState = 0;
    [SerializeField]
    int rotateState = 0;

    bool isMoveLeft = true;

    bool isMoveForward = true;

    public int MoveState
    {
        get {
            return moveState;
        }
        set {
            moveState = value;
            if (moveState == 1)
            {
                forward_bacak_min = transform.localPosition.z;
                forward_bacak_max = forward_bacak_min - moveOffset;
            }
            else if (moveState == 3)
            {
                // The integer Range gives a magnitude of 150–249 degrees per second, with a random
                // sign for direction.
                rotateSpeed = UnityEngine.Random.Range(150, 250) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
            }
        }
    }

    public int RotateState
    {
        get {
            return rotateState;
        }
        set {
            rotateState = value;
        }
    }


    void Start()
    {
    }

    IEnumerator WaitForMove()
    {
        yield return new WaitForSeconds(Random.Range(1f, 4f));
        isMoveForward = true;
        isMoveLeft = true;
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        if (moveState == 1)
        {
            if (isMoveForward)
            {
                // At 2 units per second a 4-unit swing takes 2 seconds each way; e.g. starting at
                // z 10, it goes to 6 and then back to 10.
                transform.Translate(Vector3.forward * -forwardMoveSpeed * Time.deltaTime);
                if (transform.localPosition.z <= forward_bacak_max)
                {
                    isMoveForward = false;
                }
            }
            else
            {
                transform.Translate(Vector3.forward * forwardMoveSpeed * Time.deltaTime);
                if (transform.localPosition.z >= forward_bacak_min)
                {
                    isMoveForward = true;
                }
            }
        }

        if (rotateState == 3)
        {
            transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
        }
    }
}
