/*
 * Plays a short coin effect: over 0.5 s it moves the object up one unit and shrinks it to 0.05
 * scale, then destroys it when the 0.5 s wait ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CoinAni : MonoBehaviour
{


	void Start ()
    {
        transform.DOBlendableMoveBy(Vector3.up * 1f, 0.5f);
        transform.DOScale(Vector3.one*0.05f, 0.5f);
        StartCoroutine(WaitDestroy());
	}
	
    IEnumerator WaitDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
        
    }

	void Update ()
    {
	    
	}
}
