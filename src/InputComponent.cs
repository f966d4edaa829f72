/*
 * Reads mouse input only while the BeatSystem's HitBeatCheck passes. A click that BeatSystem.Hit
 * rejects, or moving the cursor more than _mouseMovedThreshold in one frame, damages the Player.
 */
using UnityEngine;

public class InputComponent : MonoBehaviour
{
    [SerializeField] private float _mouseMovedThreshold;
    private Player _player;
    private BeatSystem _beatSystem;
    
    private Vector3 _mousePositon;
    
    private bool _startGameMouse = false;

    void Awake()
    {
        _player = GetComponent<Player>();
        _beatSystem = GetComponentInChildren<BeatSystem>();
    }

    private void Update()
    {
        if (!_beatSystem.HitBeatCheck()) return;

        // The first active frame records the cursor so its position from before play does not
        // count as movement.
        if (!_startGameMouse)
        {
            _startGameMouse = true;
            _mousePositon = Input.mousePosition;
        }
        
        CheckMouseMovedBeyondThreshold();

        if (Input.GetMouseButtonDown(0))
        {
            if(!_beatSystem.Hit(BeatType.Left)) _player.TakeDamage();
        }
        if (Input.GetMouseButtonDown(1))
        {
            if(!_beatSystem.Hit(BeatType.Right)) _player.TakeDamage();
        }
    }

    private void CheckMouseMovedBeyondThreshold()
    {
        if (Vector3.Distance(_mousePositon, Input.mousePosition) > _mouseMovedThreshold)
            _player.TakeDamage();

        // Comparing against last frame's position makes the threshold a per-frame limit.
        _mousePositon = Input.mousePosition;
    }
}
