/*
 * Shows a hidden object that drifts toward _target for _gimmickTime seconds, then hides it again
 * at its start point. Start records the position and hides it; EventPlay shows it, plays the sound
 * and runs TeleportCoroutine, which clears IsGimmicking at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_7 : GimmicEventBase
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _gimmickTime = 5.0f;
    [SerializeField] private float _moveSpeed = 0.2f;

    [Header("SFX 관련")]
    [SerializeField] private AudioClip SFX;
    [Range(0.1f, 2.0f)]
    [SerializeField] float SFXVolume = 1f;
    private AudioSource SFXPlayer;
    
    private Vector3 OriginPosition;

    void Awake()
    {
        SFXPlayer = GetComponent<AudioSource>();

        if (SFXPlayer == null)
        {
            SFXPlayer = gameObject.AddComponent<AudioSource>();
        }
    }

    void Start()
    {
        OriginPosition = transform.position;
        gameObject.SetActive(false);
    }

    public override void EventPlay()
    {
        Debug.Log("Gimmick_7 Active");

        EventManager.Instance.IsGimmicking = true;
        
        gameObject.SetActive(true);

        if (SFX != null && SFXPlayer != null)
        {
            SFXPlayer.PlayOneShot(SFX, SFXVolume);
        }
        StartCoroutine(TeleportCoroutine());
    }

    IEnumerator TeleportCoroutine()
    {
        for (float f = 0; _target != null && f < _gimmickTime; f += Time.deltaTime)
        {
            Vector3 direction = (_target.position - transform.position).normalized;
            // Speed is in units per second along a unit direction: 0.2 for 5 seconds covers about
            // 1 unit. Near the target a step can pass it and the next one turns back.
            transform.position += direction * _moveSpeed * Time.deltaTime;
            transform.LookAt(_target);
            yield return null;
        }

        gameObject.SetActive(false);
        transform.position = OriginPosition;
        
        EventManager.Instance.IsGimmicking = false;
    }

}
