/*
 * Copies IsDusty onto every listed map item each frame and on Inspector edits, and plays a
 * one-shot animation that runs a callback and hides the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class DustOnTheMap : MonoBehaviour{
    [SerializeField]
    private Map3DItemMaterial[] Items;
    [SerializeField]
    private bool IsDusty;
    [SerializeField]
    private Animator Animator;



    public DustOnTheMap(){
        
    }
    
    public void Show(){
        gameObject.SetActive(true);
    }

    static int PlayHash = Animator.StringToHash("Play");

    public void Play(Action callback) {
        this.callback = callback;
        Animator.SetTrigger(PlayHash);
    }

    Action callback;
    public void OnAnimationEnded() {
        // Play must have set the callback first, since it is invoked without a null check.
        callback();
        // Cleared so each Play triggers the callback once.
        callback = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies IsDusty in the editor whenever a serialized value changes.
    /// </summary>
    void OnValidate() {
        UpdateMateris();
    }

    void LateUpdate() {
        UpdateMateris();
    }


    void UpdateMateris() {
        for (int i = 0; i < Items.Length; i++) {
            Items[i].IsDusty = IsDusty;
        }        
    }
}
