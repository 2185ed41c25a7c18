/*
 * Passes a shot from the crosshair on to the events set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class WCCharacterCollider : MonoBehaviour
{
    [SerializeField]
    UnityEvent OnHit;

    public void Hit()
    {
        OnHit.Invoke();
    }
}
