/*
 * Holds the two random colours of the next pill, shows them on two UI graphics and plays a throw
 * animation. When the throw ends it runs the caller's callback and then rolls new colours.
 * IsThrowing is true from Throw until OnThrowAnimationEnded, and callers poll it to wait for the
 * throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DrBoydDoctor : MonoBehaviour
{
    [SerializeField]
    private Animator DoctorAnimator;

    [SerializeField]
    private Graphic LeftPill;

    [SerializeField]
    private Graphic RightPill;

    public DrBoydPieceTypes LeftPieceType { get; private set; }

    public DrBoydPieceTypes RightPieceType { get; private set; }

    public bool IsThrowing { get; private set; }

    private Action callback;

    public void Throw(Action callback)
    {
        IsThrowing = true;
        this.callback = callback;
        DoctorAnimator.SetTrigger("Throw");
    }

    /// <summary>
    /// The callback runs before new colours are rolled, so it still reads the types of the pill
    /// that was thrown.
    /// </summary>
    public void OnThrowAnimationEnded()
    {
        IsThrowing = false;
        if (this.callback != null)
        {
            this.callback();
            this.callback = null;
        }

        InitializeNewPill();
    }

    private void Start()
    {
        InitializeNewPill();
    }

    private void InitializeNewPill()
    {
        this.LeftPieceType = (DrBoydPieceTypes)UnityEngine.Random.Range(0, 3);
        this.RightPieceType = (DrBoydPieceTypes)UnityEngine.Random.Range(0, 3);
        LeftPill.color = DrBoydGameScreen.Instance.GetColor(this.LeftPieceType);
        RightPill.color = DrBoydGameScreen.Instance.GetColor(this.RightPieceType);
    }
}
