/*
 * Keeps one UIManager that shows and hides child UI panels by name. Start maps child names to
 * panels that carry UIPanel and opens MainPanel in test mode or LoadingPanel otherwise.
 * ShowHidePanel can play a position tween (mode 1) or scale tween (mode 2). When showing, it hides
 * the panel's BtnReturn and re-enables it 0.3 s later. When hiding, it plays the tween in reverse
 * and deactivates the panel 0.3 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIManager : MonoBehaviour
{
    private static UIManager s_Instance;

    private Dictionary<string, GameObject> mPanleDic = new Dictionary<string, GameObject>();

    public bool isTest;


    public static UIManager Instance
    {
        get
        {
            // Falls back to a scene search if Instance is used before this component's Awake has
            // run.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            }
            return s_Instance;
        }
    }


    void Awake()
    {
        s_Instance = this;

        // In test mode the object is not kept across scene loads.
        if (!isTest)
        {
            DontDestroyOnLoad(gameObject);
        }
    }



    void Start()
    {
        MakeDictionary();

        if (isTest)
        {
            ShowHidePanel("MainPanel", true,3);
        }
        else
        {
            ShowHidePanel("LoadingPanel", true,3);
        }
    }

    //遍历子物体建立字典
    private void MakeDictionary()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            UIPanel pointer = child.GetComponent<UIPanel>();

            if (pointer != null)
            {
                // Add throws on a duplicate key, so each UIPanel child needs a unique name.
                mPanleDic.Add(child.name, child.gameObject);
            }
        }
    }

    //1.position tween 2.scale tween other: no tween
    public void ShowHidePanel(string panelName, bool showOrHide, int tweenState)
    {
        GameObject panel = null;

        if (!mPanleDic.TryGetValue(panelName, out panel))
        {
            // Names missing from the map are looked up among direct children and then cached, so
            // later calls skip the search.
            Transform childPanel = this.transform.Find(panelName);

            if (childPanel == null)
            {
                Debug.Log("PANEL CanNot  Found:");

                return;
            }

            mPanleDic.Add(panelName, childPanel.gameObject);

            panel = childPanel.gameObject;

        }

        if (showOrHide)
        {
            // Activated first so the tween and the button lookup run on an active object.
            panel.SetActive(showOrHide);

            if (tweenState == 1)
            {
                TweenPosition tweenPos = panel.GetComponent<TweenPosition>();

                if (tweenPos == null)
                {
                    // The panel is left active and its return button untouched.
                    Debug.LogError("null  tween:");

                    return;
                }

                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();

                // The return button is hidden during the show tween and re-enabled after 0.3 s.
                GameObject btnGameObject = HandleBtn(panel.transform, false);

                if (btnGameObject != null)
                {
                    StartCoroutine(WaitTimeHide(btnGameObject, true));
                }
            }
            else if (tweenState == 2)
            {
                TweenScale tweenScale = panel.GetComponent<TweenScale>();

                if (tweenScale == null)
                {
                    return;
                }

                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();

                GameObject btnGameObject = HandleBtn(panel.transform, false);

                if (btnGameObject != null)
                {
                    StartCoroutine(WaitTimeHide(btnGameObject, true));
                }

            }
        }
        else
        {
            if (tweenState == 1)
            {
                TweenPosition tweenPos = panel.GetComponent<TweenPosition>();

                if (tweenPos == null)
                {
                    // With no tween to reverse, the panel is hidden at once.
                    panel.SetActive(false);

                    return;
                }


                tweenPos.PlayReverse();


                // Deactivates the panel 0.3 s later regardless of how long the reverse tween
                // takes.
                StartCoroutine(WaitTimeHide(panel, showOrHide));

                // The return button stays hidden until a later tweened show turns it back on.
                HandleBtn(panel.transform, false);
            }
            else if (tweenState == 2)
            {
                TweenScale tweenScale = panel.GetComponent<TweenScale>();

                if (tweenScale == null)
                {
                    panel.SetActive(false);

                    return;
                }

                tweenScale.PlayReverse();

                StartCoroutine(WaitTimeHide(panel, showOrHide));

                HandleBtn(panel.transform, false);
            }
            else
            {
                // Any other mode hides at once; when showing, any other mode only activates the
                // panel.
                panel.SetActive(false);
            }
        }
    }


    //处理返回按钮
    private GameObject HandleBtn(Transform panelTrans,bool isActive)
    {
        // Sets the button named "BtnReturn" to isActive.
        Transform tempBtn = StringManager.FindChildByName(panelTrans,"BtnReturn");

        if (tempBtn == null)
        {
            return null;
        }

        tempBtn.gameObject.SetActive(isActive);

        return tempBtn.gameObject;
    }

    //防止界面没返回完就切掉了
    IEnumerator WaitTimeHide(GameObject panel,bool isActive)
    {
        // Gives the 0.3 s delay used both for deactivating hidden panels and for re-enabling
        // return buttons.
        yield return new WaitForSeconds(0.3f);

        panel.SetActive(isActive);
    }

}
