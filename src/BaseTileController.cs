/*
 * Holds one map tile's state and grows its population every frame. GenerateInitialTileInfo fills
 * six population groups with random sizes and opinion shares. Update then applies births and
 * deaths to each group, scaled by frame time. Hover and selection calls go to the
 * TileSelectController on the same object, and the selected tile is recorded in a SelectionManager
 * looked up at Start. TileNeighbours lists the adjacent tiles, TileInfo derives
 * population-weighted shares from its groups, and PopulationGroup keeps each group's count and its
 * disinformed and sceptic fractions.
 */
using Assets.Scripts.Entities.Map;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The required TileSelectController receives every hover and selection change made through this
/// tile.
/// </summary>
[RequireComponent(typeof(TileSelectController))]
public class BaseTileController : MonoBehaviour
{
    /// <summary>
    /// TileNeighbours.GetAllNeighbours filters on this value, and TileSelector uses the first
    /// selected tile's type to choose ambient audio.
    /// </summary>
    public TileType Type;

    /// <summary>
    /// The base GenerateInitialTileInfo replaces this whole object, so references to an earlier
    /// TileInfo stop tracking the tile after that call.
    /// </summary>
    public TileInfo TileInfo;

    /// <summary>
    /// A slot is null where no tile exists in that direction, so any walk over neighbours has to
    /// tolerate gaps.
    /// </summary>
    public TileNeighbours Neighbours;
    /// <summary>
    /// Cached in Awake so hover and selection calls can reach it without a component lookup each
    /// time.
    /// </summary>
    private TileSelectController tileSelect;
    /// <summary>
    /// Assigned only in Start, so UpdateIsSelected needs Start to have run first.
    /// </summary>
    private SelectionManager selectionManager;

    [Tooltip("How many disinformed is converted to skeptic per one day and one skeptic")]
    public float ConvertDisinformedToSkepticPerDay = 0f;
    [Tooltip("How many disinformed is converted to undecided per one day and one skeptic")]
    public float ConvertDisinformedToUndecidedPerDay = 0f;
    [Tooltip("How many undecided is converted to skeptic per one day and one skeptic")]
    public float ConvertUndecidedToSkepticPerDay = 0f;

    /// <summary>
    /// Uses the null-conditional operator, so the call does nothing if no TileSelectController was
    /// found.
    /// </summary>
    public void UpdateHover(bool newSelected)
    {
        tileSelect?.UpdateHover(newSelected);
    }

    /// <summary>
    /// On deselect, SelectedTile is cleared only if it still points at this tile. When a group A,
    /// B, C is selected in that order, SelectedTile ends as C. Deselecting A or B then leaves it
    /// alone, and only C clears it.
    /// </summary>
    public void UpdateIsSelected(bool newSelected)
    {
        tileSelect?.UpdateSelected(newSelected);

        if (newSelected)
        {
            selectionManager.SelectedTile = this;
        }
        else if (selectionManager.SelectedTile == this)
        {
            selectionManager.SelectedTile = null;
        }
    }

    /// <summary>
    /// Each group gets disinformed and sceptic shares drawn from 0 to 0.1, so its undecided share
    /// starts at 0.8 or more. Its size is an integer from 10000 up to but not including 30000.
    /// </summary>
    public virtual void GenerateInitialTileInfo()
    {
        // All six groups share these two rates. Births exceed deaths, so the net rate of about
        // 1.676e-05 makes every group grow slowly.
        float deathPer  = 2.8806848e-05f;
        float bornPer   = 4.556813e-05f;

        this.TileInfo = new TileInfo();
        this.TileInfo.DestituteClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.DestituteClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.DestituteClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.DestituteClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.DestituteClass.BornPercentagePerDay = bornPer;

        this.TileInfo.EmergingCosmopolitanClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.EmergingCosmopolitanClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.EmergingCosmopolitanClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.EmergingCosmopolitanClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.EmergingCosmopolitanClass.BornPercentagePerDay = bornPer;

        this.TileInfo.EstabilishedMiddleClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.EstabilishedMiddleClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.EstabilishedMiddleClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.EstabilishedMiddleClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.EstabilishedMiddleClass.BornPercentagePerDay = bornPer;

        this.TileInfo.LocalConnectionsClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.LocalConnectionsClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.LocalConnectionsClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.LocalConnectionsClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.LocalConnectionsClass.BornPercentagePerDay = bornPer;

        this.TileInfo.ThreatenedClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.ThreatenedClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.ThreatenedClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.ThreatenedClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.ThreatenedClass.BornPercentagePerDay = bornPer;

        this.TileInfo.TraditionalWorkingClass.DisinformedPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.TraditionalWorkingClass.ScepticPercentage = UnityEngine.Random.Range(0.0f, 0.1f);
        this.TileInfo.TraditionalWorkingClass.NumberOfPeople = UnityEngine.Random.Range(10000, 30000);
        this.TileInfo.TraditionalWorkingClass.DeathsPercentagePerDay = deathPer;
        this.TileInfo.TraditionalWorkingClass.BornPercentagePerDay = bornPer;
    }

