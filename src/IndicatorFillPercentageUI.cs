/*
 * Draws RepresentedValue as a partly filled bar by padding a RectMask2D so that only that fraction
 * of the rectangle stays visible. It recomputes every frame, so outside writes to the value show
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorFillPercentageUI : MonoBehaviour
{
    public float RepresentedValue;

    public FillOrientation Orientation;

    private RectMask2D mask;

    void Start()
    {
        this.mask = GetComponent<RectMask2D>();
        this.UpdateFillPercentage();
    }

    void Update()
    {
        this.UpdateFillPercentage();
    }

    private void UpdateFillPercentage()
    {
        var rectMe = this.transform as RectTransform;

        // Padding is ordered left, bottom, right, top, and only the side opposite the fill's start
        // is padded. For example, width 200 and value 0.25 with LeftToRight pads the right side by
        // 150, leaving the left 50 visible.
        this.mask.padding = new Vector4(
            this.Orientation == FillOrientation.RightToLeft ? rectMe.rect.width * (1f - this.RepresentedValue) : 0,
            this.Orientation == FillOrientation.TopToBottom ? rectMe.rect.height * (1f - this.RepresentedValue) : 0,
            this.Orientation == FillOrientation.LeftToRight ? rectMe.rect.width * (1f - this.RepresentedValue) : 0,
            this.Orientation == FillOrientation.BottomToTop ? rectMe.rect.height * (1f - this.RepresentedValue) : 0);
    }
}
