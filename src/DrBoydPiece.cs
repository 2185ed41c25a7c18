/*
 * One occupant of a tube cell: it stores its row and column, and it places its RectTransform at
 * the position it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrBoydPiece : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private RectTransform RectTransform;

    private int row;
    public virtual DrBoydPieceTypes PieceType { get; set; }
    
    public int Row
    {
        get { return this.row; }
        set { this.row = value; }
    }

    private int col;
    public int Col
    {
        get { return this.col; }
        set { this.col = value; }
    }

    public Vector2 Position
    {
        get { return this.RectTransform.anchoredPosition; }
        set { this.RectTransform.anchoredPosition = value; }
    }

    public bool IsDestroyed { get; private set; }

    /// <summary>
    /// Sets IsDestroyed at once so the tube can clear the cell in the same step. It then plays the
    /// destroy animation and removes the object after half a second; repeat calls do nothing.
    /// </summary>
    public virtual void DestroyPiece()
    {
        if (IsDestroyed)
        {
            return;
        }

        IsDestroyed = true;
        Animator.SetTrigger("Destroy");
        Destroy(gameObject, 0.5f);
    }

    private void Reset()
    {
        this.Animator = GetComponent<Animator>();
        this.RectTransform = GetComponent<RectTransform>();
    }
}