    /// <summary>
    /// Protected and virtual so tile subclasses can extend it. It caches the selection component
    /// before any hover or select call arrives.
    /// </summary>
    protected virtual void Awake()
    {
        this.tileSelect = this.GetComponent<TileSelectController>() ;
    }

    private void Start()
    {
        this.selectionManager = FindObjectOfType<SelectionManager>() ;
    }

    // Update is called once per frame
    void Update()
    {
        // A tile with no people, such as a water tile whose groups are all zero, skips the growth
        // step.
        if (this.TileInfo.TotalPopulation == 0) 
        {
            return;
        }

        // The per-day rates are multiplied by this frame time in seconds, so they act as rates per
        // second of play.
        float deltaTime = UnityEngine.Time.deltaTime;
        this.TileInfo.DestituteClass.SolveBornsAndDeaths(deltaTime);
        this.TileInfo.EmergingCosmopolitanClass.SolveBornsAndDeaths(deltaTime);
        this.TileInfo.EstabilishedMiddleClass.SolveBornsAndDeaths(deltaTime);
        this.TileInfo.LocalConnectionsClass.SolveBornsAndDeaths(deltaTime);
        this.TileInfo.ThreatenedClass.SolveBornsAndDeaths(deltaTime);
        this.TileInfo.TraditionalWorkingClass.SolveBornsAndDeaths(deltaTime);
    }

    private void LateUpdate()
    {
    }
}

[Serializable]
public struct TileNeighbours
{
    public BaseTileController TopLeft;
    public BaseTileController TopRight;

    public BaseTileController MiddleLeft;
    public BaseTileController MiddleRight;

    public BaseTileController BottomLeft;
    public BaseTileController BottomRight;

    /// <summary>
    /// Yields lazily, in the fixed order TopLeft, TopRight, MiddleLeft, MiddleRight, BottomLeft,
    /// BottomRight. Null slots are skipped, and when onlyOfType is given, tiles of other types are
    /// skipped too.
    /// </summary>
    public IEnumerable<BaseTileController> GetAllNeighbours(TileType? onlyOfType = null) {
        if (TopLeft != null && (!onlyOfType.HasValue || TopLeft.Type == onlyOfType.Value))
        {
            yield return TopLeft;
        }
        if (TopRight != null && (!onlyOfType.HasValue || TopRight.Type == onlyOfType.Value))
        {
            yield return TopRight;
        }
        if (MiddleLeft != null && (!onlyOfType.HasValue || MiddleLeft.Type == onlyOfType.Value))
        {
            yield return MiddleLeft;
        }
        if (MiddleRight != null && (!onlyOfType.HasValue || MiddleRight.Type == onlyOfType.Value))
        {
            yield return MiddleRight;
        }
        if (BottomLeft != null && (!onlyOfType.HasValue || BottomLeft.Type == onlyOfType.Value))
        {
            yield return BottomLeft;
        }
        if (BottomRight != null && (!onlyOfType.HasValue || BottomRight.Type == onlyOfType.Value))
        {
            yield return BottomRight;
        }
    }
}

