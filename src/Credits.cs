/*
 * Builds a scrolling credits screen. Entries from CreditsDatabase go either into one main text
 * block, as bold or plain lines, or are dealt in turn into the column text fields. SetPosition
 * maps a 0-to-1 progress value onto the vertical offset of ItemsRoot and eases each move using the
 * last offset it stored.
 */
using System.Text;
using TMPro;
using UnityEngine;

public class Credits : MonoBehaviour
{
    private const string BoldStart = "<b>";
    private const string BoldEnd = "</b>";
    [SerializeField]
    private RectTransform RectTransform = null;
    [SerializeField]
    private RectTransform ItemsRoot = null;
    [SerializeField]
    private TextMeshProUGUI MainText = null;
    [SerializeField]
    private TextMeshProUGUI[] Columns = null;
    /// <summary>
    /// Stays null until the first SetPosition call. After that, each call moves only halfway from
    /// this value toward the new target.
    /// </summary>
    private float? previousY = null;

    public void Initialize()
    {
        InitializeText();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    // To account for the movement of the text on screen, if you set the position to 0,
    // then the text starts for the bottom of the stencil box. At 1, it has gone all the way off screen.
    public void SetPosition(float position)
    {
        float minPosition = -RectTransform.sizeDelta.y * 0.5f;
        float maxPosition = ItemsRoot.sizeDelta.y;
        float endPosition = RectTransform.sizeDelta.y * 0.5f + maxPosition;
        // For example, with a box height of 400 and an ItemsRoot height of 1000, the range runs
        // from -200 to 1200, so position 0.5 gives 500.
        float offsetPosition = Mathf.Lerp(minPosition, endPosition, position);
        if (previousY != null)
        {
            // Because of this smoothing, even MoveToStart or MoveToEnd reaches its exact end only
            // after repeated calls.
            offsetPosition = Mathf.Lerp(previousY.Value, offsetPosition, 0.5f);
        }
        previousY = offsetPosition;
        ItemsRoot.anchoredPosition = new Vector2(0.0f, offsetPosition);
    }

    [ContextMenu("Initialize Text")]
    private void InitializeText()
    {
        int columnIndex = 0;
        StringBuilder mainTextBuilder = new StringBuilder();
        StringBuilder[] columnTextBuilders = new StringBuilder[Columns.Length];
        for (int i = 0; i < Columns.Length; ++i)
        {
            columnTextBuilders[i] = new StringBuilder();
        }

        foreach (CreditsData item in CreditsDatabase.Instance.Items)
        {
            if (item.Format == CreditsFormats.Small)
            {
                columnTextBuilders[columnIndex].AppendLine(item.Text);
                ++columnIndex;
                // Deals small entries round-robin, so with three columns they go to columns 0, 1,
                // 2, 0 and so on.
                columnIndex %= Columns.Length;
            }
            else if (item.Format == CreditsFormats.Bold)
            {
                // These are TextMeshPro rich-text tags.
                mainTextBuilder.Append(BoldStart);
                mainTextBuilder.Append(item.Text);
                mainTextBuilder.Append(BoldEnd);
                mainTextBuilder.AppendLine();
            }
            else
            {
                mainTextBuilder.AppendLine(item.Text);
            }
        }
        MainText.text = mainTextBuilder.ToString();
        for (int i = 0; i < Columns.Length; ++i)
        {
            Columns[i].text = columnTextBuilders[i].ToString();
        }
    }

    [ContextMenu("MoveToStart")]
    private void MoveToStart()
    {
        SetPosition(0.0f);
    }

    [ContextMenu("MoveToEnd")]
    private void MoveToEnd()
    {
        SetPosition(1.0f);
    }
}
