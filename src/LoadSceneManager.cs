/*
 * Loads scenes by build index asynchronously, then shows a named panel through UIManager. The full
 * variant then fades the given TweenAlpha in reverse, hides LoadPanel and frees unused memory.
 * Update copies the load progress into LoadProgress while a load runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour {
    public bool isTest;
    private static LoadSceneManager s_Instance;

    private float progress = 0;
    AsyncOperation async = null;
    public static LoadSceneManager Instance
    {
        get
        {
            return s_Instance;
        }
    }
    private void Awake()
    {
        s_Instance = this;
        if (!isTest)
        {
            DontDestroyOnLoad(gameObject);
        }
        
    }
    void Start () {
		
	}
    public void LoadScene(int sceneIndex,string panelName,TweenAlpha alpha,float time)
    {
        StartCoroutine(LoadAsync(sceneIndex, panelName, alpha, time));
    }
  IEnumerator LoadAsync(int sceneIndex, string panelName, TweenAlpha alpha, float time)
    {
        async = SceneManager.LoadSceneAsync(sceneIndex);
        // Yielding the AsyncOperation resumes only once the scene has loaded and activated.
        yield return async;
        UIManager.Instance.ShowHidePanel(panelName, true, 3);
        // Example: time 2 waits 0.2 seconds before the reverse fade and then 2 seconds before
        // LoadPanel is hidden.
        yield return new WaitForSeconds(time*0.1f);
        alpha.PlayReverse();
        yield return new WaitForSeconds(time);
        UIManager.Instance.ShowHidePanel("LoadPanel", false, 3);
        async = null;
        Resources.UnloadUnusedAssets(); //卸载未使用的资源
        System.GC.Collect();  //GC垃圾回收
    }

    public void LoadEasyScene(int sceneIndex, string panelName)
    {
        StartCoroutine(LoadEasyAsync(sceneIndex, panelName));
    }
    public void LoadSceneDirect(int indexScene)
    {
        SceneManager.LoadScene(indexScene);
    }

    IEnumerator LoadEasyAsync(int sceneIndex, string panelName)
    {
        async = SceneManager.LoadSceneAsync(sceneIndex);
        yield return async;
        UIManager.Instance.ShowHidePanel(panelName, true, 3);
        async = null;
    }
    public float LoadProgress
    {
        get
        {
            return progress;
        }
    }
    void Update () {
        if (async!=null)
        {
            // After a load ends, progress keeps the last value read.
            progress = async.progress;
        }
       

    }
}
