/*
 * Switches a crate between open and closed on each interaction, setting the animator's "open" flag
 * and changing the prompt to offer the opposite action.
 */
#region using

using UnityEngine;

#endregion

public class Crate : InteractableItemBase {

    private bool mIsOpen=false;

    public override void OnInteract()
    {
        InteractText = "Press F to ";
        mIsOpen = !mIsOpen;
        if (mIsOpen == true)
        {
            InteractText += "close";
            
        }
        else
        {
            InteractText += "open";
        }

        var animator = GetComponent<Animator>();
        animator.SetBool("open", mIsOpen);
    }
}
