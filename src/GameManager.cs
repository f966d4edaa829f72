/*
 * Holds the stage index and starts and ends each round. OnGameStart, run when GameStartUI raises
 * UiDisabled, plays the stage's BGM, starts the BeatSystem from the current time with the stage's
 * play time and beat data, and rebuilds EventManager's gimmick list. OnGameEnd either advances the
 * stage or reports failure through the static GameOver action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static Action<bool> GameOver;
    
    public static GameManager Instance;

    [Header("스테이지 정보")]
    [SerializeField] private List<StageInfo> _stageInfos;
    
    private Player _player;
    private AudioSource _bgmSource;
    private BeatSystem _beatSystem;
    
    public float StartTime { get; private set; }
    public bool _start { get; private set; }
    private int _stage = 0;
    public int Stage { get { return _stage; } }

    private bool _end;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
        
        _bgmSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        GameStartUI.UiDisabled += OnGameStart;
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        GameStartUI.UiDisabled -= OnGameStart;
    }

    void Update()
    {
        
    }

    public void OnGameStart()
    {
        _start = true;
        
        _end = false;
        
        // The Player and its BeatSystem are looked up once and reused for later stages.
        if (_player == null)
        {
            _player = FindAnyObjectByType<Player>(); 
            _beatSystem = _player.GetComponentInChildren<BeatSystem>();
        }
        
        _bgmSource.resource = _stageInfos[_stage].Bgm;
        _bgmSource.Play();
        
        StartTime = Time.time;
        
        Debug.Log(_stage);
        
        _beatSystem.StartBeat(StartTime, _stageInfos[_stage].PlayTime, _stageInfos[_stage].BeatInfo);
        EventManager.Instance.Init();
    }
    
    public void OnGameEnd(bool clear)
    {
        // _end makes repeat calls in the same round do nothing; OnGameStart clears it.
        if (_end)
        {
            return;
        }
        
        _end = true;

        _start = false;

        if (clear)
        {
            // With three stages, clearing stage index 2 loads the ending scene, while clearing 0
            // or 1 moves to the next index and raises GameOver(true). Failure keeps the index.
            if (_stage == _stageInfos.Count - 1)
            {
                SceneLoader.Instance.LoadScene("EndingCreditScene");
            }
            else
            {
                _stage++;
                GameOver?.Invoke(true);
            }
        }
        else
        {
            GameOver?.Invoke(false);
        }
    }
}
