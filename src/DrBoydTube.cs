/*
 * Owns the tube grid of viruses and pill halves, with row 0 at the bottom, so falling means moving
 * to a lower row. New pieces enter at the two middle cells of the top row. Once half a second has
 * built up, UpdateTube moves every free half and pill pair down one row. Only on a step where
 * nothing moved does it destroy runs of four or more of one colour and add to the score. PutPiece
 * is the only code that writes a piece into a cell, and moves clear the old cell before calling
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrBoydTube : MonoBehaviour
{
    /// <summary>
    /// Seconds of accumulated time between fall steps.
    /// </summary>
    private const float timeBetweenMoves = 0.5f;

    [SerializeField]
    private Transform Grid;

    [SerializeField]
    private float CellWith = 40f;

    [SerializeField]
    private float CellHeight = 40f;

    [SerializeField]
    private int NumRows = 15;

    [SerializeField]
    private int NumCols = 8;

    [SerializeField]
    private PillPiece PillPiecePrefab;
    
    [SerializeField]
    private Virus VirusRedPrefab;
    
    [SerializeField]
    private Virus VirusBluePrefab;
    
    [SerializeField]
    private Virus VirusYellowPrefab;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private AudioClip DestroySound;

    [SerializeField]
    private AudioClip VirusDestroySound;

    private float timeSinceLastMove;

    public int NumViruses { get; private set; }
    public int Score { get; private set; }

    /// <summary>
    /// Grid indexed [row, col], allocated in Awake from NumRows and NumCols.
    /// </summary>
    private DrBoydPiece[,] pieces;

    /// <summary>
    /// Places viruses at random empty cells in rows 0 to maxRow inclusive, retrying on taken cells.
    /// maxRow must be below NumRows and numViruses no more than the free cells there; otherwise
    /// indexing throws or the loop never ends. For example, (4, 4) puts 4 viruses in rows 0 to 4.
    /// </summary>
    public void InitializeLevel(int numViruses, int maxRow)
    {
        ClearAllPieces();

        NumViruses = numViruses;
        while (numViruses > 0)
        {
            var row = Random.Range(0, maxRow + 1);
            var col = Random.Range(0, NumCols);
            if (pieces[row, col] == null)
            {
                var virus = CreateAVirus((DrBoydPieceTypes)Random.Range(0, 3));
                PutPiece(virus, row, col);
                numViruses--;
            }
        }
    }

    /// <summary>
    /// Only Red, Blue and Yellow have prefabs. The new piece is parented to Grid at unit scale, and
    /// PutPiece later sets its real position.
    /// </summary>
    public Virus CreateAVirus(DrBoydPieceTypes type)
    {
        Virus piece = null;
        switch (type)
        {
            case DrBoydPieceTypes.Red:
                piece = Instantiate<Virus>(VirusRedPrefab);
                break;
            case DrBoydPieceTypes.Blue:
                piece = Instantiate<Virus>(VirusBluePrefab);
                break;
            case DrBoydPieceTypes.Yellow:
                piece = Instantiate<Virus>(VirusYellowPrefab);
                break;
        }

        piece.transform.SetParent(Grid);
        piece.transform.localScale = Vector3.one;
        piece.transform.localPosition = Vector3.zero;
        return piece;
    }

    public PillPiece CreateAPillPiece(DrBoydPieceTypes type)
    {
        var piece = Instantiate<PillPiece>(PillPiecePrefab);
        piece.PieceType = type;
        piece.transform.SetParent(Grid);
        piece.transform.localScale = Vector3.one;
        piece.transform.localPosition = Vector3.zero;
        return piece;
    }

    /// <summary>
    /// Overwrites the target cell without clearing the piece's old cell, so a caller that moves a
    /// piece must null that cell first.
    /// </summary>
    public void PutPiece(DrBoydPiece piece, int row, int col)
    {
        piece.Row = row;
        piece.Col = col;
        piece.Position = GetCellPosition(row, col);

        pieces[row, col] = piece;
    }

    /// <summary>
    /// Both entry cells must be free; with 8 columns these are columns 3 and 4 of the top row.
    /// </summary>
    public bool HasPlaceForNewPill()
    {
        return pieces[NumRows - 1, NumCols / 2 - 1] == null && pieces[NumRows - 1, NumCols / 2] == null;
    }

    public void PutPieceInEntryeft(PillPiece piece)
    {
        PutPiece(piece, NumRows - 1, NumCols / 2 - 1);
    }

    public void PutPieceInEntryRight(PillPiece piece)
    {
        PutPiece(piece, NumRows - 1, NumCols / 2);
    }

    /// <summary>
    /// No range or occupancy check is made; the caller must know the target is valid.
    /// </summary>
    public void MovePiece(PillPiece piece, int rowOffset, int colOffset)
    {
        var newRow = piece.Row + rowOffset;
        var newCol = piece.Col + colOffset;

        pieces[piece.Row, piece.Col] = null;
        PutPiece(piece, newRow, newCol);
    }

    /// <summary>
    /// Each target must be in range and either empty or held by the other half, since that half
    /// moves too. Both old cells are cleared before either piece is put. Clearing afterwards would,
    /// for a pair moving right, put piece1 into piece2's old cell and then erase it.
    /// </summary>
    public bool TryMoveTuple(DrBoydPiece piece1, DrBoydPiece piece2, int rowOffset, int colOffset)
    {
        var row1 = piece1.Row + rowOffset;
        var col1 = piece1.Col + colOffset;

        if (!IsInfRange(row1, col1))
        {
            return false;
        }

        if (pieces[row1, col1] != null && pieces[row1, col1] != piece2)
        {
            return false;
        }

        var row2 = piece2.Row + rowOffset;
        var col2 = piece2.Col + colOffset;

        if (!IsInfRange(row2, col2))
        {
            return false;
        }

        if (pieces[row2, col2] != null && pieces[row2, col2] != piece1)
        {
            return false;
        }
        
        pieces[piece1.Row, piece1.Col] = null;
        pieces[piece2.Row, piece2.Col] = null;
        
        pieces[row1, col1] = null;
        pieces[row2, col2] = null;

        PutPiece(piece1, row1, col1);
        PutPiece(piece2, row2, col2);

        return true;
    }

    /// <summary>
    /// Picks the turn from the pair's layout and cycles through four layouts: piece1 left, then
    /// piece1 below, then piece2 left, then piece1 on top. Each turn tries in place, then with one
    /// shift. For example, a pair at (14,3),(14,4) in a 15-row tube cannot reach row 15, so it
    /// lands at (13,3),(14,3).
    /// </summary>
    public bool TryRotateTuple(PillPiece piece1, PillPiece piece2)
    {
        if (piece1.Col < piece2.Col)
        {
            return TryRotateTupleToVertical(piece1, piece2);
        }

        if (piece1.Row < piece2.Row)
        {
            return TryRotateTupleToHorizontalReversed(piece1, piece2);
        }

        if (piece1.Col > piece2.Col)
        {
            return TryRotateTupleToVerticalReversed(piece1, piece2);
        }

        return TryRotateTupleToHorizontal(piece1, piece2);
    }

    /// <summary>
    /// Out-of-range cells count as not empty, so walls read as blocked.
    /// </summary>
    public bool IsEmpty(int row, int col)
    {
        if (row < 0 || row >= NumRows || col < 0 || col >= NumCols)
        {
            return false;
        }

        return pieces[row, col] == null;
    }

    /// <summary>
    /// Also zeroes NumViruses, which ends the game loop's waits on viruses.
    /// </summary>
    public void ClearAllPieces()
    {
        for (int row = 0; row < NumRows; row++)
        {
            for (int col = 0; col < NumCols; col++)
            {
                var piece = pieces[row, col];
                if (piece != null)
                {
                    piece.DestroyPiece();
                    pieces[row, col] = null;
                }
            }
        }

        NumViruses = 0;
    }

    /// <summary>
    /// Falls are resolved before matches: runs are checked only on a step where nothing fell. Time
    /// left over beyond the interval is dropped.
    /// </summary>
    public void UpdateTube(float deltaTime)
    {
        timeSinceLastMove += deltaTime;
        if (timeSinceLastMove < timeBetweenMoves)
        {
            return;
        }

        timeSinceLastMove = 0;
        if (!MoveDownPills(deltaTime))
        {
            DestroyPieces();
        }
    }

    /// <summary>
    /// Scans from row 0 upward, so a falling piece lands in a row already scanned and moves at most
    /// one row per step. Pieces below free their cells before those above are checked. A pair is
    /// moved once, from the half whose partner sits at the same or higher row and column; a pair
    /// that cannot fall is marked stuck.
    /// </summary>
    private bool MoveDownPills(float deltaTime)
    {
        var moved = false;
        for (int row = 0; row < NumRows; row++)
        {
            for (int col = 0; col < NumCols; col++)
            {
                var piece1 = pieces[row, col] as PillPiece;
                if (piece1 == null)
                {
                    continue;
                }

                if (piece1.OtherPiece == null)
                {
                   if (TryMovePiece(piece1, -1, 0))
                   {
                       moved = true;
                   }
                }
                else
                {
                    var piece2 = piece1.OtherPiece;
                    if (piece2.Row >= piece1.Row && piece2.Col >= piece1.Col)
                    {
                        if (!TryMoveTuple(piece1, piece2, -1, 0))
                        {
                            piece1.Pill.IsStuck = true;
                        }
                        else
                        {
                            moved = true;
                        }                        
                    }
                }
            }
        }

        return moved;
    }

    private bool TryMovePiece(DrBoydPiece piece, int rowOffset, int colOffset)
    {
        var newRow = piece.Row + rowOffset;
        var newCol = piece.Col + colOffset;
        
        if (!IsInfRange(newRow, newCol) || pieces[newRow, newCol] != null)
        {
            return false;
        }

        pieces[piece.Row, piece.Col] = null;
        PutPiece(piece, newRow, newCol);
        return true;
    }

    /// <summary>
    /// Target: piece2 directly above piece1; if that is blocked, the same layout one row lower.
    /// </summary>
    private bool TryRotateTupleToVertical(PillPiece piece1, PillPiece piece2)
    {
        var row1 = piece1.Row;
        var col1 = piece1.Col;

        var row2 = row1 + 1;
        var col2 = col1;

        if (TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2))
        {
            return true;
        }

        row1--;
        row2--;

        return TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2);
    }

    /// <summary>
    /// Target: piece2 takes piece1's cell and piece1 goes to its right; if that is blocked, both
    /// shift one column left.
    /// </summary>
    private bool TryRotateTupleToHorizontalReversed(PillPiece piece1, PillPiece piece2)
    {
        var row1 = piece1.Row;
        var col1 = piece1.Col + 1;

        var row2 = piece2.Row - 1;
        var col2 = piece2.Col;

        if (TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2))
        {
            return true;
        }

        col1--;
        col2--;

        return TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2);
    }

    /// <summary>
    /// Target: piece1 directly above piece2, which stays put; if that is blocked, one row lower.
    /// </summary>
    private bool TryRotateTupleToVerticalReversed(PillPiece piece1, PillPiece piece2)
    {
        var row1 = piece1.Row + 1;
        var col1 = piece1.Col - 1;

        var row2 = piece2.Row;
        var col2 = piece2.Col;

        if (TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2))
        {
            return true;
        }

        row1--;
        row2--;

        return TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2);
    }

    /// <summary>
    /// Target: piece1 takes piece2's cell and piece2 goes to its right; if that is blocked, both
    /// shift one column left.
    /// </summary>
    private bool TryRotateTupleToHorizontal(PillPiece piece1, PillPiece piece2)
    {
        var row1 = piece1.Row - 1;
        var col1 = piece1.Col;

        var row2 = piece2.Row;
        var col2 = piece2.Col + 1;

        if (TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2))
        {
            return true;
        }

        col1--;
        col2--;

        return TryMoveTupleTo(piece1, piece2, row1, col1, row2, col2);
    }

    /// <summary>
    /// Like TryMoveTuple but to absolute cells. A target may hold either half, which lets a half
    /// move into its partner's old cell.
    /// </summary>
    private bool TryMoveTupleTo(PillPiece piece1, PillPiece piece2, int row1, int col1, int row2, int col2)
    {
        if (!IsInfRange(row1, col1) || !IsInfRange(row2, col2))
        {
            return false;
        }

        if (pieces[row1, col1] != null && pieces[row1, col1] != piece1 && pieces[row1, col1] != piece2)
        {
            return false;
        }

        if (pieces[row2, col2] != null && pieces[row2, col2] != piece1 && pieces[row2, col2] != piece2)
        {
            return false;
        }

        pieces[piece1.Row, piece1.Col] = null;
        pieces[piece2.Row, piece2.Col] = null;

        PutPiece(piece1, row1, col1);
        PutPiece(piece2, row2, col2);

        return true;
    }

    /// <summary>
    /// Works in two passes. The first marks every run, so a piece in both a row run and a column
    /// run is scored once. The second clears marked cells and scores 10 per virus, which also
    /// lowers NumViruses, and 1 per pill half. Each sound plays at most once per step.
    /// </summary>
    private void DestroyPieces()
    {
        for (int row = 0; row < NumRows; row++)
        {
            for (int col = 0; col < NumCols; col++)
            {
                var piece = pieces[row, col];
                if (piece == null)
                {
                    continue;
                }

                FindHorizontalMatch(row, col);
                FindVerticalMatch(row, col);
            }
        }

        var playSound = false;
        var playVirusSound = false;
        for (int row = 0; row < NumRows; row++)
        {
            for (int col = 0; col < NumCols; col++)
            {
                var piece = pieces[row, col];
                if (piece == null || !piece.IsDestroyed)
                {
                    continue;
                }

                if (piece is Virus)
                {
                    NumViruses--;
                    Score += 10;
                    playVirusSound = true;
                }
                else
                {
                    Score += 1;
                    playSound = true;
                }

                pieces[row, col] = null;
            }
        }

        if (playVirusSound)
        {
            SoundUtility.PlayOneShot(VirusDestroySound, AudioSource);
        }

        if (playSound)
        {
            SoundUtility.PlayOneShot(this.DestroySound, AudioSource);
        }
    }

    /// <summary>
    /// Counts same-type pieces rightward from (row, col), stopping at a pill half whose pill is
    /// still falling, and destroys the run if it reaches 4. Runs are checked from every start cell,
    /// so a run of 5 is found twice and DestroyPiece ignores the repeat.
    /// </summary>
    private void FindHorizontalMatch(int row, int col)
    {
        var type = pieces[row, col].PieceType;
        var matches = 1;
        for (int i = col + 1; i < NumCols; i++)
        {
            var piece = pieces[row, i];
            if (piece == null || piece.PieceType != type)
            {
                break;
            }

            var pillPiece = piece as PillPiece;
            if (pillPiece != null && !pillPiece.Pill.IsStuck)
            {
                break;
            }

            matches++;
        }

        if (matches >= 4)
        {
            for (int i = col; i < col + matches; i++)
            {
                pieces[row, i].DestroyPiece();
            }
        }
    }

    /// <summary>
    /// Same as the horizontal check, counting upward through rows.
    /// </summary>
    private void FindVerticalMatch(int row, int col)
    {
        var type = pieces[row, col].PieceType;
        var matches = 1;
        for (int i = row + 1; i < NumRows; i++)
        {
            var piece = pieces[i, col];
            if (piece == null || piece.PieceType != type)
            {
                break;
            }

            var pillPiece = piece as PillPiece;
            if (pillPiece != null && !pillPiece.Pill.IsStuck)
            {
                break;
            }

            matches++;
        }

        if (matches >= 4)
        {
            for (int i = row; i < row + matches; i++)
            {
                pieces[i, col].DestroyPiece();
            }
        }
    }

    /// <summary>
    /// Returns the centre of the cell in anchored coordinates. For example, row 0, col 3 with
    /// 40-unit cells gives (140, 20).
    /// </summary>
    private Vector2 GetCellPosition(int row, int col)
    {
        return new Vector2((col + 0.5f) * this.CellWith, (row + 0.5f) * this.CellHeight);
    }

    private bool IsInfRange(int row, int col)
    {
        return row >= 0 && row < NumRows && col >= 0 && col < NumCols;
    }

    /// <summary>
    /// Allocated here, so the grid size comes from the serialized NumRows and NumCols.
    /// </summary>
    private void Awake()
    {
        pieces = new DrBoydPiece[NumRows, NumCols];
    }
}
