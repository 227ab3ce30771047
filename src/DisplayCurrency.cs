/*
 * Shows the integer stored under the "Currency" key in the Text on this object, or 0 if the key is
 * unset. It reads the value again every frame, so changes appear at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCurrency : MonoBehaviour
{
    Text coinText;

    void Awake()
    {
        coinText = GetComponent<Text>();
    }

    void Update()
    {
        coinText.text = PlayerPrefs.GetInt("Currency", 0).ToString();
    }
}
