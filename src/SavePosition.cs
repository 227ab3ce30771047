/*
 * Persists this object's 2D position as JSON in PlayerPrefs, keyed by active scene, object name
 * and "Position". Awake restores any saved value and Update rewrites it every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavePosition : MonoBehaviour
{
    string positionString = "Position";

    private void Awake()
    {
        this.SetPosition();
    }

    private void SetPosition()
    {
        string tempPosString = PlayerPrefs.GetString(SceneManager.GetActiveScene().name + this.gameObject.name + this.positionString, string.Empty);
        if (!string.IsNullOrEmpty(tempPosString))
        {
            Vector2 tempVector = JsonUtility.FromJson<Vector2>(tempPosString);
            // Assigning a Vector2 to position sets z to 0; only x and y are saved.
            transform.position = tempVector;
        }
    }

    private void Update()
    {
        UpdateJson();
    }

    void UpdateJson()
    {
        Vector2 newPos = transform.position;
        string targetPos = JsonUtility.ToJson(newPos);
        PlayerPrefs.SetString(SceneManager.GetActiveScene().name + this.gameObject.name + this.positionString, targetPos);
    }
}
