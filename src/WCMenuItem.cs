/*
 * Plays the Pressed animation when the item is clicked.
 */
using UnityEngine;

public class WCMenuItem : ListUIItem
{
    protected override void OnClick()
    {
        GetComponent<Animator>().SetTrigger("Pressed");
    }
}
