/*
 * Loads the scene with the build index stored in level when load is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneLoad : MonoBehaviour {
    public int level;

    public void load() {

        SceneManager.LoadScene(level);
    }
}
