/*
 * The base for objects the player can interact with, holding prompt text, name, icon and type. By
 * default interaction does nothing, is always allowed, and fires the "tr_pickup" animator trigger.
 */
using UnityEngine;

public class InteractableItemBase : MonoBehaviour
{
    public string InteractText = "Press F to pickup the item";
    public string Name;
    public Sprite Image;
    public EItemType ItemType;

    public virtual void OnInteractAnimation(Animator animator) // Handle in children classes
    {
        animator.SetTrigger("tr_pickup");
    }

    public virtual void OnInteract()
    {

    }

    public virtual bool CanInteract(Collider other)
    {
        return true;
    }
}
