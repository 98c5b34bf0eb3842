using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Shows an event's image while pausing the game.
    /// </summary>
    public class EventUI : MonoBehaviour
    {
        public RectTransform UI;
        public Image Image;

        private float originalOpenTimeScale;
        
        /// <summary>
        /// Escape closes only while open and the help panel is not showing over it, restoring the
        /// time scale stored when it opened.
        /// </summary>
        public void Close()
        {
            Time.timeScale = originalOpenTimeScale;
            Image.enabled = false;
            this.UI.gameObject.SetActive(false);
        }

        public void Open( Event currentEventToStart)
        {
            // The current speed is saved so closing can restore it.
            this.originalOpenTimeScale = Time.timeScale;
            Time.timeScale = 0;
            Image.sprite = currentEventToStart?.Image;
            Image.enabled = true;
            this.UI.gameObject.SetActive(true);
        }

        private void Awake()
        {
            this.UI.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && this.UI.gameObject.activeSelf && !FindObjectOfType<InfoUI>().UI.gameObject.activeSelf)
            {
                this.Close();
            }
        }
    }
}
