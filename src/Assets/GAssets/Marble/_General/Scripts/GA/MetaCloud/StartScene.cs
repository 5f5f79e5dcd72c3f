/*
 * Loads the scene at build index 0 as soon as this component starts.
 */
using UnityEngine;

namespace GA {
    public class StartScene : MonoBehaviour {
        // Use this for initialization
        void Start() {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
    }
}
