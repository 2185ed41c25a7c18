/*
 * Plays a one-shot pickup animation: Play stores a callback, shows the object and sets the Pickup
 * trigger; OnCigarAnimationEnded runs the callback, then hides the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CigarOnMap : MonoBehaviour{
    [SerializeField]
    private Animator Animator;



    public CigarOnMap(){
        
    }
    
    public void Show(){
        gameObject.SetActive(true);
    }

    public void Play(Action callback) {
        this.callback = callback;
        gameObject.SetActive(true);
        Animator.SetTrigger("Pickup");
    }
    
    Action callback;
    public void OnCigarAnimationEnded() {
        // Callback stays null if only Show was used.
        if (callback != null) {
            callback();
        }
        gameObject.SetActive(false);
    }
}
