using System.Linq;
using Assets.Scripts.UI;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Compared with the weighted shares, which ResourceIndicator shows multiplied by 100, so 0.45
    /// appears as 45%.
    /// </summary>
    public const float WinLooseThreshold = 0.45f;

    private WinLoseUI WinLoseUI;

    private BaseTileController[] allTiles;

    private CurrentDateManager currentDateManager;

    private GlobalResourcesManager globalResourcesManager;

    public int PaymentMoneyMin = 7500;
    public int PaymentMoneyMax = 12500;

    public float TotalUndecided;
    public float TotalSceptics;
    public float TotalDisinformed;

    InfoUI infoUI;

    private int lastPaymentDay = 1;

    private void Start()
    {
        this.allTiles = FindObjectsOfType<BaseTileController>();
        this.WinLoseUI = FindObjectOfType<WinLoseUI>();
        this.infoUI = FindObjectOfType<InfoUI>();
        this.currentDateManager = FindObjectOfType<CurrentDateManager>();
        this.globalResourcesManager = FindObjectOfType<GlobalResourcesManager>();

        this.UpdatePercentages();

        FindObjectOfType<InfoUI>().Open();
    }

    private void Update()
    {
        
        // While paused, the help key and payments are skipped. A day change seen during the pause
        // is paid once on the first unpaused frame, however many days passed.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            Debug.Log("Open");
            infoUI.Open();
        }

        var currentDay = this.currentDateManager.CurrentDay;

        if (currentDay != this.lastPaymentDay)
        {
            // Int Random.Range excludes the maximum, so with the defaults each payment is 7500 to
            // 12499.
            this.globalResourcesManager.CurrentMoney += Random.Range(this.PaymentMoneyMin, this.PaymentMoneyMax);
            this.lastPaymentDay = currentDay;
        }
    }

    private void LateUpdate()
    {
        this.UpdatePercentages();
        this.UpdateWinCondition();
    }

    private void UpdateWinCondition()
    {
        // Sceptics are checked first, so if both shares reach the threshold in the same frame the
        // game is lost.
        if (this.TotalSceptics >= WinLooseThreshold)
        {
            this.WinLoseUI.LoseGame();
            Time.timeScale = 0;
        }
        else if (this.TotalDisinformed >= WinLooseThreshold)
        {
            this.WinLoseUI.WinGame();
            Time.timeScale = 0;
        }
    }

    private void UpdatePercentages()
    {
        try
        {
            // Each tile counts in proportion to its population. Tiles of 100 and 300 people with
            // sceptic shares 0.5 and 0.1 give 0.25 times 0.5 plus 0.75 times 0.1, which is 0.2. A
            // map with no population yields 0.
            float totalPopulation = this.allTiles.Sum(tile => tile.TileInfo.TotalPopulation);
            this.TotalUndecided = totalPopulation > 0
                ? this.allTiles.Sum(tile => tile.TileInfo.TotalPopulation / totalPopulation * tile.TileInfo.UndecidedPercentage)
                : 0;

            this.TotalSceptics = totalPopulation > 0
                ? this.allTiles.Sum(tile => tile.TileInfo.TotalPopulation / totalPopulation * tile.TileInfo.SkepticsPercentage)
                : 0;

            this.TotalDisinformed = totalPopulation > 0
                ? this.allTiles.Sum(tile => tile.TileInfo.TotalPopulation / totalPopulation * tile.TileInfo.DisinformedPercentage)
                : 0;
        }
        catch (System.OverflowException)
        {
        }
    }
}
