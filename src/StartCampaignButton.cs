/*
 * Enables its Button only while a tile is selected, and when pressed opens the campaign dialog for
 * that tile. The Button must be on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

class StartCampaignButton : MonoBehaviour
{
    private Button startCampaignButton;

    private void Start()
    {
        this.startCampaignButton = this.GetComponent<Button>();
        this.UpdateEnabled();
    }

    private void Update()
    {
        this.UpdateEnabled();
    }

    public void StartCampaign()
    {
        FindObjectOfType<NewCampaignUI>().Show(FindObjectOfType<SelectionManager>().SelectedTile);
    }

    private void UpdateEnabled()
    {
        this.startCampaignButton.interactable = FindObjectOfType<SelectionManager>().SelectedTile != null;
    }
}
