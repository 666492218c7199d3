using UnityEngine;
using System.Collections;
using DG.Tweening;


public class Btn1 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// NGUI calls OnPress with true on press and false on release, so this logs twice per tap.
    /// </summary>
    void OnPress(bool state)
    {
        Debug.Log("1111");
    }
}

public class Btn2 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPress(bool state)
    {
        Debug.Log("2222");
    }
}


public class MyTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitChangeScene());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only waits 2 s; nothing follows.
    /// </summary>
    IEnumerator WaitChangeScene()
    {
        yield return new WaitForSeconds(2.0f);

    }

    public void Set()
    {
        Debug.Log("jaosidjoa11111");
    }
}


public class MyTest_MiniMap : MonoBehaviour
{
    public Transform target;
    public float speed = 10.0f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForAni());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loops for the object's lifetime. Each 2 s move gets its own 2 s wait, so the tweens never
    /// overlap, e.g. z goes to -26, then back to -20, every 4 s.
    /// </summary>
    IEnumerator WaitForAni()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.0f);

            transform.DOMoveZ(-26.0f, 2.0f);

            yield return new WaitForSeconds(2.0f);

            transform.DOMoveZ(-20.0f, 2.0f);
        }

    }

}

public class MyTestRigibody : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Needs a trigger collider and a Rigidbody on at least one of the two objects.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("bbbbbbbbb");
    }
}
