/*
 * Adds a click listener in Start that makes the attached Button play clip 1 through SoundManager's
 * PlaySource3Clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(
                delegate { SoundManager.obj.PlaySource3Clip(1, 0f, " no char sound"); }
            );
        
    }

    void Update()
    {
    }

    
}
