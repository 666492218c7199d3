// Stand-in for NGUI's UIEventListener: Get finds or adds it on an object, and the NGUI messages
// OnClick, OnPress(bool), OnDragStart, OnDrag(Vector2) and OnHover(bool), sent by a tap or drag,
// call its delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public BoolDelegate onHover;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnDragStart()
    {
        if (onDragStart != null)
        {
            onDragStart(gameObject);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    private void OnHover(bool isOver)
    {
        if (onHover != null)
        {
            onHover(gameObject, isOver);
        }
    }
}
