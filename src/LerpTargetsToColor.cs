/*
 * Starts a colour fade on every listed LerpToTargetColor at once. Each target fades either to its
 * own colour or to that colour with a shared alpha, which defaults to 0.75 and is changed through
 * SetTargetAlpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

public class LerpTargetsToColor : MonoBehaviour
{
    [SerializeField]
    LerpToTargetColor[] lerpToTargetColors;
    float targetAlpha;

    public LerpTargetsToColor()
    {
        targetAlpha = 0.75f;
    }

    public void LerpAllTargets()
    {
        foreach (LerpToTargetColor target in lerpToTargetColors)
        {
            target.LerpToTarget();
        }
    }

    public void SetTargetAlpha(float value)
    {
        targetAlpha = value;
    }

    public void LerpAllTargetsToAlpha()
    {
        foreach (LerpToTargetColor target in lerpToTargetColors)
        {
            // The alpha is written into each target's stored colour, so later calls to
            // LerpAllTargets keep it.
            target.LerpToTargetWithAlpha(targetAlpha);
        }
    }
}
