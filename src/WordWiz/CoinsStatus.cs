/*
 * Shows the current coin total in a Text. It subscribes to StoreManager.coinsUpdatedEvent while
 * enabled and unsubscribes when disabled, so disabled labels receive no updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordWiz
{
    public class CoinsStatus : MonoBehaviour
    {
        public Text txt = null;

        void OnEnable()
        {
            StoreManager.coinsUpdatedEvent += updateCoins;
            // Without an assigned Text, the first Text found in the children is used.
            if (txt == null)
            {
                txt = GetComponentInChildren<Text>();
            }

            txt.text = StoreManager.GetCoins().ToString();
        }

        void updateCoins()
        {
            if (txt)
            {
                txt.text = StoreManager.GetCoins().ToString();
            }

        }
        void OnDisable()
        {
            StoreManager.coinsUpdatedEvent -= updateCoins;
        }
    }
}
