/*
 * Exposes a ShowMoreGames method for UI events to target, but its body is empty.
 */
using UnityEngine;

public class CommonUIActions : MonoBehaviour
{
    public CommonUIActions()
    {
    }
    
    public void ShowMoreGames()
    {
    }
}
