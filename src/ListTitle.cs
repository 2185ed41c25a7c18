/*
 * Keeps an activated flag and copies each change into the Animator's IsActivated bool, whose
 * parameter hash is computed once and shared by all instances.
 */
using UnityEngine;

public class ListTitle : MonoBehaviour {
    bool isActivated = false;
    public bool IsActivated
    {
        get
        {
            return isActivated;
        }
        set
        {
            isActivated = value;
            animator.SetBool(IsActivatedHash, value);
        }
    }

    static int IsActivatedHash = Animator.StringToHash("IsActivated");
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }
}
