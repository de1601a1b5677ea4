using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene after a delay. It lives on its own DontDestroyOnLoad object, so the delay runs
/// whatever happens to the page that asked for it.
/// </summary>
public class Loading : MonoBehaviour
{
    public string scene;
    public float delay;

    public static void Create(string scene, float delay = 0)
    {
        var go = new GameObject("Loading");
        DontDestroyOnLoad(go);
        var loading = go.AddComponent<Loading>();
        loading.scene = scene;
        loading.delay = delay;
    }

    IEnumerator Start()
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(scene);
        Destroy(gameObject);
    }
}
