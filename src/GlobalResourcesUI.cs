/*
 * Copies money, day, nation response and the GameManager's population totals into the on-screen
 * indicators every frame. Each indicator is optional, and one left unassigned is skipped.
 */
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

public class GlobalResourcesUI : MonoBehaviour
{
	public ResourceIndicator MoneyIndicator;
	public ResourceIndicator NationResponseIndicator;
	public ResourceIndicator CurrentDayIndicator;

	public ResourceIndicator GlobalUndecidedIndicator;
	public ResourceIndicator GlobalDisinformedIndicator;
	public ResourceIndicator GlobalScepticsIndicator;
	public ResourceIndicator GlobalPopulationIndicator;

	private GlobalResourcesManager globalResourcesManager;
	private CurrentDateManager currentDateManager;

	private GameManager currentGameManager;

	/// <summary>
	/// The managers are found by type once here, and UpdateUI runs straight away so the indicators
	/// hold values from the start.
	/// </summary>
	private void Start()
	{
		this.globalResourcesManager = FindObjectOfType<GlobalResourcesManager>();
		this.currentDateManager = FindObjectOfType<CurrentDateManager>();
		this.currentGameManager = FindObjectOfType<GameManager>();

		this.UpdateUI();
	}

	private void Update()
	{
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		if (this.MoneyIndicator != null)
		{
			// "C0" with the en-US culture gives a dollar sign, group separators and no decimals,
			// so 12500 shows as $12,500 in any player locale.
			this.MoneyIndicator.CurrentValue = this.globalResourcesManager.CurrentMoney.ToString("C0", CultureInfo.GetCultureInfo("en-US"));
		}
		if (this.NationResponseIndicator != null)
		{
			this.NationResponseIndicator.SetPercentageValue(this.globalResourcesManager.NationResponse);
		}
		if (this.CurrentDayIndicator != null)
		{
			this.CurrentDayIndicator.CurrentValue = this.currentDateManager.CurrentDay.ToString();
		}
		if (this.GlobalUndecidedIndicator != null)
		{
			this.GlobalUndecidedIndicator.SetPercentageValue(this.currentGameManager.TotalUndecided);
		}

		if (this.GlobalDisinformedIndicator != null)
		{
			this.GlobalDisinformedIndicator.SetPercentageValue(this.currentGameManager.TotalDisinformed);
		}

		if (this.GlobalScepticsIndicator != null)
		{
			this.GlobalScepticsIndicator.SetPercentageValue(this.currentGameManager.TotalSceptics);
		}

		if (this.GlobalPopulationIndicator != null)
		{
			// The population bar takes two values: the disinformed share drives the main fill and
			// the sceptic share drives the secondary fill.
			this.GlobalPopulationIndicator.SetPopulationPercentages(this.currentGameManager.TotalDisinformed, this.currentGameManager.TotalSceptics);
		}
	}
}
