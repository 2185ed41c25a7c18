/*
 * Message popup with a title, sender, text, an image (sprite or SVG), an optional sound and a row
 * of employee cards. ProcessMessage pulls ids written in square brackets out of the message and
 * looks them up among the game's employees, AddCards turns them into cards, and the remaining text
 * is displayed. A pending callback marks the window as busy, and further Show calls are chained
 * behind it so messages appear one after another. OnClose destroys the cards and runs the callback
 * after the close animation has ended.
 */
using System.Collections.Generic;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericMessageWindow : BaseWindowSingleton<GenericMessageWindow>
{
    [SerializeField]
    private TextMeshProUGUI Title;

    [SerializeField]
    private Image Image;

    [SerializeField]
    private SVGImage VectorImage;

    [SerializeField]
    private TextMeshProUGUI From;

    [SerializeField]
    private GameObject FromOverlayObject;

    [SerializeField]
    private TextMeshProUGUI Message;

    [SerializeField]
    private TextMeshProUGUI CloseButtonText;

    [SerializeField]
    private Transform ResourcesListRoot;

    [SerializeField]
    private GameObject ResourcesScrollObject;

    [SerializeField]
    private GameObject EmployeeCardTemplate;

    [SerializeField]
    private AudioSource EffectAudioSource;

    private System.Action callback;

    private string title;
    private string from;
    private string message;
    private string imagePath;
    private string audioPath;

    private List<Employee> employees = new List<Employee>();
    private List<GameObject> cards = new List<GameObject>();

    /// <summary>
    /// Appends the ids as bracketed tokens so the other overload turns them into cards; ids a and b
    /// add "[a][b]" to the message.
    /// </summary>
    public int Show(string title, string from, string message, IEnumerable<string> ids, string imagePath, string audioPath = null, bool saveTobacklog = false, System.Action callback = null, string closeText = null)
    {
        return Show(title, from, message + GetSerializedIds(ids), imagePath, audioPath, saveTobacklog, callback, closeText);
    }

    public int Show(string title, string from, string message, string imagePath, string audioPath = null, bool saveTobacklog = false, System.Action callback = null, string closeText = null)
    {
        // While a callback is pending, this call is chained to run after it and returns 0, with
        // any backlog save happening when the chained call runs. A window that is open without a
        // callback is overwritten at once.
        if (this.callback != null)
        {
            System.Action call = this.callback;
            this.callback = () =>
            {
                call();
                // The chained call passes null for closeText, so it shows the default close text.
                Show(title, from, message, imagePath, audioPath, saveTobacklog, callback, null);
            };
            return 0;
        }

        this.callback = callback;
        this.title = title;
        this.from = from;
        this.imagePath = imagePath;
        this.audioPath = audioPath;

        ProcessMessage(message);

        Open();

        Title.text = this.title;

        if (!string.IsNullOrEmpty(from))
        {
            FromOverlayObject.SetActive(true);
            From.text = this.from;
        }
        else
        {
            FromOverlayObject.SetActive(false);
        }

        Message.text = this.message;
        // A null or empty closeText falls back to the localized "Close" text.
        CloseButtonText.text = string.IsNullOrEmpty(closeText) ? TextDatabase.GetLocalizedText("Close") : closeText;

        this.message = message;

        SetImage(imagePath);

        if (!string.IsNullOrEmpty(audioPath))
        {
            SoundUtility.Play(Resources.Load<AudioClip>(audioPath), EffectAudioSource);
        }

        AddCards();

        if (saveTobacklog)
        {
            // Returns the backlog's result for the saved message; every other path returns 0.
            return SaveTobacklogIfNeeded();
        }

        return 0;
    }

    /// <summary>
    /// Without isYesNo this is a plain message whose close runs yesCallback, then
    /// confirmationCallback. A yes/no question goes to ConfirmationWithImageWindow: yesCallback
    /// runs only on yes, confirmationCallback on either answer.
    /// </summary>
    public int Show(string title, string message = null, string image = null, bool isYesNo = false, System.Action yesCallback = null, System.Action confirmationCallback = null)
    {
        if (!isYesNo)
        {
            // Adding two null delegates gives null, so when neither callback is given none is
            // stored and later Show calls are not chained behind this one.
            return Show(title, null, message, image, null, false, yesCallback + confirmationCallback);
        }

        BaseWindowSingleton<ConfirmationWithImageWindow>.Instance.Show(title, null, message, image, 0, accepted =>
        {
            if (accepted && yesCallback != null)
            {
                yesCallback();
            }
            if (confirmationCallback != null)
            {
                confirmationCallback();
            }
        });
        return 0;
    }

    private void SetImage(string imagePath)
    {
        // A sprite at the path wins. Otherwise the path is loaded as an SVG asset and the vector
        // image is shown, even when that load finds nothing.
        var sprite = Resources.Load<Sprite>(imagePath);
        if (sprite != null)
        {
            Image.sprite = sprite;
            Image.gameObject.SetActive(true);
            VectorImage.gameObject.SetActive(false);
        }
        else
        {
            VectorImage.vectorGraphics = Resources.Load<SVGAsset>(imagePath);
            Image.gameObject.SetActive(false);
            VectorImage.gameObject.SetActive(true);
        }
    }

    private static string GetSerializedIds(IEnumerable<string> ids)
    {
        string ret = string.Empty;

        foreach (var id in ids)
        {
            ret += "[" + id + "]";
        }

        return ret;
    }

    private void ProcessMessage(string rawMessage)
    {
        // Each pass takes the first '[' and first ']' as one token, so "Hi [a][b]" yields a and
        // "Hi [b]", then b and "Hi".
        this.message = rawMessage;
        employees.Clear();

        while (true)
        {
            int openBracket = message.IndexOf('[');
            int closeBracket = message.IndexOf(']');

            if (openBracket != -1 && closeBracket != -1)
            {
                string id = message.Substring(openBracket + 1, closeBracket - openBracket - 1);
                // When the lookup gives null, a new Employee initialized with the id is used, so
                // an unknown id still gets a card.
                Employee employee = GameManager.State.Employees[id];

                if (employee == null)
                {
                    employee = new Employee();
                    employee.Initialize(id);
                }

                employees.Add(employee);
                // Trim removes the spaces left around the cut.
                message = message.Remove(openBracket, closeBracket - openBracket + 1).Trim();
            }
            else
            {
                break;
            }
        }
    }

    private void AddCards()
    {
        // With no employees, the card scroll area is hidden.
        if (employees.Count == 0)
        {
            ResourcesScrollObject.SetActive(false);
            return;
        }

        ResourcesScrollObject.SetActive(true);
        foreach (var employee in employees)
        {
            AddCopCard(employee);
        }
    }

    private void AddCopCard(Employee cop)
    {
        var card = Instantiate(EmployeeCardTemplate).GetComponent<EmployeeCard>();
        // SetParent keeps the world transform, so the local scale is reset to one under the list
        // root.
        card.transform.SetParent(ResourcesListRoot);
        card.transform.localScale = Vector3.one;
        card.Initialize(cop);
        cards.Add(card.gameObject);
    }

    protected override void OnClose()
    {
        // This message's cards are destroyed before the callback, which may show the next message
        // and create new cards.
        foreach (var card in cards)
        {
            Destroy(card);
        }

        cards.Clear();

        if (callback != null)
        {
            var temp = callback;
            // The field is cleared before the call so a chained Show sees no pending callback and
            // opens right away.
            callback = null;
            temp();
        }
    }

    private int SaveTobacklogIfNeeded()
    {
        // The backlog entry records the current day along with the stored title, sender, text and
        // paths.
        var msg = new BacklogMessage();
        msg.Day = GameManager.State.Day;
        msg.Title = title;
        msg.Sender = from;
        msg.Text = message;
        msg.ImagePath = imagePath;
        msg.AudioPath = audioPath;
        return GameManager.State.Backlog.AddMessage(msg);
    }
}
