using UnityEngine;
using UnityEngine.SceneManagement;

// The loader scene's script: it loads the level that the showroom asked for.
public class LoadLevel : MonoBehaviour {

    public static int levelIndex;

    void Start() {
        SceneManager.LoadSceneAsync(levelIndex);
    }
}
