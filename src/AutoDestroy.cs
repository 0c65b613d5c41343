/*
 * Destroys its GameObject `duration` seconds after Start, five by default.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField] float duration = 5;

    void Start()
    {
        Destroy(gameObject, duration);
    }

    void Update()
    {
        
    }
}
