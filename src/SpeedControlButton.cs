/*
 * Speed button that sets Time.timeScale to its own value. It is highlighted only while the current
 * scale exactly equals that value, so a dialog's pause unhighlights buttons set to other speeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedControlButton : MonoBehaviour
{
    public float RepresentedTimeScale;
    public Color SelectedColor;
    public Color DefaultColor;
    public Image ButtonImage;

    private void Start()
    {
        this.UpdateUI();
    }

    private void Update()
    {
        this.UpdateUI();
    }

    public void OnPressed()
    {
        Time.timeScale = RepresentedTimeScale;
    }

    private void UpdateUI()
    {
        this.ButtonImage.color = Time.timeScale == this.RepresentedTimeScale ? this.SelectedColor : this.DefaultColor;
    }
}
