/// <summary>
/// The colours of the pill puzzle's pieces; cast from 0..2 and used as indexes of the screen's colours.
/// </summary>
public enum DrBoydPieceTypes
{
    Red,
    Blue,
    Yellow
}
