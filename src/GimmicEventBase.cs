/*
 * Base for gimmicks; EventManager picks one and calls EventPlay.
 */
using UnityEngine;

public abstract class GimmicEventBase : MonoBehaviour
{
    public virtual void EventPlay()
    {
    }
}
