/*
 * Activates each non-null raven in Ravens and sets its AroundRaven state to RavenState.Approtch,
 * marking EventManager busy; IsGimmicking is not cleared in this class.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gimmick_8 : GimmicEventBase
{
    [SerializeField] private List<GameObject> Ravens;
    
    public override void EventPlay()
    {
        Debug.Log("Gimmick_8 Active");

        EventManager.Instance.IsGimmicking = true;
        
        foreach (var raven in Ravens)
        {
            if (raven != null)
            {
                raven.SetActive(true);
                raven.GetComponent<AroundRaven>().CurrentState = RavenState.Approtch;
            }
        }
    }

}
