using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One half of a pill, tinted with the colour of its type.
/// </summary>
public class PillPiece : DrBoydPiece
{
    [SerializeField]
    private Image Image;

    private DrBoydPieceTypes pieceType;

    public Pill Pill { get; set; }

    public PillPiece OtherPiece { get; set; }

    public override DrBoydPieceTypes PieceType
    {
        get { return this.pieceType; }
        set
        {
            this.pieceType = value;
            this.Image.color = DrBoydGameScreen.Instance.GetColor(value);
        }
    }

    /// <summary>
    /// The other half stays in the tube on its own and falls as a single piece.
    /// </summary>
    public override void DestroyPiece()
    {
        base.DestroyPiece();
        if (OtherPiece != null)
        {
            OtherPiece.OtherPiece = null;
            OtherPiece = null;
        }
    }
}
