/*
 * Dialog for starting a campaign from a tile. Show stores the tile, pauses the game and lists the
 * topic buttons. Each pick of topic, distribution method or target class refreshes the price and
 * the start button's state. Starting builds a Campaign, hands it to CampaignManager, charges the
 * price and closes the dialog, restoring the earlier speed.
 */
using System.Linq;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

public class NewCampaignUI : MonoBehaviour
{
    public Text ClassDescription;

    public GameObject DialogObject;

    public Text MethodDescription;

    public Text TopicDescription;
    public Button StartCampaignButton;
    public Text CampaignPrice;

    public Button[] CampaignButtons;
    public Text[] CampaignTexts;
    

    
    private CampaignManager campaignManager;
    
    private BaseTileController campaignStart;
    private DisinformationManager disinfoManager;
    private float originalOpenTimeScale;
    
    private PopulationClassDefinition selectedClass;
    private CampaignDistributionMethod selectedMethod;
    private CampaignTopic selectedTopic;

    /// <summary>
    /// The price label's text, captured in Awake and used as a format string whose {0} receives
    /// either nothing or the price phrase.
    /// </summary>
    private string originalText;

    public void Close()
    {
        Time.timeScale = originalOpenTimeScale;
        this.DialogObject.SetActive(false);
    }

    public void OnTopicDropdownSelected(Dropdown dropdown)
    {
        // The dropdown's selected index maps to a topic through GetTopic, the same way the topic
        // buttons do.
        this.selectedTopic = GetTopic(dropdown.value);
        this.updateData();
    }

    public void Show(BaseTileController sender)
    {
        this.campaignStart = sender;
        this.Open();
    }

    public void ShowInfoForTopic(int topicNumber)
    {
        this.selectedTopic = GetTopic(topicNumber);

        // A topic shows its MethodDescription here, while the method and class picks below show
        // only a name.
        this.TopicDescription.text = this.selectedTopic?.MethodDescription;
        this.updateData();
    }

    public void ShowInfoForMedia(int DistributionMethodNumber)
    {
        // The int is cast to DistributionMethod. If no definition matches, the selection becomes
        // null and the start button stays disabled.
        var classEnum = (DistributionMethod)DistributionMethodNumber;

        this.selectedMethod = this.disinfoManager.CurrentAllowedDistributionMethods
            .FirstOrDefault(e => e.RepresentedMethod == classEnum);

        this.MethodDescription.text = this.selectedMethod?.MethodName;
        this.updateData();
    }

    public void ShowInfoForPopulation(int PopulationClassNumber)
    {
     var classEnum = (PopulationClass)PopulationClassNumber;

        this.selectedClass = this.disinfoManager.CurrentPopulationClasses
            .FirstOrDefault(e => e.RepresentedClass == classEnum);



        this.ClassDescription.text = this.selectedClass?.Name;
        this.updateData();
    }

    public void StartCampaign()
    {
        this.startCampaign();
    }

    private void Awake()
    {
        this.disinfoManager = FindObjectOfType<DisinformationManager>();
        this.campaignManager = FindObjectOfType<CampaignManager>();
        this.DialogObject.SetActive(false);

        this.originalText = CampaignPrice.text;
        this.CampaignPrice.text = string.Format(this.originalText, "");

        
    }

    private void Open()
    {
        this.originalOpenTimeScale = Time.timeScale;
        Time.timeScale = 0;

        // Button i shows the topic that GetTopic(i) returns and is disabled when there is none.
        // CampaignTexts needs at least as many entries as CampaignButtons.
        for (int i = 0; i < CampaignButtons.Length; i++)
        {
            var button = this.CampaignButtons[i];
            var campaignText = this.CampaignTexts[i];

            var campaignTopic = this.GetTopic(i);
            button.interactable = campaignTopic != null;
            campaignText.text = campaignTopic?.MethodName;
        }
        // Earlier choices are cleared on each opening, so updateData keeps the start button
        // disabled until all three are picked again.
        this.selectedClass = null;
        this.selectedMethod = null;
        this.selectedTopic = null;

        this.TopicDescription.text = ClassDescription.text = MethodDescription.text = string.Empty;
        this.updateData();
        this.DialogObject.SetActive(true);
    }

    private void startCampaign()
    {
        // The three selections are read without null checks here. updateData enables the start
        // button only once all three are set and affordable.
        var campaign = new Campaign
        {
            CampaignCenter = this.campaignStart,
            DistributionMethod = this.selectedMethod,
            Topic = this.selectedTopic,
            TargetClass = this.selectedClass.RepresentedClass
        };

        this.campaignManager.StartCampaign(campaign);

        var globalresource = FindObjectOfType<GlobalResourcesManager>();
        // The price uses the same formula as updateData, and the money is taken after
        // CampaignManager has the campaign.
        globalresource.CurrentMoney -= Mathf.RoundToInt(this.selectedTopic.CampaignPrice* this.selectedMethod.CampaignCoeficient * this.selectedClass.CampaignCoeficient);

        this.Close();
    }

    private void Update()
    {
        // The help panel, drawn over this dialog, takes Escape first.
        if (Input.GetKeyUp(KeyCode.Escape) && this.DialogObject.activeSelf && !FindObjectOfType<InfoUI>().UI.gameObject.activeSelf)
        {
            this.Close();
        }
    }

    private void updateData()
    {
        Debug.Log("Update data");
        if ((this.selectedTopic == null) || (this.selectedMethod == null) || (this.selectedClass == null))
        {
            this.CampaignPrice.text = string.Format(this.originalText, "");
            this.StartCampaignButton.interactable = false;
            return;
        }

        // The topic price is multiplied by both coefficients and rounded to the nearest int, so
        // 1000 times 1.5 times 0.8 gives 1200.
        var price = Mathf.RoundToInt(this.selectedTopic.CampaignPrice * this.selectedMethod.CampaignCoeficient * this.selectedClass.CampaignCoeficient);
        var moneyAvailable = FindObjectOfType<GlobalResourcesManager>().CurrentMoney;

        // A price equal to the available money is allowed. Only a higher price disables the button
        // and adds the too-expensive note.
        if (price > moneyAvailable)
        {
            this.StartCampaignButton.interactable = false;
            this.CampaignPrice.text = string.Format(this.originalText, string.Format(" for {0} - Too expensive! $", price));
            return;
        }

        this.CampaignPrice.text = string.Format(this.originalText, "");
        this.StartCampaignButton.interactable = true;
        this.CampaignPrice.text = string.Format(this.originalText, string.Format(" for {0} $", price));
    }

    /// <summary>
    /// Indices run first through the campaign topics of EventManager.LastEvent and then continue
    /// into CurrentAllowedTopics. With two event topics and three allowed topics, indices 0 and 1
    /// are event topics, 2 to 4 are allowed topics 0 to 2, and 5 or more give null.
    /// </summary>
    private CampaignTopic GetTopic(int index)
    {
        var newsTopics = this.disinfoManager.CurrentAllowedTopics;
        var activeEvent = FindObjectOfType<EventManager>().LastEvent;

        CampaignTopic topic = activeEvent != null && activeEvent.CampaignTopics.Count > index ? activeEvent.CampaignTopics[index] : null;
        if (topic == null)
        {
            var newsIndex = index - (activeEvent != null ? activeEvent.CampaignTopics.Count : 0);
            topic = newsTopics.Count > newsIndex ? newsTopics[newsIndex] : null;
        }
        return topic;
    }
}
