/*
 * Rushes the object straight at _target. EventPlay takes position control away from AroundShaman,
 * plays the sound and starts RushRoutine, which holds EventManager's IsGimmicking until arrival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_1 : GimmicEventBase
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _moveSpeed = 20f;
    [SerializeField] private float _compareDistance = 0.1f;

    [Header("SFX 관련")]
    [SerializeField] private AudioClip SFX;
    [Range(0.1f, 2.0f)]
    [SerializeField] float SFXVolume = 1f;
    private AudioSource SFXPlayer;

    void Awake()
    {
        SFXPlayer = GetComponent<AudioSource>();

        if (SFXPlayer == null)
        {
            SFXPlayer = gameObject.AddComponent<AudioSource>();
        }
    }

    public override void EventPlay()
    {
        Debug.Log("Gimmick_1 Active");
        EventManager.Instance.IsGimmicking = true;
        
        // Without a target nothing moves, and IsGimmicking is cleared again.
        if (_target != null)
        {
            // In this mode AroundShaman stops setting the position but still faces its anchor; the
            // routine resumes after Update and turns the object toward _target each frame.
            gameObject.GetComponent<AroundShaman>().IsGimmick_PositionPass = true;

            if (SFX != null && SFXPlayer != null)
            {
                SFXPlayer.PlayOneShot(SFX, SFXVolume);
            }

            StartCoroutine(RushRoutine());
        }
        else
        {
            EventManager.Instance.IsGimmicking = false;
        }
    }

    IEnumerator RushRoutine()
    {
        // The loop ends only on arrival; a step never goes past the target, so it cannot overshoot.
        while (_target != null && Vector3.Distance(_target.position, transform.position) > _compareDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, _target.position, _moveSpeed * Time.deltaTime);
            transform.LookAt(_target);
            yield return null;
        }
        // Clearing the flag hands position back to AroundShaman, whose angle kept advancing, so
        // the object jumps to its current orbit spot on the next Update.
        gameObject.GetComponent<AroundShaman>().IsGimmick_PositionPass = false;
        EventManager.Instance.IsGimmicking = false;
    }

}
