/*
 * Offers one public call that erases every stored PlayerPrefs entry.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour
{
    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
