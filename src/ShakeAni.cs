/*
 * On each enable, waits ranTime seconds and then shakes the rotation with DOTween for shakeTime at
 * strength shakeVec. With isAllwaysRotate set, the shake loops. On disable the tweens are rewound
 * and killed, so the next enable starts from the original rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShakeAni : MonoBehaviour {
    [SerializeField]
    bool isAllwaysRotate;

    [SerializeField]
    Vector3 shakeVec = new Vector3(20, 20, 20);

    [SerializeField]
    float shakeTime = 2.0f;

    [SerializeField]
    float ranTime = 0.5f;

    void Start () {
	}

    private void OnEnable()
    {
        StartCoroutine(WaitPlayAni());
    }
    private void OnDisable()
    {
        transform.DORewind();
        transform.DOKill();
    }
    IEnumerator WaitPlayAni()
    {
        yield return new WaitForSeconds(ranTime);
        if (isAllwaysRotate)
        {
            // SetLoops(-1) repeats the shake with no end.
            transform.DOShakeRotation(shakeTime, shakeVec, 10, 90, true).SetLoops(-1);
        }
        else
        {
            transform.DOShakeRotation(shakeTime, shakeVec, 10, 90, true);
        }
    }
	void Update () {
		
	}
}
