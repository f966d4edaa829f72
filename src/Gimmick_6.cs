/*
 * Holds the object in place and keeps it facing _target for _gimmickTime seconds.
 * IsGimmick_PositionPass stops AroundShaman from moving it; LookAtCoroutine clears the flag and
 * IsGimmicking when time runs out or the target goes missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_6 : GimmicEventBase
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _gimmickTime = 5.0f;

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
        Debug.Log("Gimmick_6 : Active");
        
        EventManager.Instance.IsGimmicking = true;
        
        gameObject.GetComponent<AroundShaman>().IsGimmick_PositionPass = true;

        if (SFX != null && SFXPlayer != null)
        {
            SFXPlayer.PlayOneShot(SFX, SFXVolume);
        }
        StartCoroutine(LookAtCoroutine());
    }

    IEnumerator LookAtCoroutine()
    {
        float f = 0;
        while (_target != null && f < _gimmickTime)
        {
            // AroundShaman still turns toward its anchor in Update; this LookAt runs after it each
            // frame, so the target wins.
            transform.LookAt(_target);
            f += Time.deltaTime;
            yield return null;
        }

        gameObject.GetComponent<AroundShaman>().IsGimmick_PositionPass = false;
        EventManager.Instance.IsGimmicking = false;
    }
}
