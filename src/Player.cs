/*
 * Tracks HP and reports it through OnHpChanged. Damage comes from InputComponent and from
 * BeatSystem.OnBeatLost, and counts only while HitBeatCheck passes and the _damageDelay cooldown
 * is over.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private float _maxHp;
    [SerializeField] private float _damageDelay = 1f;
    private bool _damageActive = true;
    private BeatSystem _beatSystem;
    public float _hp { get; private set; }
    
    public event HpChangedDelegate OnHpChanged;

    void Awake()
    {
        _beatSystem = GetComponentInChildren<BeatSystem>();
    }

    void OnEnable()
    {
        if (_beatSystem != null)
        {
            _beatSystem.OnBeatLost += TakeDamage;
        }
    }

    void OnDisable()
    {
        if (_beatSystem != null)
        {
            _beatSystem.OnBeatLost -= TakeDamage;
        }
    }

    void Start()
    {
        _hp = _maxHp;
        OnHpChanged?.Invoke(_hp);
    }

    public void TakeDamage()
    {
        if (_damageActive && _beatSystem.HitBeatCheck())
        {
            // The coroutine locks out further damage for _damageDelay seconds after each hit.
            StartCoroutine(TakeDamageCoroutine());
        }
        else
        {
            return;
        }
    }

    private IEnumerator TakeDamageCoroutine()
    {
        _damageActive = false;
        
        _hp -= 1;

        // With _maxHp 3, hits go 3, 2, 1, 0; the fourth would reach -1, so HP stays at 0 and the
        // round is lost.
        if (_hp < 0)
        {
            _hp = 0;
            GameManager.Instance.OnGameEnd(false);
        }

        OnHpChanged?.Invoke(_hp);
        
        yield return new WaitForSeconds(_damageDelay);
        
        _damageActive = true;
    }

    public delegate void HpChangedDelegate(float hp);
}
