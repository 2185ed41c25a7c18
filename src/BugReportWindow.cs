/*
 * Window for writing and sending a bug report. Show asks the uploader to gather data and opens the
 * window with the screenshot once that is done. The sending flag blocks repeat sends and closing
 * while the upload runs. Outside the editor the cursor is shown while the window is open and
 * hidden on close.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BugReportWindow : BaseWindow
{
    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private InputField Email;

    [SerializeField]
    private InputField Description;

    [SerializeField]
    private RawImage Screenshot;

    [SerializeField]
    private TextMeshProUGUI Status;

    private bool sending;

    [ContextMenu("Show")]
    public void Show()
    {
        BugReportUploader.Instance.GatherReportData(delegate
        {
            Screenshot.texture = BugReportUploader.Instance.Screenshot;
            Open();
        });
    }

    public override void Open()
    {
        base.Open();
        Texture texture = Screenshot.texture;
        Rect rect = Screenshot.rectTransform.rect;
        // Matches the image width to the screenshot aspect ratio at the current height; e.g.
        // height 300 with a 1920x1080 shot gives width 533.3.
        rect.width = rect.height * texture.width / texture.height;
        Screenshot.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
        Status.text = string.Empty;
        if (!Application.isEditor)
        {
            Cursor.visible = true;
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Email.Select();
    }

    public override void Close()
    {
        if (sending)
        {
            // Closing is refused mid-upload so the result callback still has a window to report
            // to.
            return;
        }
        base.Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        if (!Application.isEditor)
        {
            Cursor.visible = false;
        }
    }

    public void Send()
    {
        if (sending)
        {
            return;
        }
        sending = true;
        Status.text = "Uploading report...";
        BugReportUploader.Instance.SendReportData(Email.text, Description.text, delegate(string result)
        {
            // Cleared before Close on success, since Close returns early while sending is true.
            sending = false;
            if (string.IsNullOrEmpty(result))
            {
                Status.text = "Success!";
                Close();
            } else
            {
                Status.text = "Error: " + result;
            }
        });
    }

    protected override void Update()
    {
        base.Update();
        // Forces the cursor visible every frame while fully open, not just when opening.
        if (CompletelyOpen && !Application.isEditor)
        {
            Cursor.visible = true;
        }
    }
}
