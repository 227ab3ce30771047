/*
 * On each PlayerDeath reset, sets the world rotation of every listed Transform back to zero; it
 * listens only while enabled.
 */
using UnityEngine;

public class OnPlayerDeathRemoveRotation : MonoBehaviour
{
    [SerializeField]
    Transform[] transforms;

    void OnEnable()
    {
        PlayerDeath.OnReset += ZeroOutEulers;
    }

    void OnDisable()
    {
        PlayerDeath.OnReset -= ZeroOutEulers;
    }

    void ZeroOutEulers()
    {
        foreach (Transform trans in transforms)
        {
            // eulerAngles is in world space, so a child ends up unrotated even under a rotated
            // parent.
            trans.eulerAngles = Vector3.zero;
        }
    }
}
