/*
 * Sends the object along its own up axis for a fixed time, then hides it and puts it back. Start
 * records the spawn point and hides the object until EventPlay shows it; DropdownCoroutine moves
 * it and clears IsGimmicking at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_2 : GimmicEventBase
{
    [SerializeField] private float _moveSpeed = 20f;
    [SerializeField] private float _dropDownTime = 2f;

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
        Debug.Log("Gimmick_2 : Active");
        EventManager.Instance.IsGimmicking = true;
        gameObject.SetActive(true);
        if (SFX != null && SFXPlayer != null)
        {
            SFXPlayer.PlayOneShot(SFX, SFXVolume);
        }
        StartCoroutine(DropdownCoroutine());
    }

    IEnumerator DropdownCoroutine()
    {
        // Distance is about speed times duration: 20 units per second for 2 seconds gives roughly
        // 40 units, depending on frame steps.
        for (float f = 0; _dropDownTime > f; f += Time.deltaTime)
        {
            Vector3 direction = gameObject.transform.up;
            transform.position += direction * _moveSpeed * Time.deltaTime;
            yield return null;
        }

        gameObject.SetActive(false);
        // Restoring the saved position makes each run start from the same place.
        transform.position = OriginPosition;
        EventManager.Instance.IsGimmicking = false;
    }
}
