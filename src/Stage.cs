using UnityEngine;

/// <summary>
/// Holds a per-stage flag and no behaviour of its own.
/// </summary>
public class Stage : MonoBehaviour
{
    public bool NeedChangeRotationDirection;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
