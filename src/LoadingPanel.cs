/*
 * Waits 3.3 seconds after Start, then asks LoadSceneManager to load "MainPanel", passing 1 as the
 * first argument.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanel : MonoBehaviour {
	void Start () {
        LoadGameMainScene();
	}
	
	void Update () {
		
	}

    void LoadGameMainScene() {
        StartCoroutine(WaitChangeScene());
    }
    IEnumerator WaitChangeScene() {
        yield return new WaitForSeconds(3.3f);
        LoadSceneManager.Instance.LoadEasyScene(1, "MainPanel");
    }
}
