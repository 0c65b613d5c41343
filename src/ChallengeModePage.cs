/*
 * Runs the challenge selection screen. At Start it numbers each button under buttonsParent from 1
 * and applies the unlock state. CheckUnlockStatuses reloads the count from PlayerPrefs, enables
 * only the first unlockedChallenges buttons and shows the unlock button while any stay locked.
 * Every frame it moves dots[3] onto the dot of the current scroll page.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class ChallengeModePage : MonoBehaviour
{
    [SerializeField]
    private HorizontalScrollSnap horizonScroll;
    [SerializeField]
    private Transform[] dots;
    [SerializeField]
    private GameObject buttonsParent;
    [SerializeField]
    private GameObject unlockButton;
    Button[] allbtns;

    public static ChallengeModePage Instance;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        allbtns = buttonsParent.GetComponentsInChildren<Button>();
        for (int i = 0; i < allbtns.Length; i++)
        {
            allbtns[i].GetComponentInChildren<Text>().text = i + 1 + string.Empty;
        }
        CheckUnlockStatuses();
    }
    public void CheckUnlockStatuses()
    {
        ChallangesHandler.unlockedChallenges = PlayerPrefs.GetInt(GameEnums.challangesCompleted, 1);
        Debug.Log("CheckUnlockStatuses " + ChallangesHandler.unlockedChallenges);
        for (int i = 0; i < allbtns.Length; i++)
        {
            // Everything is re-enabled first, so the method can be called again after the count
            // changes.
            allbtns[i].interactable = true;
        }
        // For example, 4 unlocked with 18 buttons enables indices 0 to 3 and disables 4 to 17.
        for (int i = ChallangesHandler.unlockedChallenges; i < allbtns.Length; i++)
        {
            allbtns[i].interactable = false;
        }
        unlockButton.SetActive(!IsAllUnlocked());
    }

    private bool IsAllUnlocked()
    {
        bool value = true;
        for (int i = 0; i < allbtns.Length; i++)
        {
            if(!allbtns[i].interactable)
            {
                value = false;
            }
        }
        return value;
    }

    private void Update()
    {
        // dots[3] acts as the moving marker. CurrentPage must be a valid index into dots.
        dots[3].position = dots[horizonScroll.CurrentPage].position;
    }
}
