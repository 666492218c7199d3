using UnityEngine;

public class TestMoveFixedPoint : MonoBehaviour
{
    private PlayerController1 player;
    private Transform playTrans;

    // Start is called before the first frame update
    void Start()
    {
        player = PlayerController1.Instance;
        playTrans = player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        //按照和主角的距离判断坐标值
        Vector3 targetPos = new Vector3(transform.position.x, transform.position.y, playTrans.position.z - 0.2f);
        transform.position = targetPos;
    }
}
