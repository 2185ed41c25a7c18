/*
 * Shows a tape labelled and coloured from a vinyl and animates it into or out of a player, each
 * move running a callback once on its animation-end event. While IsFrozen is set, the tape is
 * pinned to its parent's origin every frame.
 */
using UnityEngine;
using TMPro;
using System;

public class CassetteTape : MonoBehaviour
{
    [SerializeField] private Animator Animator;
    [SerializeField] private MeshRenderer BodyMesh;
    [SerializeField] private TextMeshPro Text1;
    [SerializeField] private TextMeshPro Text2;

    public bool IsFrozen { get; set; }

    private static int GetOutHash = Animator.StringToHash("GetOut");
    private static int GetInHash = Animator.StringToHash("GetIn");

    private Action getOutCallback;
    private Action getInCallback;

    public void Initialize(Vinyl vinyl)
    {
        Text1.text = vinyl.Title;
        Text2.text = vinyl.Title;
        BodyMesh.material.color = vinyl.VinylColor;
    }

    public void GetOutOfPlayer(Action callback)
    {
        getOutCallback = callback;
        Animator.SetTrigger(GetOutHash);
    }

    public void OnGetOutAnimationCompleted()
    {
        if(getOutCallback != null)
        {
            // Clearing before the call means a repeated event does not run the callback twice.
            var c = getOutCallback;
            getOutCallback = null;
            c();
        }
    }

    public void GetInThePlayer(Action callback)
    {
        getInCallback = callback;
        Animator.SetTrigger(GetInHash);
    }

    public void OnGetInAnimationCompleted()
    {
        if (getInCallback != null)
        {
            var c = getInCallback;
            getInCallback = null;
            c();
        }
    }

    private void LateUpdate()
    {
        // LateUpdate runs after the Animator has posed the object in the frame, so this reset
        // overrides the animation.
        if(IsFrozen)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
