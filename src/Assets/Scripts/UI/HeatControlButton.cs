/*
 * Button handler that switches the tile heat map on or off in its master mode.
 */
using Assets.Scripts.Entities.TileControl;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class HeatControlButton : MonoBehaviour
    {
        public TileHeatMapper TileHeatMapper;

        public void ShowHeat()
        {
            this.TileHeatMapper.ToggleHeat(TileHeatMapper.HeatmapType.MasterHeatmap);
        }

        /// <summary>
        /// Any TileHeatMapper set in the inspector is replaced by the first one found in the scene.
        /// </summary>
        private void Awake()
        {
            this.TileHeatMapper = FindObjectOfType<TileHeatMapper>();
        }
    }
}
