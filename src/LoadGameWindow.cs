/*
 * A calendar window for loading a saved day. Opening it fills a month list from the starting month
 * through the month of the last save, selects the latest month, and lays its days out in a
 * Monday-first grid padded with empty cells. Selecting a day shows that save's day number and
 * money. Clicking a day loads it, asking for confirmation unless it is the last saved day. List
 * indices are mapped back to calendar months on the assumption that they run on from the starting
 * month.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LoadGameWindow: BaseWindowSingleton<LoadGameWindow>
{
    [SerializeField]
    private OptionsList Months;
    [SerializeField]
    private CalendarDayButton DayButtonTemplate;
    [SerializeField]
    private GameObject EmptyDayTemplate;
    [SerializeField]
    private TextMeshProUGUI InfoDate;
    [SerializeField]
    private TextMeshProUGUI InfoMoney;
    [SerializeField]
    private UIGroupNavigation Navigation;

    /// <summary>
    /// Padding cells are destroyed on every month change, while the day buttons in the next list
    /// are only hidden and then reused by GetDayButton.
    /// </summary>
    private List<GameObject> emptyDays = new List<GameObject>();
    private List<CalendarDayButton> days = new List<CalendarDayButton>();

    /// <summary>
    /// Blocks repeated clicks once a load has started; it is reset only when the confirmation is
    /// declined.
    /// </summary>
    private bool clicked;

    public override void Open()
    {
        base.Open();

        Initialize();
    }

    public void OnMonthChanged()
    {
        InitializeMonth(GetCurrentMonth());
    }

    private void OnDaySelected(int day)
    {
        // With no save for the day, including the starting date, it shows day 1 and the initial
        // bank money.
        var data = GetSaveData(day);

        // The displayed number is Day + 1, so a save with Day 0 shows as day 1, the same as the
        // starting date.
        if (data != null)
            UpdateInfo(data.Day + 1, data.Jack.Money);
        else
            UpdateInfo(1, GameParametersDatabase.Instance.InitialMoneyInBank);
    }

    private void UpdateInfo(int dayNumbre, int money)
    {
        InfoDate.text = TextDatabase.GetLocalizedText("Day") + " " + dayNumbre;
        InfoMoney.text = TextFormatter.Money(money);
    }

    private void OnDayClick(int day)
    {
        if (clicked)
        {
            return;
        }

        clicked = true;

        var data = GetSaveData(day);

        // Loading the most recent save skips the confirmation. Any other day asks first, including
        // the starting date, whose null data never equals LastDay.
        if (data != GameManager.GameSave.LastDay)
        {
            BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("LoadGameConfirmation"), (bool accepted) =>
            {
                if (accepted)
                {
                    LoadGame(data);
                }
                else
                {
                    clicked = false;
                }
            });
        }
        else
        {
            LoadGame(data);
        }
    }

    private static void LoadGame(GameState saveData)
    {
        // Without save data, -1 is passed to LoadDay.
        var day = saveData != null ? saveData.Day : -1;
        GameLevelManager.LoadDay(day);
    }

    private void Initialize()
    {
        InitializeMonthList();

        InitializeMonth(GetCurrentMonth(), true);
    }

    private void InitializeMonthList()
    {
        Months.Clear();
        var month = new DateTime(GameParametersDatabase.Instance.StartingYear, GameParametersDatabase.Instance.StartingMonth, 1);
        var lastDay = GameManager.GameSave.LastDay.DateToLoad;
        // Adds one entry per month from the starting month up to the last save's date. For
        // example, a start on 1 November with the last save on 3 January gives November, December
        // and January, because 1 January is still at or before 3 January.
        while (month <= lastDay)
        {
            AddMonth(month.Month);
            month = month.AddMonths(1);
        }

        // Selects the latest month, so the window opens on the most recent saves.
        Months.CurrentIndex = Months.Count - 1;
    }

    private void AddMonth(int month)
    {
        Months.AddItem(TextDatabase.GetLocalizedText("Month" + month));
    }

    private void InitializeMonth(int month, bool selectLastItem = false)
    {
        ClearDays();

        // Rebuilds the date from the month number alone. Months before StartingMonth are placed in
        // the following year, so the list is assumed to span at most twelve months.
        var day = new DateTime(GameParametersDatabase.Instance.StartingYear, 1, 1).AddMonths(month - 1);

        if (month < GameParametersDatabase.Instance.StartingMonth)
        {
            day = day.AddYears(1);
        }

        var daysInWeek = 7;

        // what day of the week is the first of the month
        var numEmptyHeadItems = ((int)day.DayOfWeek + 6) % daysInWeek;

        // The count above maps DayOfWeek, where Sunday is 0, onto a Monday-first week: a month
        // starting on Sunday gets 6 empty cells, Monday 0 and Wednesday 2.
        for (var i = 0; i < numEmptyHeadItems; i++)
        {
            AddEmptyDay();
        }

        // Steps one day at a time until the month changes, so 28 to 31 buttons are set up.
        while (day.Month == month)
        {
            SetupDayButton(day);

            day = day.AddDays(1);
        }

        Navigation.Activate(true);

        // Only the build made by Open selects the last item; month changes leave the selection to
        // the navigation group.
        if (selectLastItem)
        {
            Navigation.SelectLastItem();
        }
    }

    private void ClearDays()
    {
        // The templates stay in the hierarchy as clone sources but are hidden so they never appear
        // as cells.
        DayButtonTemplate.gameObject.SetActive(false);
        EmptyDayTemplate.gameObject.SetActive(false);

        foreach (var emptyDay in emptyDays)
        {
            // DestroyImmediate removes the cells this frame, before new padding is created under
            // the same parent.
            DestroyImmediate(emptyDay);
        }

        emptyDays.Clear();

        foreach (var day in days)
        {
            day.gameObject.SetActive(false);
        }
    }

    private void AddEmptyDay()
    {
        var emptyDay = Instantiate(EmptyDayTemplate);
        emptyDay.transform.SetParent(DayButtonTemplate.transform.parent);
        // Each clone is inserted at the hidden template's sibling position rather than appended,
        // so padding lands where the template sits instead of after the pooled day buttons.
        emptyDay.transform.SetSiblingIndex(EmptyDayTemplate.transform.GetSiblingIndex());
        // SetParent keeps the world transform by default, so the local scale is reset to one.
        emptyDay.transform.localScale = Vector3.one;
        emptyDay.SetActive(true);

        emptyDays.Add(emptyDay);
    }

    private void SetupDayButton(DateTime date)
    {
        // The pool index is the zero-based day of the month, so day 1 always reuses the first
        // pooled button.
        var dayButton = GetDayButton(date.Day - 1);

        var available = ShouldBeAvailable(date);

        dayButton.Initialize(date.Day, available, OnDaySelected, OnDayClick);
    }

    /// <summary>
    /// A day is loadable if it is the starting date, the last save's date, or a saved day that is a
    /// forced checkpoint or a Monday. Only the month and day are compared, not the year.
    /// </summary>
    private bool ShouldBeAvailable(DateTime date)
    {
        if (GameParametersDatabase.Instance.StartingDate.Month == date.Month &&
            GameParametersDatabase.Instance.StartingDate.Day == date.Day)
            return true;

        if (GameManager.GameSave.LastDay.DateToLoad.Month == date.Month &&
            GameManager.GameSave.LastDay.DateToLoad.Day == date.Day)
            return true;

        // GetSaveData searches the currently selected month, so date must fall in that month.
        var data = GetSaveData(date.Day);

        if (data != null)
        {
            if (data.IsForcedCheckPoint)
                return true;

            if (date.DayOfWeek == DayOfWeek.Monday)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Maps a list index back to a month number and wraps past December. For example, starting
    /// month 11 with index 2 gives 13, which becomes 1 (January).
    /// </summary>
    private int GetCurrentMonth()
    {
        var month = Months.CurrentIndex + GameParametersDatabase.Instance.StartingMonth;

        if (month > 12)
        {
            month -= 12;
        }

        return month;
    }

    private GameState GetSaveData(int dayInMonth)
    {
        var month = GetCurrentMonth();

        // The starting date never returns save data, so picking it means a fresh start.
        if (GameParametersDatabase.Instance.StartingDate.Month == month &&
            GameParametersDatabase.Instance.StartingDate.Day == dayInMonth)
        {
            return null;
        }

        // A linear search on month and day only; the first match wins.
        foreach (var gameState in GameManager.GameSave.FinishedDays)
        {
            if (gameState.DateToLoad.Day == dayInMonth &&
                gameState.DateToLoad.Month == month)
            {
                return gameState;
            }
        }

        return null;
    }

    private CalendarDayButton GetDayButton(int dayIndex)
    {
        CalendarDayButton day = null;

        // Reuses the pooled button for this index if there is one; otherwise it clones the
        // template and adds it to the pool, which never shrinks.
        if (days.Count > dayIndex)
        {
            day = days[dayIndex];
        }
        else
        {
            day = Instantiate(DayButtonTemplate.gameObject).GetComponent<CalendarDayButton>();
            day.transform.SetParent(DayButtonTemplate.transform.parent);
            day.transform.localScale = Vector3.one;
            days.Add(day);
        }

        day.gameObject.SetActive(true);

        return day;
    }
}
