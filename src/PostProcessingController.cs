/*
 * A component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class PostProcessingController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
