// Stand-in for NGUI's tweeners (TweenScale, TweenPosition, TweenAlpha): ResetToBeginning samples the
// start, PlayForward and PlayReverse move toward the end or back over duration, applying the value
// every frame, and stop there.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float factor;
    private float direction = 1f;
    private bool playing;

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Sample(factor);
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    private void Play(float newDirection)
    {
        direction = newDirection;
        playing = true;
        enabled = true;
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }
        factor = Mathf.Clamp01(factor + direction * (duration > 0 ? Time.deltaTime / duration : 1f));
        Sample(factor);
        if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
        {
            // Only playing stops here and the component stays enabled, whereas NGUI's UITweener
            // sets enabled to false when a tween in its default Once style finishes.
            playing = false;
        }
    }

    protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float t)
    {
        float value = Mathf.Lerp(from, to, t);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
        }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = value;
        }
    }
}
