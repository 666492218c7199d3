/*
 * Animates an item object when it starts: hearts pulse in scale and every other type shakes in
 * rotation, both in long DOTween loops. FlyAni detaches the object, moves it to a target, and
 * destroys it once the move has finished.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 道具动画
/// </summary>
public class ToolAni : MonoBehaviour {

    public ToolAniType anitype;

    void Start () {
        if (anitype == ToolAniType.HeartAni)
        {
            HeartAni();
        }
        else { CommonAni(); }
	}
	
	void Update () {
		
	}

    void CommonAni() {
        // Two-second shake of up to 40 degrees on each axis, with vibrato 10 and randomness 90,
        // fading out, repeated 1000 times.
        transform.DOShakeRotation(2, new Vector3(40, 40, 40), 10, 90, true).SetLoops(1000);
    }

    void HeartAni() {
        Sequence seq = DOTween.Sequence();
        // One pulse grows in 0.2 s and shrinks in 0.4 s, so a loop takes 0.6 s and 1000 loops last
        // about 600 s.
        Tweener tweenBig =   transform.DOScale(new Vector3(5.25f, 3.5f, 3.5f), 0.2f);
        Tweener tweenSmall =  transform.DOScale(new Vector3(3f, 2f, 2f), 0.4f);
        seq.Append(tweenBig);
        seq.Append(tweenSmall);
        seq.SetLoops(1000);
    }
    /// <summary>
    /// 飞行动作
    /// </summary>
    public void FlyAni(Transform targetTrans) {
        // Unparenting makes the world-space move independent of any moving parent.
        transform.parent = null;
        transform.DOMove(targetTrans.position, 0.2f);
        StartCoroutine(WaitDestroyTool());
    }
    /// <summary>
    /// The wait matches the 0.2 s move, so the object is destroyed when it arrives.
    /// </summary>
    IEnumerator WaitDestroyTool() {
        yield return new WaitForSeconds(0.2f);
        Destroy(this.gameObject);
    }

}
