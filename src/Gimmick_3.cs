/*
 * Turns the object toward _target for _gimmickTime seconds while its orbit continues.
 * IsGimmick_LootAtPass makes AroundShaman keep moving the object but stop facing the anchor, so
 * RotateCoroutine owns the rotation and clears the flag and IsGimmicking at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_3 : GimmicEventBase
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _moveSpeed = 20f;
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
        // Without a target nothing starts and IsGimmicking is left untouched.
        if (_target != null)
        {
            Debug.Log("Gimmick_3 : Active");
            EventManager.Instance.IsGimmicking = true;
            
            gameObject.GetComponent<AroundShaman>().IsGimmick_LootAtPass = true;
            
            if (SFX != null && SFXPlayer != null)
            {
                SFXPlayer.PlayOneShot(SFX, SFXVolume);
            }
            
            StartCoroutine(RotateCoroutine());
        }
    }

    IEnumerator RotateCoroutine()
    {
        float f = 0;
        while (_target != null && f < _gimmickTime)
        {
            Vector3 direction = (_target.position - transform.position).normalized;

            // A zero direction means the object sits on the target, which gives LookRotation no
            // heading, so the turn is skipped.
            if (direction != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(direction);
                // The Slerp factor is speed times frame time, e.g. 20 × 0.016 ≈ 0.32, closing
                // about a third of the gap per frame; a factor of 1 or more snaps to the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, _moveSpeed * Time.deltaTime);
            }
            f += Time.deltaTime;
            yield return null;
        }
        
        gameObject.GetComponent<AroundShaman>().IsGimmick_LootAtPass = false;
        
        EventManager.Instance.IsGimmicking = false;
    }

}
