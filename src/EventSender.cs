/*
 * Global hub that exposes start-game, skin-select and sign-select events and raises each one only
 * when it has subscribers.
 */
using UnityEngine;

public class EventSender : MonoBehaviour {

    public bool isTest;
    /// <summary>
    /// Handlers receive the sender object and an EventBase, and the trigger methods pass a
    /// MyEventArgs.
    /// </summary>
    public delegate void EventHandler(object obj, EventBase eventBase);
    public event EventHandler StartGameEvent;
    public void TriggerStartGameEvent(GameObject go, MyEventArgs e)
    {
        if (StartGameEvent != null)
        {
            StartGameEvent.Invoke(go, e);
        }
    }

    public event EventHandler SkinSelectEvent;
    public void TriggerSkinSelectEvent(object go, MyEventArgs e)
    {
        if (SkinSelectEvent != null)
        {
            SkinSelectEvent.Invoke(go, e);
        }
    }

    public event EventHandler SignSelectEvent;
    public void TriggerSignSelectEvent(object go, MyEventArgs e)
    {
        if (SignSelectEvent != null)
        {
            SignSelectEvent.Invoke(go, e);
        }
    }

    private static EventSender instance;
    public static EventSender Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
        // Unless isTest is set, the object is kept across scene loads, so Instance still reaches
        // it after a scene change.
        if (!isTest)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
    }

}
