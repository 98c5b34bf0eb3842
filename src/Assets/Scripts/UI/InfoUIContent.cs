/*
 * Fills the help panel's four text areas when buttons pass an int. The int picks a mechanics text
 * by index, a population class or distribution method whose description comes from
 * DisinformationManager's current lists, or a tile type with a fixed description. Each time the
 * panel is enabled, all four areas reset to the prompt text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class InfoUIContent : MonoBehaviour
    {
        public Text ClassesInfo;
        public Text TilesInfo;

        public string[] MechanicsTexts;
        public Text MediaInfo;

        public Text MechanicsInfo;

        DisinformationManager dismanager;

        public void ShowInfoForMechanics(int mechanicsNumber)
        {
            // The number indexes MechanicsTexts directly, so it must lie within the array set in
            // the inspector.
            this.MechanicsInfo.text = MechanicsTexts[mechanicsNumber];
        }

        public void OnEnable()
        {
            this.MediaInfo.text = this.MechanicsInfo.text = this.TilesInfo.text = this.ClassesInfo.text = "Select type";
        }

        public void ShowInfoForPopulation(int PopulationClassNumber)
        {
            // The int is cast to the enum without a range check. If no definition matches,
            // FirstOrDefault returns null and the ?. sets the text to null.
            var classEnum = (PopulationClass)PopulationClassNumber;

            this.ClassesInfo.text = this.dismanager.CurrentPopulationClasses
                .FirstOrDefault(e => e.RepresentedClass == classEnum)?.Description;
        }

        public void ShowInfoForMedia(int DistributionMethodNumber)
        {
            // Same lookup as for population classes, matched on RepresentedMethod and showing
            // MethodDescription.
            var classEnum = (DistributionMethod)DistributionMethodNumber;

            this.MediaInfo.text = this.dismanager.CurrentAllowedDistributionMethods
                .FirstOrDefault(e => e.RepresentedMethod == classEnum)?.MethodDescription;
        }

        public void ShowInfoForTile(int TileTypeNumber)
        {
            var classEnum = (TileType)TileTypeNumber;

            // None clears the text, and any value outside these cases leaves the previous text in
            // place.
            switch (classEnum)
            {
                case TileType.None:
                    this.TilesInfo.text = string.Empty;
                    break;
                case TileType.City:
                    this.TilesInfo.text =
                        "This tile represents large city. These cities provide many opportunities for employment and enjoyment which draws in more wealthy people.";
                    break;
                case TileType.Field:
                    this.TilesInfo.text =
                        "This tile represents an area with fields, which is populated by argicultural folks.";
                    break;
                case TileType.Forest:
                    this.TilesInfo.text = "This tile repesents a mainly forested area, with a small population.";
                    break;
                case TileType.Meadow:
                    this.TilesInfo.text = "This tile represents an area made mostly of meadows, with only few people living there.";
                    break;
                case TileType.Village:
                    this.TilesInfo.text = "This tile represents a smaller town or a large village. These towns provide some opportunities, yet they are poorer than cities.";
                    break;
                case TileType.Water:
                    this.TilesInfo.text = "Noone lives on water tiles, as humans do not build large complexes under the sea. However, place on land is filling up, so it is expected that people will probably start living here in future expansions.";
                    break;
            }
        }

        

        private void Awake()
        {
            this.dismanager = FindObjectOfType<DisinformationManager>();
        }
    }
}
