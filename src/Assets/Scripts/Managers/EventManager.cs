/*
 * Schedules random events against the day counter. Start plans the first one, and each frame
 * Update compares CurrentDateManager.CurrentDay with the planned day. When that day is reached,
 * the event becomes DisinformationManager.ActiveEvent, is shown through EventUI and is kept in
 * LastEvent, where NewCampaignUI reads its campaign topics. Then the next event is planned.
 */
using System.Linq;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class EventManager : MonoBehaviour
    {
        public EventUI EventUIScreen;
        public Event LastEvent;

        public int MaxDays = 10;
        public int MinDays = 3;

        private CurrentDateManager currentDateManager;
        private int currentDayToTrigger;
        private Event currentEventToStart;

        private DisinformationManager disinformationManager;

        private void Awake()
        {
            this.currentDateManager = FindObjectOfType<CurrentDateManager>();
            this.disinformationManager = FindObjectOfType<DisinformationManager>();
        }

        private void planNewEvent()
        {
            // Random.Range with ints excludes the upper bound, so with the defaults the trigger
            // moves 3 to 9 days past the previous trigger day. The first call counts from 0, so 0
            // + 5 gives day 5.
            this.currentDayToTrigger += Random.Range(this.MinDays, this.MaxDays);

            // Null entries are dropped; the event just planned is removed so the same one is not
            // picked twice in a row, unless it is the only one allowed.
            var remainingEvents = this.disinformationManager.CurrentAllowedEvents.Where(e => e != null).ToList();
            if (currentEventToStart != null && remainingEvents.Count > 1)
            {
                remainingEvents.Remove(currentEventToStart);
            }
            this.currentEventToStart = remainingEvents[Random.Range(0, remainingEvents.Count)];
        }

        private void Start()
        {
            this.planNewEvent();
        }

        private void Update()
        {
            // If the day counter jumps past several planned days at once, one event fires per
            // frame until the trigger day catches up.
            if (this.currentDateManager.CurrentDay < this.currentDayToTrigger)
            {
                return;
            }
            this.disinformationManager.ActiveEvent = this.currentEventToStart;


            this.EventUIScreen.Open(this.currentEventToStart);
            this.LastEvent = this.currentEventToStart;
            this.planNewEvent();
        }
    }
}
