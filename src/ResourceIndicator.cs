/*
 * Bar with a text label. Callers set CurrentValue or the fill values, and Update copies the text
 * into ResourceText every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResourceIndicator : MonoBehaviour
{
	public IndicatorFillPercentageUI MainIndicator;
	public IndicatorFillPercentageUI SecondaryIndicator;
	public Text ResourceText;
	public string CurrentValue;

	private void Start()
	{
		if (this.ResourceText != null)
		{
			this.ResourceText.text = this.CurrentValue;
		}
	}

	private void Update()
	{
		if (this.ResourceText != null)
		{
			this.ResourceText.text = this.CurrentValue;
		}
	}

	public void SetPercentageValue(float percentage)
	{
		// The fraction becomes a whole percent using Math.Round's default round-to-even, so 0.456
		// gives 46% and 0.125 gives 12%.
		var number = (int)Math.Round(percentage * 100);
		this.CurrentValue = number.ToString() + "%";
		if (this.MainIndicator != null)
		{
			this.MainIndicator.RepresentedValue = percentage;
		}
		if (this.SecondaryIndicator != null)
		{
			// Shows a single value, so any secondary fill left by SetPopulationPercentages is
			// cleared.
			this.SecondaryIndicator.RepresentedValue = 0;
		}
	}

	/// <summary>
	/// Sets only the two fills; the text keeps whatever CurrentValue already held.
	/// </summary>
	public void SetPopulationPercentages(float disinformed, float sceptics)
	{
		if (this.MainIndicator != null)
		{
			this.MainIndicator.RepresentedValue = disinformed;
		}
		if (this.SecondaryIndicator != null)
		{
			this.SecondaryIndicator.RepresentedValue = sceptics;
		}
	}
}
