/*
 * Fires a gimmick from _gimmicEventArray after a random wait between _minInterval and
 * _maxInterval, but only while GameManager reports the game started. A gimmick's EventPlay sets
 * IsGimmicking, which freezes the timer until the gimmick clears it. Init, called at game start,
 * rebuilds the list from the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class EventManager : MonoBehaviour
{
    [Header("Event 호출 관련")]
    [SerializeField] private float _minInterval = 6.0f;
    [SerializeField] private float _maxInterval = 10.0f;
    
    [Header("기믹 관련")]
    [SerializeField] List<GimmicEventBase> _gimmicEventArray;
    
    private float EventActiveTime;
    private float IntervalTime;
    public bool IsGimmicking;
    
    [Header("Debug")]
    public bool DebugEventCheck;
    private int DebugIndex;

    public static EventManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        IntervalTime = UnityEngine.Random.Range(_minInterval, _maxInterval);
    }

    void Update()
    {
        if (GameManager.Instance._start == false || IsGimmicking == true)
        {
            return;
        }
        
        // For example, with IntervalTime 7.3 time accumulates frame by frame and a gimmick fires
        // on the first frame past 7.3; the counter then resets and a new interval is drawn.
        if (EventActiveTime > IntervalTime)
        {
            if (DebugEventCheck == true)
            {
                // Debug mode plays gimmicks in list order, one per interval, starting over after the
                // last.
                _gimmicEventArray[DebugIndex++ % _gimmicEventArray.Count].EventPlay();
                
                IntervalTime = UnityEngine.Random.Range(_minInterval, _maxInterval);
                EventActiveTime = 0f;
                return;
            }

            
            int RandIndex = UnityEngine.Random.Range(0, _gimmicEventArray.Count);
            _gimmicEventArray[RandIndex].EventPlay();
            
            IntervalTime = UnityEngine.Random.Range(_minInterval, _maxInterval);
            EventActiveTime = 0f;
            return;
        }

        EventActiveTime += Time.deltaTime;
    }

    public void Init()
    {
        _gimmicEventArray.Clear();

        // Passing true includes inactive objects, so gimmicks that hide themselves in Start are
        // still found.
        GimmicEventBase[] list = FindObjectsOfType<GimmicEventBase>(true);
        _gimmicEventArray = new List<GimmicEventBase>(list);
        
        IsGimmicking = false;
    }
}
