using UnityEngine;

namespace Assets.Scripts.UI
{
    public class InfoUI : MonoBehaviour
    {
        public RectTransform UI;

        private float originalOpenTimeScale;

        /// <summary>
        /// Escape closes only while showing, restoring the speed saved at the last Open.
        /// </summary>
        public void Close()
        {
            Time.timeScale = originalOpenTimeScale;
            this.UI.gameObject.SetActive(false);
        }

        public void Open()
        {
            // The speed is saved before pausing so that Close can put back the player's chosen
            // speed.
            this.originalOpenTimeScale = Time.timeScale;
            Time.timeScale = 0;
            this.UI.gameObject.SetActive(true);
        }

        private void Awake()
        {
            this.UI.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && this.UI.gameObject.activeSelf)
            {
                this.Close();
            }
        }
    }
}