[Serializable]
public class TileInfo
{
    /// <summary>
    /// Each group is rounded before summing, so groups of 10000.4 and 20000.6 give 10000 + 20001 =
    /// 30001. The value is recomputed on every read.
    /// </summary>
    public int TotalPopulation => AllPopulationGroups.Sum((group) => Mathf.RoundToInt(group.NumberOfPeople));
    /// <summary>
    /// Population-weighted mean of the group shares. For example, 10000 people at 0.1 and 30000 at
    /// 0.05 give 0.25 × 0.1 + 0.75 × 0.05 = 0.0625. The guard returns 0 for an empty tile instead
    /// of dividing by zero.
    /// </summary>
    public float DisinformedPercentage 
    {
        get 
        {
            if (this.TotalPopulation <= 0) 
            {
                return 0.0f;
            }

            return AllPopulationGroups.Sum((group) => ((float)group.NumberOfPeople / this.TotalPopulation) * group.DisinformedPercentage);
        }
    }
    /// <summary>
    /// Weighted the same way, from each group's undecided share, which is derived rather than
    /// stored.
    /// </summary>
    public float UndecidedPercentage
    {
        get
        {
            if (this.TotalPopulation <= 0) 
            {
                return 0.0f;
            }

            return AllPopulationGroups.Sum((group) => ((float)group.NumberOfPeople / this.TotalPopulation) * group.UndecidedPercentage);
        }
    }

    /// <summary>
    /// Weighted the same way, from each group's ScepticPercentage.
    /// </summary>
    public float SkepticsPercentage
    {
        get
        {
            if (this.TotalPopulation <= 0) 
            {
                return 0.0f;
            }

            return AllPopulationGroups.Sum((group) => ((float)group.NumberOfPeople / this.TotalPopulation) * group.ScepticPercentage);
        }
    }

    public PopulationGroup EstabilishedMiddleClass = new PopulationGroup(PopulationClass.EstabilishedMiddleClass);
    public PopulationGroup EmergingCosmopolitanClass = new PopulationGroup(PopulationClass.EmergingCosmopolitanClass);
    public PopulationGroup TraditionalWorkingClass = new PopulationGroup(PopulationClass.TraditionalWorkingClass);
    public PopulationGroup LocalConnectionsClass = new PopulationGroup(PopulationClass.LocalConnectionsClass);
    public PopulationGroup ThreatenedClass = new PopulationGroup(PopulationClass.ThreatenedClass);
    public PopulationGroup DestituteClass = new PopulationGroup(PopulationClass.DestituteClass);

    /// <summary>
    /// A new array is built on every read, but it holds the same group objects. Changing a group
    /// through this array changes the tile itself.
    /// </summary>
    public PopulationGroup[] AllPopulationGroups => new PopulationGroup[]
    {
        EstabilishedMiddleClass,
        EmergingCosmopolitanClass,
        TraditionalWorkingClass,
        LocalConnectionsClass,
        ThreatenedClass,
        DestituteClass,
    };
}

/// <summary>
/// Shares are fractions of the group. NumberOfPeople is a float, so the tiny per-frame growth can
/// accumulate.
/// </summary>
[Serializable]
public class PopulationGroup
{
    public PopulationClass PopulationClass;

    public float DisinformedPercentage;
    public float DeathsPercentagePerDay = 0.00f;
    public float BornPercentagePerDay = 0.00f;
    public float ScepticPercentage;
    public float NumberOfPeople = 25000;

    public PopulationGroup()
    {
    }

    public PopulationGroup(PopulationClass populationClass)
    {
        this.PopulationClass = populationClass;
    }

    /// <summary>
    /// The remainder after the other two shares. For example, 0.05 disinformed and 0.08 sceptic
    /// leave 0.87 undecided.
    /// </summary>
    public float UndecidedPercentage => 1.0f - this.DisinformedPercentage - this.ScepticPercentage;

    /// <summary>
    /// For example, N = 20000 with the generated rates over a 0.02 s frame gives a delta of about
    /// 0.0067 people. The count is floored at zero. When the population grows, the disinformed and
    /// sceptic shares are rescaled by old size over new size, so their head counts stay fixed and
    /// all newcomers count as undecided.
    /// </summary>
    internal void SolveBornsAndDeaths(float elapsedTime) 
    {
        float prevPopulation = NumberOfPeople;

        // Number of disinformed decreases by itself if births are negative.
        var popDelta = NumberOfPeople * (BornPercentagePerDay - DeathsPercentagePerDay) * elapsedTime * 1;
        NumberOfPeople = Mathf.Max(0, NumberOfPeople + popDelta);
        if (popDelta > 0) {
            // This runs only when popDelta is positive, so NumberOfPeople is already larger than
            // the old count and never zero here.
            DisinformedPercentage = (DisinformedPercentage * prevPopulation) / NumberOfPeople;
            ScepticPercentage = (ScepticPercentage * prevPopulation) / NumberOfPeople;
        }
    }
}
