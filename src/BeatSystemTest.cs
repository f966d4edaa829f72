/*
 * Shows the hit window: the Image turns green while the current time is within BeatSystem's
 * threshold of the target beat, red otherwise, and Return logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeatSystemTest : MonoBehaviour
{
    [SerializeField]
    BeatSystem _beatSystem;
    [SerializeField]
    Image _image;
    [SerializeField]
    bool preventClick;

    void Update()
    {
        if (_beatSystem.DiffToNextBeat() < _beatSystem.PerfectThreshold)
        {
            _image.color = Color.green;
        }
        else
        {
            _image.color = Color.red;

        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("Beat System Started");
        }




        if (preventClick) return;
        Input.GetKeyDown(KeyCode.Space);
    }

}
