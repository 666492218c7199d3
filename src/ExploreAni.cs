/*
 * Short-lived pickup burst: on start it is launched upward at 5 units per second with a coin
 * sound, spins every frame and destroys itself after 0.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExploreAni : MonoBehaviour {
    private Rigidbody ri;
    void Awake()
    {
        ri = GetComponent<Rigidbody>();
    }
    void Start () {
        ri.velocity = Vector3.up * 5;
        AudioManager.Instance.PlaySoundEffect(SoundEffects.Get_Coin);
        StartCoroutine(WaitHide());
    }
    void OnEnable()
    {
    }
    // Update is called once per frame
    void Update () {
        // Spins at 1080 degrees per second on each axis, three turns a second.
        transform.Rotate(new Vector3(1f, 1f, 1f) * 1080 * Time.deltaTime);

    }



    IEnumerator WaitHide()
    {

        yield return new WaitForSeconds(0.6f);
        Destroy(gameObject);
    }
}
