/*
 * Hooks this object's Button to BuyClicked, which passes RewardCoins on to AdManager's
 * YoutubeSubscribe when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class YoutubeSubscribeHandler : MonoBehaviour
{

    public int RewardCoins;


    // Start is called before the first frame update
    void Start()
    {
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                BuyClicked();

            });
    }


    public void BuyClicked()
    {
        Debug.Log("--- Show Leaderboards click");
        AdManager.instance.YoutubeSubscribe(RewardCoins);
    }
}
