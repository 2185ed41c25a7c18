/*
 * Switches a shift window between the current-shift grid and a next-shift grid of employee cards.
 * Next-shift cards are built only when that view is first opened. Later openings add cards just
 * for employees not yet shown, then re-sort and pad the grid with empty cells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NextShiftToggle : MonoBehaviour
{
    [SerializeField]
    private ShiftWindow ShiftWindow;

    [SerializeField]
    private Transform NextShiftTitle;
    [SerializeField]
    private TMPro.TextMeshProUGUI NextShiftTitleText;
    [SerializeField]
    private Image NextShiftTitleBackground;
    [SerializeField]
    private GameObject NextShiftHint;
    [SerializeField]
    private Transform NextShiftGrid;

    [SerializeField]
    private Transform CurrentShiftTitle;
    [SerializeField]
    private Image CurrentShiftBackground;
    [SerializeField]
    private GameObject CurrentShiftHint;
    [SerializeField]
    private Transform CurrentShiftGrid;

    [SerializeField]
    private EmployeeCard CardPrefab;
    [SerializeField]
    private GameObject EmptyCellTemplate;

    /// <summary>
    /// True while the current shift is shown; Start sets it, and the two Show methods change it.
    /// </summary>
    private bool showingCurrentShift;
    [SerializeField]
    private int NumCellsInARow = 8;

    /// <summary>
    /// Makes the first AddCards sort and pad the grid even when no card was added, so an empty next
    /// shift still shows empty cells.
    /// </summary>
    private bool firstUpdate = true;

    /// <summary>
    /// Employees that already have cards, parallel to cards. Entries are never removed, so cards
    /// persist across toggles.
    /// </summary>
    private List<Employee> cops = new List<Employee>();
    private Dictionary<Employee, EmployeeCard> cards = new Dictionary<Employee, EmployeeCard>();
    private List<GameObject> emptyCells = new List<GameObject>();

    [SerializeField]
    private Color SelectedTitleColor = Color.blue;
    [SerializeField]
    private Color UnselectedTitleColor = Color.blue;

    public void ShowCurrentShift()
    {
        // Ignored while the shift window lacks focus or another holder has exclusive input focus.
        if (!this.ShiftWindow.HasFocus || InputManager.ExclusiveFocusHolder != null)
        {
            return;
        }
        if (showingCurrentShift)
        {
            return;
        }
        showingCurrentShift = true;
        UpdateUI();
    }

    public void ShowNextShift()
    {
        if (!this.ShiftWindow.HasFocus || InputManager.ExclusiveFocusHolder != null)
        {
            return;
        }
        if (!showingCurrentShift)
        {
            return;
        }
        showingCurrentShift = false;
        UpdateUI();
    }

    void Start()
    {
        // Only the title is filled here; the next-shift cards wait until the first ShowNextShift.
        NextShiftTitleText.text = GameManager.State.Shift.NextShift().GetText();
        showingCurrentShift = true;
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (showingCurrentShift)
        {
            // The title that is not selected becomes the first sibling.
            this.NextShiftTitle.SetAsFirstSibling();
            CurrentShiftBackground.color = SelectedTitleColor;
            NextShiftTitleBackground.color = UnselectedTitleColor;
        }
        else
        {
            this.CurrentShiftTitle.SetAsFirstSibling();
            CurrentShiftBackground.color = UnselectedTitleColor;
            NextShiftTitleBackground.color = SelectedTitleColor;
        }
        NextShiftHint.SetActive(showingCurrentShift);
        CurrentShiftHint.SetActive(!showingCurrentShift);
        NextShiftGrid.gameObject.SetActive(!showingCurrentShift);
        CurrentShiftGrid.gameObject.SetActive(showingCurrentShift);
        if (!showingCurrentShift)
        {
            // Runs on every switch to the next shift and adds only employees not yet carded.
            this.AddCards();
        }
    }

    private void AddCards()
    {
        var wasUpdated = false;
        foreach (var cop in GameManager.State.Employees.Employees)
        {
            // Skips people who will not be on the next shift (their own shift, after a pending
            // move, is today's) and do not work extra; only employees appearing on the next shift
            // get cards.
            if (!cop.WorksExtra && ((cop.Shift != GameManager.State.Shift) == cop.IsMovingToOtherShift))
            {
                continue;
            }
            // Employees who already have a card are skipped, so each employee gets at most one
            // card.
            if (cops.Contains(cop))
            {
                continue;
            }
            if (cop.IsAbsentTomorrow)
            {
                continue;
            }
            this.AddCard(cop);
            wasUpdated = true;
        }

        if (wasUpdated || firstUpdate)
        {
            // Sorted with Employee's default comparison, then placed in reverse. With sorted [A,
            // B, C], C goes to index 0, B to 1 and A to 2. Empty cells are rebuilt afterwards, so
            // they end up after the cards.
            this.cops.Sort();
            for (int i = this.cops.Count - 1; i >= 0; i--)
            {
                var cop = this.cops[i];
                this.cards[cop].transform.SetSiblingIndex(this.cops.Count - i - 1);
            }
            this.UpdateEmptyCells();
        }
        firstUpdate = false;
    }

    private void AddCard(Employee cop)
    {
        var card = Instantiate(CardPrefab);
        card.Initialize(cop);
        card.transform.SetParent(NextShiftGrid);
        card.transform.localScale = Vector3.one;
        this.cops.Add(cop);
        this.cards[cop] = card;
    }

    private void UpdateEmptyCells()
    {
        foreach (var cell in emptyCells)
        {
            cell.SetActive(false);
            // Hidden first because Destroy takes effect only at the end of the frame.
            Destroy(cell);
        }
        emptyCells.Clear();
        var filledCells = cops.Count;
        int numEmptyCells = 0;
        // NumCellsInARow must be above zero, since the modulo would throw. The first step fills
        // out the last row. The second step applies when the cards number at most one row, and
        // pads to two rows. With 8 per row: 5 cards gives 11 empty cells, 0 gives 16, 9 gives 7,
        // and 17 gives 7.
        if (filledCells % NumCellsInARow != 0)
        {
            numEmptyCells = NumCellsInARow - filledCells % NumCellsInARow;
        }
        if (filledCells + filledCells <= NumCellsInARow * 2)
        {
            numEmptyCells = NumCellsInARow * 2 - filledCells;
        }
        for (int i = 0; i < numEmptyCells; i++)
        {
            var cell = Instantiate(EmptyCellTemplate);
            cell.transform.SetParent(NextShiftGrid);
            cell.transform.localScale = Vector3.one;
            this.emptyCells.Add(cell);
        }
    }
}
