using UnityEngine;

/// <summary>
/// A virus in the tube. Each colour has its own prefab, which sets the type.
/// </summary>
public class Virus : DrBoydPiece
{
    [SerializeField]
    private DrBoydPieceTypes Type;

    public override DrBoydPieceTypes PieceType
    {
        get { return this.Type; }
    }
}
