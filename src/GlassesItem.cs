/*
 * Drives a glasses item's animator between left, center and right positions. Setting Location
 * fires instant jump triggers and records the new position; GoToLeft and GoToRight fire animated
 * move triggers without changing Location.
 */
using System.Collections;
using UnityEngine;

public class GlassesItem : MonoBehaviour
{

    [SerializeField]
    Animator Animator;

    GlassesLocation location = GlassesLocation.Center;
    public GlassesLocation Location
    {
        get
        {
            return location;
        }

        set
        {
            // Setting the current value again fires nothing.
            if (value == location)
                return;

            // From Center, one instant trigger moves the item one step to the requested side.
            if (location == GlassesLocation.Center)
            {
                if (value == GlassesLocation.Left)
                    Animator.SetTrigger(GoLeftInstantHash);
                else
                    Animator.SetTrigger(GoRightInstantHash);
            }
            else
            {
                // Going from one side to the other sets the same instant trigger twice, once per
                // step through Center, the second time on the next frame.
                if (value == GlassesLocation.Left)
                {
                    Animator.SetTrigger(GoLeftInstantHash);
                    StartCoroutine(SetTriggerNextFrame(GoLeftInstantHash));
                }
                else
                {
                    Animator.SetTrigger(GoRightInstantHash);
                    StartCoroutine(SetTriggerNextFrame(GoRightInstantHash));
                }                                
            }

            location = value;
        }
    }

    /// <summary>
    /// Trigger names are hashed once per type, not on every call.
    /// </summary>
    static int GoLeftHash = Animator.StringToHash("GoLeft");
    static int GoRighttHash = Animator.StringToHash("GoRight");
    static int GoLeftInstantHash = Animator.StringToHash("GoLeftInstant");
    static int GoRightInstantHash = Animator.StringToHash("GoRightInstant");


    public void GoToLeft()
    {
        Animator.SetTrigger(GoLeftHash);
    }

    public void GoToRight()
    {
        Animator.SetTrigger(GoRighttHash);
    }

    IEnumerator SetTriggerNextFrame(int hash)
    {
        // Waiting one frame lets the first trigger be consumed before the same trigger is set
        // again.
        yield return null;
        Animator.SetTrigger(hash);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, filling Animator from
    /// the same object.
    /// </summary>
    void Reset()
    {
        Animator = GetComponent<Animator>();
    }
}
