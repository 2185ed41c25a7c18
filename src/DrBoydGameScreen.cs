/*
 * Runs a two-level falling-pill game on a UI canvas. A coroutine sets up each level in the tube
 * and asks the doctor to throw pills until no viruses remain or the entry is blocked, then shows a
 * panel and loads the next scene. Each landed throw adds a pill to a list. On each unpaused frame,
 * Update drops pills that are gone or stuck, steers the oldest remaining one, advances the tube
 * and refreshes the labels. The failed flag is set when there is no room for a new pill, and it
 * ends both the throw loop and the level sequence.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DrBoydGameScreen : MonoBehaviour
{
    #region SerializeFields

    [SerializeField]
    private TextMeshProUGUI Level;

    [SerializeField]
    private TextMeshProUGUI Virus;

    [SerializeField]
    private TextMeshProUGUI Score;

    [SerializeField]
    private Color[] Colors;

    [SerializeField]
    private DrBoydDoctor Doctor;

    [SerializeField]
    private DrBoydTube Tube;

    [SerializeField]
    private GameObject LevelCleared;

    [SerializeField]
    private GameObject GameOver;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private AudioClip MoveSound;

    [SerializeField]
    private RectTransform PlayArea;

    [SerializeField]
    private GameObject MouseHint;

    [SerializeField]
    private GameObject GamepadHint;

    #endregion

    /// <summary>
    /// Pills thrown and not yet stuck or destroyed; only the first one is steered.
    /// </summary>
    private List<Pill> pills = new List<Pill>();
    private int lastViruses = -1;
    private bool failed;
    private int lastScore = -1;
    private float timeSinceLastMove;
    private float timeSinceLastMouseAction;
    private Canvas canvas;
    /// <summary>
    /// Reused buffer for RectTransform.GetWorldCorners: index 0 is bottom-left and index 2 is
    /// top-right.
    /// </summary>
    private Vector3[] playAreaCorners = new Vector3[4];

    public static DrBoydGameScreen Instance { get; private set; }
    
    public Color GetColor(DrBoydPieceTypes type)
    {
        return Colors[(int)type];
    }

    /// <summary>
    /// Level 1 places 4 viruses in rows 0 to 4. If it ends without failure, the cleared panel shows
    /// for 3 seconds and level 2 places 20 viruses in rows 0 to 10. Game over follows level 2
    /// whether it was cleared or failed.
    /// </summary>
    private IEnumerator Start()
    {
        Tube.InitializeLevel(4, 4);
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameCoroutine(1));
        Tube.ClearAllPieces();
        if (failed)
        {
            StartCoroutine(GameOverCoroutine());
            yield break;
        }

        LevelCleared.SetActive(true);
        yield return new WaitForSeconds(3);
        // failed is false on this path, so this hides the panel.
        LevelCleared.SetActive(failed);
        Tube.InitializeLevel(20, 10);
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameCoroutine(2));
        StartCoroutine(GameOverCoroutine());
    }

    private IEnumerator GameOverCoroutine()
    {
        Tube.ClearAllPieces();
        GameOver.SetActive(true);
        yield return new WaitForSeconds(1);
        GameLevelManager.LoadLevel("DayStart", true, null);
    }

    /// <summary>
    /// Each pass throws, waits for the throw to finish, then paces the next throw. Level 1 waits
    /// until no pill is left to steer. Level 2 waits half a second of scaled time, so several pills
    /// can fall at once. Clearing the last virus ends the waits early.
    /// </summary>
    private IEnumerator GameCoroutine(int level)
    {
        Level.text = string.Format("{0:00}", level);
        while (Tube.NumViruses > 0 && !failed)
        {
            ThrowPill();
            yield return new WaitWhile(() =>
            {
                return Doctor.IsThrowing && Tube.NumViruses > 0;
            });

            if (level == 1)
            {
                yield return new WaitWhile(() =>
                {
                    return pills.Count > 0 && Tube.NumViruses > 0;
                });
            }
            else
            {
                var waitTime = 0f;
                while (waitTime < 0.5f && !failed)
                {
                    yield return null;
                    waitTime += Time.deltaTime;
                }
            }
        }
    }
    #region Class

    /// <summary>
    /// Fails at once if an entry cell is taken. Otherwise it checks again when the throw lands,
    /// since the tube may have filled during the animation, and it drops the pill if the cleared
    /// panel is already showing.
    /// </summary>
    private void ThrowPill()
    {
        if (failed)
        {
            return;
        }

        if (!Tube.HasPlaceForNewPill())
        {
            failed = true;
            return;
        }
        
        Doctor.Throw(() =>
        {
            if (LevelCleared.activeSelf)
            {
                return;
            }

            if (Tube.HasPlaceForNewPill())
            {
                var pill = new Pill(Tube, Doctor.LeftPieceType, Doctor.RightPieceType);
                pills.Add(pill);
            }
            else
            {
                failed = true;
            }
        });
    }

    private void Awake()
    {
        // Set in Awake so the doctor's Start can read colours through Instance.
        Instance = this;
        LevelCleared.SetActive(failed);
        GameOver.SetActive(failed);
    }

    private void Update()
    {
        if (DrBoyd.Instance.IsPaused)
        {
            return;
        }

        // Pruning comes before steering, so input never goes to a pill that is stuck or gone.
        pills.RemoveAll(pill => pill == null || pill.IsDestroyed || pill.IsStuck);
        if (pills.Count > 0)
        {
            DoInput(pills[0]);
        }

        Tube.UpdateTube(Time.deltaTime);

        // Labels are rewritten only when the value changes; the -1 start values force the first
        // write. For example, 7 viruses shows as 07.
        if (Tube.NumViruses != lastViruses)
        {
            lastViruses = Tube.NumViruses;
            Virus.text = string.Format("{0:00}", Tube.NumViruses);
        }

        if (this.lastScore != Tube.Score)
        {
            lastScore = Tube.Score;
            Score.text = string.Format("{0}", Tube.Score);
        }
    }

    /// <summary>
    /// Mouse input runs every frame. Keyboard and gamepad act at most once per 0.1 seconds, one
    /// action per step, checking right, left, down and rotate in that order. The timer resets only
    /// when an action is taken, so the first press after idling acts at once.
    /// </summary>
    private void DoInput(Pill pill)
    {
        if (failed)
        {
            return;
        }

        MouseHint.SetActive(InputManager.CurrentDevice == InputDevices.MouseAndKeyboard);
        GamepadHint.SetActive(InputManager.UsingGamepad);
        
        if (InputManager.CurrentDevice == InputDevices.MouseAndKeyboard)
        {
            DoMouseInput(pill);
        }

        timeSinceLastMove += Time.deltaTime;
        if (timeSinceLastMove < 0.1f)
        {
            return;
        }

        var vertical = InputManager.GetAxisRaw("Vertical");
        var horizontal = InputManager.GetAxisRaw("Horizontal");
        var horizontalButtonDown = InputManager.GetAxis2DDown();
        var moved = false;
        // 0.25 is the dead zone on each axis.
        if (horizontalButtonDown.x > 0.25f || horizontal > 0.25f)
        {
            moved = pill.GoRight();
            timeSinceLastMove = 0;
        }
        else if (horizontalButtonDown.x < -0.25f || horizontal < -0.25f)
        {
            moved = pill.GoLeft();
            timeSinceLastMove = 0;
        }
        else if (vertical < -0.25f)
        {
            moved = pill.GoDown();
            timeSinceLastMove = 0;
        }
        else if (horizontalButtonDown.y > 0.25f || InputManager.GetButtonDown("Submit"))
        {
            moved = pill.Rotate();
            timeSinceLastMove = 0;
        }

        if (moved)
        {
            SoundUtility.Play(this.MoveSound, this.AudioSource);
        }
    }

    /// <summary>
    /// While the cursor is near the play area, the pill steps one column per frame toward the
    /// column under it. The right button rotates and the held left button drops; both share one
    /// 0.1-second timer on unscaled time.
    /// </summary>
    private void DoMouseInput(Pill pill)
    {
        this.timeSinceLastMouseAction += Time.unscaledDeltaTime;
        var moved = false;
        var worldPosition = GetWorldPosition(InputManager.MousePosition);
        var targetColumn = GetColumn(worldPosition);

        if (IsInPlayArea(worldPosition))
        {
            if (pill.Piece1.Col > targetColumn)
            {
                moved = pill.GoLeft();
            }

            if (pill.Piece1.Col < targetColumn)
            {
                moved = pill.GoRight();
            }
        }
        
        if (InputManager.GetMouseButtonDown(1) && timeSinceLastMouseAction > 0.1f)
        {
            moved = pill.Rotate();
            timeSinceLastMouseAction = 0;
        }

        if (InputManager.GetMouseButton(0) && timeSinceLastMouseAction > 0.1f)
        {
            moved = pill.GoDown();
            timeSinceLastMouseAction = 0;
        }

        if (moved)
        {
            SoundUtility.Play(this.MoveSound, this.AudioSource);
        }
    }

    /// <summary>
    /// Finds and caches the parent canvas once, maps the screen point through its camera, and
    /// flattens z to 0.
    /// </summary>
    private Vector3 GetWorldPosition(Vector3 screenPosition)
    {
        if (canvas == null)
        {
            canvas = GetComponentInParent<Canvas>();
        }

        var position = canvas.worldCamera.ScreenToWorldPoint(screenPosition);
        position.z = 0;
        return position;
    }

    /// <summary>
    /// Accepts points up to 30% of the area's width or height beyond each edge. For example, an
    /// area spanning x 0 to 10 accepts x from -3 to 13.
    /// </summary>
    private bool IsInPlayArea(Vector3 position)
    {
        PlayArea.GetWorldCorners(playAreaCorners);
        var width = playAreaCorners[2].x - playAreaCorners[0].x;
        var height = playAreaCorners[2].y - playAreaCorners[0].y;
        if (position.x < playAreaCorners[0].x - width * 0.3f)
        {
            return false;
        }

        if (position.y < playAreaCorners[0].y - height * 0.3f)
        {
            return false;
        }

        if (position.x > playAreaCorners[2].x + width * 0.3f)
        {
            return false;
        }

        if (position.y > playAreaCorners[2].y + height * 0.3f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Clamps x into the area and splits its width into 8 equal columns. For example, width 320
    /// gives 40 per column, so a point 100 past the left edge is column 2.
    /// </summary>
    private int GetColumn(Vector2 worldPosition)
    {
        PlayArea.GetWorldCorners(playAreaCorners);
        var clampedX = Mathf.Clamp(worldPosition.x, playAreaCorners[0].x, playAreaCorners[2].x) - playAreaCorners[0].x;

        var width = playAreaCorners[2].x - playAreaCorners[0].x;
        var cellWidth = width / 8;
        var column = Mathf.FloorToInt(clampedX / cellWidth);

        return column;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    #endregion
}
