/*
 * Hides its own object in Awake; Continue forwards to the current GameManager's WatchToContinue.
 */
using UnityEngine;

public class TestContinue : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Continue()
    {
        UIHandler._Manager.WatchToContinue();
    }
}
