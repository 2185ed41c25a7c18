/// <summary>
/// A falling pill: two pieces side by side in the tube, Piece1 on the left (or below) and Piece2 on the right (or
/// above). It enters at the tube's top row in the two middle columns.
/// </summary>
public class Pill
{
    private DrBoydTube tube;

    public Pill(DrBoydTube tube, DrBoydPieceTypes leftType, DrBoydPieceTypes rightType)
    {
        this.tube = tube;
        Piece1 = tube.CreateAPillPiece(leftType);
        Piece2 = tube.CreateAPillPiece(rightType);
        Piece1.Pill = this;
        Piece2.Pill = this;
        Piece1.OtherPiece = Piece2;
        Piece2.OtherPiece = Piece1;
        tube.PutPieceInEntryeft(Piece1);
        tube.PutPieceInEntryRight(Piece2);
    }

    public PillPiece Piece1 { get; private set; }

    public PillPiece Piece2 { get; private set; }

    /// <summary>
    /// Set by the tube when the pill could not fall any further.
    /// </summary>
    public bool IsStuck { get; set; }

    public bool IsDestroyed
    {
        get { return Piece1.IsDestroyed || Piece2.IsDestroyed; }
    }

    public bool GoLeft()
    {
        return tube.TryMoveTuple(Piece1, Piece2, 0, -1);
    }

    public bool GoRight()
    {
        return tube.TryMoveTuple(Piece1, Piece2, 0, 1);
    }

    public bool GoDown()
    {
        return tube.TryMoveTuple(Piece1, Piece2, -1, 0);
    }

    public bool Rotate()
    {
        return tube.TryRotateTuple(Piece1, Piece2);
    }
}
