using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A build icon whose image fills as the build time passes.
/// </summary>
public class ImageFill : MonoBehaviour
{
    public float buildTime;
    [SerializeField] private Image image;

    public void SetImage(Sprite sprite)
    {
        this.image.sprite = sprite;
    }

    /// <summary>
    /// Fills the share of buildTime already built: 15 s left of 60 fills three quarters.
    /// </summary>
    public void SetCurrentFill(float secondsLeft)
    {
        this.image.fillAmount = (this.buildTime - secondsLeft) / this.buildTime;
    }
}
