/*
 * Runs gamepad navigation across a row of clickable map buildings. Start waits for in-game time to
 * pass, then enables the buildings and remembers the default one as the current selection. Each
 * frame, Update stops everything once the shift ends. It also pauses and clears highlights while a
 * window is open or the gamepad is not in use, and restores the highlight on resume. While
 * running, DoInput moves the selection between interactable buildings and clicks the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapBuildingsManager : MonoBehaviour
{
    [SerializeField]
    private ClickableBuilding[] Buildings;
    [SerializeField]
    ClickableBuilding DefaultBuilding;

    int currentIndex;
    bool isEnabled = true;
    bool started;
    bool ended;

    bool paused;
    float moveTimer;
    float clickTimer;

    public void Disable()
    {
        DisableAll();
        isEnabled = false;
    }

    public void Enable()
    {
        EnableAll();

        if (InputManager.UsingGamepad)
        {
            SelectCurrent();
        }
        isEnabled = true;
    }

    /// <summary>
    /// Polls every half second until HoursPassed reaches 0.2; Update ignores input until started is
    /// set. If DefaultBuilding is not in the array, currentIndex stays 0.
    /// </summary>
    IEnumerator Start()
    {
        while (GameManager.State.HoursPassed < 0.2f)
        {
            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < Buildings.Length; i++)
        {
            if (isEnabled)
            {
                Buildings[i].Enable();
            }

            if (Buildings[i] == DefaultBuilding)
            {
                currentIndex = i;
                if (InputManager.UsingGamepad && isEnabled)
                {
                    DefaultBuilding.Select();
                }
            }
        }
        started = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!started || ended || !isEnabled)
        {
            return;
        }

        // Once ended is set, the first check in Update returns, so DisableAll runs a single time.
        if (!ended && GameManager.State.ShiftFinished)
        {
            DisableAll();
            ended = true;
            return;

        }

        // Pausing clears every highlight; resuming reselects only currentIndex, so the remembered
        // position survives the pause.
        if (!paused)
        {
            if (WindowManager.AnyWindowOpen || !InputManager.UsingGamepad)
            {
                DeselectAll();
                paused = true;
            }
        }
        else
        {
            if (InputManager.UsingGamepad && !WindowManager.AnyWindowOpen)
            {
                SelectCurrent();
                paused = false;
            }
        }

        if (!paused)
        {
            DoInput();
        }
    }

    void DoInput()
    {
        //Moving horizontally
        moveTimer += Time.unscaledDeltaTime;
        if (moveTimer > 0.2f)
        {
            float move = InputManager.GetAxisRaw("MapHorizontal");
            int index = currentIndex;

            if (move > 0.75f)
            {
                SelectNext();
            }
            if (move < -0.75f)
            {
                SelectPrevious();
            }

            // The timer resets only on a real move. Holding right therefore steps once every 0.2
            // s, and pressing at the end of the row leaves the timer primed.
            if (index != currentIndex)
            {
                moveTimer = 0.0f;
            }
        }

        //Pressing the button
        clickTimer += Time.deltaTime;
        if (clickTimer > 0.5f)
        {
            if (InputManager.GetButton("BuildingSelect"))
            {
                clickTimer = 0.0f;
                Buildings[currentIndex].Click();
            }
        }
    }

    /// <summary>
    /// Scans forward past non-interactable buildings without wrapping; if none is found, the
    /// selection is unchanged.
    /// </summary>
    void SelectNext()
    {
        for (int i = currentIndex + 1; i < Buildings.Length; i++)
        {
            if (Buildings[i].Interactable)
            {
                Buildings[currentIndex].Deselect();
                Buildings[i].Select();

                currentIndex = i;
                break;
            }
        }
    }

    void SelectPrevious()
    {
        for (int i = currentIndex - 1; i >= 0; i--)
        {
            if (Buildings[i].Interactable)
            {
                Buildings[currentIndex].Deselect();
                Buildings[i].Select();

                currentIndex = i;
                break;
            }
        }
    }


    void DisableAll()
    {
        for (int i = 0; i < Buildings.Length; i++)
        {
            Buildings[i].Disable();
        }
    }

    void EnableAll()
    {
        for (int i = 0; i < Buildings.Length; i++)
        {
            Buildings[i].Enable();
        }
    }

    void DeselectAll()
    {
        for (int i = 0; i < Buildings.Length; i++)
        {
            Buildings[i].Deselect();
        }
    }

    /// <summary>
    /// Leaves exactly one building, the one at currentIndex, selected.
    /// </summary>
    void SelectCurrent()
    {
        for (int i = 0; i < Buildings.Length; i++)
        {
            if (currentIndex == i)
            {
                Buildings[i].Select();
            }
            else
            {
                Buildings[i].Deselect();
            }
        }
    }
}
