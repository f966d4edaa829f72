/*
 * Builds a schedule of beat times, plays a pacing sound for each beat as it falls due and judges
 * player hits against it. StartBeat fills the schedule and starts the clock. Two indices advance
 * separately: the pacing index in Update drives sounds and OnBeat, and the target index marks the
 * beat that Hit judges. Update also moves the target past beats whose window has gone by and
 * raises OnBeatLost. GameManager.OnGameEnd gets true when the last beat is hit in time and false
 * when its window passes unhit.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeatSystem : MonoBehaviour
{
    [SerializeField]
    List<AudioSource> _beatAudios;

    [SerializeField]
    float _perfectThreshold = 0.2f;

    BornFireCampController _bornFireCampController;

    /// <summary>
    /// Beat times in seconds after _startTime, in the order StartBeat creates them.
    /// </summary>
    List<BeatInfo> _beatTiming;
    float _startTime;
    int _hitBeatIndex;
    int _targetBeatIndex;

    public event System.Action OnBeat;
    public event System.Action OnBeatLost;


    public float PerfectThreshold => _perfectThreshold;
    float TimeSinceStart => Time.time - _startTime;
    bool _lastBeatDone;

    private void Awake()
    {
        _beatTiming = new();
        _bornFireCampController = FindAnyObjectByType<BornFireCampController>();
    }
    public void StartBeat(float startTime, float playTime, IntervalInfo intervalInfo)
    {
        _beatTiming.Clear();

        // StartInterval.Time is both the first beat and the period, e.g. period 1, one offset at
        // 0.5 and playTime 3 give beats at 1, 1.5, 2 and 2.5.
        float time = intervalInfo.StartInterval.Time;

        while (time < playTime)
        {
            _beatTiming.Add(new BeatInfo { Time = time, Type = intervalInfo.StartInterval.Type });
            for (int i = 0; i < intervalInfo.IntervalOffset.Count; i++)
            {
                var offset = intervalInfo.IntervalOffset[i];
                _beatTiming.Add(new BeatInfo { Time = time + offset.Time, Type = offset.Type });
            }

            time += intervalInfo.StartInterval.Time;
        }

        // Last index of the fifth group: with one offset, groups hold two beats, so (1 + 1) * 5 -
        // 1 = 9.
        _hitBeatIndex = (intervalInfo.IntervalOffset.Count + 1) * 5 - 1;
        _started = true;
        _startTime = startTime;
        // Clears any lockout left from an earlier run.
        _checkAfterThis = -999f;
        _targetBeatIndex = 0;
        _pacingBeatIndex = 0;
    }

    float _checkAfterThis = -999f;
    public bool Hit(BeatType type)
    {
        if (!_started || _lastBeatDone) return false;

        // Input stays locked until a missed beat's window has closed.
        if (Time.time < _checkAfterThis) return false;

        if (_targetBeatIndex >= _beatTiming.Count)
            return false;

        var diff = DiffToNextBeat();

        // A wrong type fails without using up the target beat, so a later hit of the right type
        // can still score.
        if (type != _beatTiming[_targetBeatIndex].Type)
        {
            return false;
        }


        bool lastIndex = _targetBeatIndex == _beatTiming.Count - 1;

        // The window is symmetric: with 0.2 a hit counts from 0.2 s before to 0.2 s after the
        // beat.
        if (diff < _perfectThreshold)
        {
            _targetBeatIndex++;
            CameraShake.Instance.Shake();
            if (lastIndex)
            {
                _lastBeatDone = true;
                GameManager.Instance.OnGameEnd(true);
            }

            // The campfire plays a sound matching the hit's type.
            if (type == BeatType.Weak)
                _bornFireCampController.PlayWeak();
            else
                _bornFireCampController.PlayStrong();

            return true;
        }
        else
        {
            // A hit outside the window uses up the beat and blocks input until its window ends. The
            // last beat stays the target, so Update still ends the game when its window passes.
            _checkAfterThis = _beatTiming[_targetBeatIndex].Time + _startTime + _perfectThreshold;
            if (!lastIndex) _targetBeatIndex++;
        }

        return false;
    }


    int _pacingBeatIndex;
    bool _started;
    private void Update()
    {
        if (!_started) return;
        if (_lastBeatDone) return;

        // At most one beat sounds per frame, so beats due in the same frame play on later frames.
        if (_pacingBeatIndex < _beatTiming.Count && _beatTiming[_pacingBeatIndex].Time <= TimeSinceStart)
        {
            // Slot 0 holds the weak sound and slot 1 the strong one.
            if (_beatAudios.Count > 0)
            {
                if (_beatTiming[_pacingBeatIndex].Type == BeatType.Weak)
                    _beatAudios[0].Play();
                else
                    _beatAudios[1].Play();
            }

            OnBeat?.Invoke();
            _pacingBeatIndex++;
        }

        if (_targetBeatIndex < _beatTiming.Count)
        {
            bool lastIndex = _targetBeatIndex == _beatTiming.Count - 1;
            // The target's window has closed without a good hit.
            if (TimeSinceStart > _beatTiming[_targetBeatIndex].Time + _perfectThreshold)
            {
                if (lastIndex)
                {
                    _lastBeatDone = true;
                    GameManager.Instance.OnGameEnd(false);
                    return;
                }
                _targetBeatIndex++;
                OnBeatLost?.Invoke();
            }
        }
    }

    public float DiffToNextBeat()
    {
        // MaxValue fails every window comparison once all beats are done.
        if (_targetBeatIndex >= _beatTiming.Count)
            return float.MaxValue;

        return Mathf.Abs(TimeSinceStart - _beatTiming[_targetBeatIndex].Time);
    }

    /// <summary>
    /// True once more than the first five groups of beats have sounded.
    /// </summary>
    public bool HitBeatCheck() => _hitBeatIndex < _pacingBeatIndex;

}
