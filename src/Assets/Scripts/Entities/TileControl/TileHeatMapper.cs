/*
 * Colours every tile under this object by its population split. Awake pairs each child's tile data
 * controller with its selection overlay. Start switches the master heatmap on, ToggleHeat flips
 * between a heatmap type and None, and Update recolours all tiles each frame while a heatmap is
 * active. Each colour blends toward the max colour of whichever group, disinformed or skeptic,
 * holds the larger share.
 */
using Assets.Scripts.Entities.Map;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Entities.TileControl
{
    public class TileHeatMapper : MonoBehaviour
    {
        // -- serialized properties --
        public HeatMapConfig HeatmapConfig;

        // -- private fields --
        private HeatmapType currentHeatmapType;

        /// <summary>
        /// Built once in Awake, so tiles added as children afterwards are never coloured.
        /// </summary>
        private Tuple<BaseTileController, TileSelectController>[] tiles;

        public enum HeatmapType
        {
            None,
            MasterHeatmap
        }

        [Serializable]
        public struct HeatMapConfig
        {
            public Color Master_DisinformedMax;
            public Color Master_DisinformedMin;

            public Color Master_SkepticsMax;
            public Color Master_SkepticsMin;

            public Color Master_Undecided;
            public float Master_UndecidedTreshold;
        }

        public void Start()
        {
            ToggleHeat(HeatmapType.MasterHeatmap);
        }

        internal void ToggleHeat(HeatmapType newType)
        {
           // Choosing the active type turns the map off. The field starts as None, so Start's call
           // enables MasterHeatmap, and a second ToggleHeat(MasterHeatmap) returns it to None.
           this.currentHeatmapType = (newType == this.currentHeatmapType)?
                HeatmapType.None: newType;

            for (int i = 0; i < tiles.Length; i++)
            {
                var element = tiles[i];

                if (this.currentHeatmapType== HeatmapType.None)
                {
                    element.Item2.SetHeatmapColor(null);
                }
                else
                {
                    element.Item2.SetHeatmapColor(this.getColorForTile(element));
                }
            }
        }

        void Awake()
        {
            var _tiles = new List<Tuple<BaseTileController, TileSelectController>>();

            // Only direct children are scanned, and a child missing either component is skipped.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                var child = this.transform.GetChild(i);

                var tileController = child.GetComponent<BaseTileController>();
                if (tileController == null)
                {
                    continue;
                }

                var tileSelectController = child.GetComponent<TileSelectController>();
                if (tileSelectController == null)
                {
                    continue;
                }

                _tiles.Add(Tuple.Create(tileController, tileSelectController));
            }

            tiles = _tiles.ToArray();
        }

        Color getColorForTile(Tuple<BaseTileController, TileSelectController> tile)
        {

            switch (this.currentHeatmapType)
            {
                case HeatmapType.MasterHeatmap:
                    var info = tile.Item1.TileInfo;
                    // Tiles with zero population get Color.clear instead of a blend.
                    if (info.TotalPopulation == 0)
                    {
                        return Color.clear;
                    }

                    // Equal shares fall through to the skeptics branch.
                    if (info.DisinformedPercentage > info.SkepticsPercentage)
                    {

                        // When the undecided share exceeds the threshold, the blend starts from
                        // the undecided colour instead of the group's min colour.
                        var anyUndecided = info.UndecidedPercentage > HeatmapConfig.Master_UndecidedTreshold;

                        var c1 = anyUndecided ? HeatmapConfig.Master_Undecided : HeatmapConfig.Master_DisinformedMin;

                        // Color.Lerp clamps t to 0..1, so shares are read as fractions: 0.75
                        // disinformed gives a colour three quarters of the way from c1 to
                        // DisinformedMax.
                        return Color.Lerp(c1, HeatmapConfig.Master_DisinformedMax, (float)info.DisinformedPercentage);
                    }
                    else
                    {
                        var anyUndecided = info.UndecidedPercentage > HeatmapConfig.Master_UndecidedTreshold;

                        var c1 = anyUndecided ? HeatmapConfig.Master_Undecided : HeatmapConfig.Master_SkepticsMin;

                        return Color.Lerp(c1, HeatmapConfig.Master_SkepticsMax, (float)info.SkepticsPercentage);
                    }

                default:
                    return Color.clear;
            }
        }

        void Update()
        {
            // With None, the overlays stay hidden as ToggleHeat left them.
            if (this.currentHeatmapType == HeatmapType.None)
            {
                return;
            }

            for (int i = 0; i < tiles.Length; i++)
            {
                var element = tiles[i];

                element.Item2.SetHeatmapColor(this.getColorForTile(element));
            }
        }
    }
}
