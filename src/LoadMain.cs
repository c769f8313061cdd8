/*
 * Begins loading the scene named by sceneName in the background and keeps the returned operation
 * public so other code can poll it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class LoadMain : MonoBehaviour {

	public AsyncOperation sceneLoadASyncOperation;
	bool activateSceneWhenDone = false;
	bool sceneDoneLoading = false;
	public string sceneName = "01 Main";
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void loadScene(){

		// Single mode unloads all currently open scenes when the new one activates.
		sceneLoadASyncOperation = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Single);
		Debug.Log ("loading scene " + sceneName);
	}


}
