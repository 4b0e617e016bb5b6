/*
 * Reload loads the scene at build index sceneID, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadScene : MonoBehaviour {
	public int sceneID;
	// Use this for initialization
	void Start () {
	
	}

	public void Reload(){
		SceneManager.LoadScene (sceneID);
	}
}
