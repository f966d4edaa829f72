/*
 * Flips the object upside down and lifts it by _yOffset for _gimmickTime seconds, then restores
 * the rotation and height recorded in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_5 : GimmicEventBase
{
    [SerializeField] private float _gimmickTime = 5.0f;
    [SerializeField] private float _yOffset = 5.0f;
    private Quaternion OriginRotation;
    private float OriginY;

    void Start()
    {
        OriginRotation = transform.rotation;
        OriginY = transform.position.y;
    }

    public override void EventPlay()
    {
        Debug.Log("Gimmick_5 Active");
        
        EventManager.Instance.IsGimmicking = true;
        StartCoroutine(UpDownCoroutine());
    }

    IEnumerator UpDownCoroutine()
    {
        for (float f = 0; f < _gimmickTime; f += Time.deltaTime)
        {
            // Rotation and height are set again every frame, so anything else turning or lifting
            // the object is overridden for the whole duration; X and Z stay free.
            transform.rotation = Quaternion.Euler(new Vector3(180f, 0f, 0f));

            Vector3 currentPos = transform.position;
            transform.position = new Vector3(currentPos.x, OriginY + _yOffset, currentPos.z);

            yield return null;
        }

        transform.rotation = OriginRotation;

        Vector3 finalPos = transform.position;
        transform.position = new Vector3(finalPos.x, OriginY, finalPos.z);
        
        EventManager.Instance.IsGimmicking = false;
    }

}
