/*
 * Loads scenes and records each chosen or loaded scene name in PlayerPrefs, so LoadLastScene can
 * return to it later; when nothing is saved, it falls back to the default first scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    string targetSceneName;
    string lastSceneString = "TheKnot";
    string firstSceneString = "TheKnot";

    public void SetTargetScene(string name)
    {
        // The name is saved as the last scene now, before LoadTargetScene actually loads it.
        PlayerPrefs.SetString(lastSceneString, name);
        targetSceneName = name;
    }
    public void LoadTargetScene()
    {
        // Does nothing until SetTargetScene has given a name in this instance, because
        // targetSceneName is not persisted.
        if(!string.IsNullOrEmpty(targetSceneName))
        {
            SceneManager.LoadScene(targetSceneName);
        }
    }

    public void ResetStartingScene()
	{
        PlayerPrefs.SetString(lastSceneString, firstSceneString);
	}

    public void RestartScene()
	{
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

    public void LoadScene(string sceneName)
    {
        PlayerPrefs.SetString(lastSceneString, sceneName);
        SceneManager.LoadScene(sceneName);
    }

    public void LoadLastScene()
	{
        print(PlayerPrefs.GetString(lastSceneString, firstSceneString));
        SceneManager.LoadScene(PlayerPrefs.GetString(lastSceneString, firstSceneString));
    }


}
