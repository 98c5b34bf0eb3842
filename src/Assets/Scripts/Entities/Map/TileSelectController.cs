/*
 * Drives a tile's two overlay sprites: one is tinted by a heatmap colour supplied from outside,
 * the other shows hover or selection state. The hover and selected flags are stored separately,
 * and each update re-renders the selection sprite through one shared method. A click sound plays
 * when the tile becomes selected.
 */
using UnityEngine;

namespace Assets.Scripts.Entities.Map
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class TileSelectController : MonoBehaviour
    {
        // -- serializable properties --

        public SpriteRenderer HeatSpriteRenderrer;
        public SpriteRenderer SelectSpriteRenderrer;

        public Color HoverColor;
        public Color SelectedColor;

        public AudioClip ClickSound;

        public AudioSource Audio;

        // -- private fields --

        private bool isHover;
        private bool isSelected;

        /// <summary>
        /// A null colour hides the heat sprite entirely. A non-null colour shows the sprite and
        /// applies that colour.
        /// </summary>
        public void SetHeatmapColor(Color? color)
        {
            this.HeatSpriteRenderrer.enabled = color != null;

            if (color != null)
            {
                this.HeatSpriteRenderrer.color = color.Value;
            }
        }

        public void UpdateHover(bool newhover)
        {
            this.isHover = newhover;
            this.updateByState();
        }

        public void UpdateSelected(bool newSelected)
        {
            this.isSelected = newSelected;

            this.updateByState();

            // The sound plays only when selection is switched on, and it plays again if an already
            // selected tile is selected once more.
            if (newSelected)
            {
                this.Audio.clip = this.ClickSound;
                this.Audio.Play();
            }
        }

        private void Awake()
        {}

        private void updateByState()
        {
            // Hover takes precedence: a tile that is both hovered and selected shows HoverColor,
            // then falls back to SelectedColor once hover clears.
            if (this.isHover)
            {
                this.SelectSpriteRenderrer.enabled = true;
                this.SelectSpriteRenderrer.color = this.HoverColor;
            }
            else if (this.isSelected)
            {
                this.SelectSpriteRenderrer.enabled = true;
                this.SelectSpriteRenderrer.color = this.SelectedColor;
            }
            else
            {
                this.SelectSpriteRenderrer.enabled = false;
            }
        }
    }
}
