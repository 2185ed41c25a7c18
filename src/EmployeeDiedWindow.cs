/*
 * Shows a modal window for an employee's death or crash: it fills an employee card, title, message
 * and vector image, plays a sound, and runs a stored callback once on close. ShowFuneral builds
 * localized text and an image path and passes them to Show, while ShowAccident goes through
 * InitializeAccident, which builds its own path and message. closeCallBack is the state these
 * methods share. ShowAccident queues itself behind a window that is already open, and OnClose runs
 * the pending callback.
 */
using System;
using UnityEngine;
using TMPro;
using SVGImporter;
using UnityEngine.UI;
using Rewired;

public class EmployeeDiedWindow : BaseWindowSingleton<EmployeeDiedWindow>
{
    [SerializeField] TextMeshProUGUI Title;
    [SerializeField] TextMeshProUGUI Message;
    [SerializeField] SVGImage Image;
    [SerializeField] EmployeeCard Card;
    [SerializeField] AudioSource EffectAudioSource;
    Action closeCallBack;

    public void Show(string title, string message, string imagePath, Employee employee, 
        string audio = null, Action callback = null)
    {
        // Replaces any pending close callback; a null callback leaves nothing to run on close.
        closeCallBack = callback;
        Open();
        Card.Initialize(employee);
        Title.text = title;
        Message.text = message;
        // Resources.Load returns null when no SVG asset exists at the path, leaving the image
        // empty.
        Image.vectorGraphics = Resources.Load<SVGAsset>(imagePath);
        
        // Audio is optional; null or an empty path plays nothing.
        if (!string.IsNullOrEmpty(audio))
        {
            SoundUtility.Play(Resources.Load<AudioClip>(audio), EffectAudioSource);
        }
    }

    public void ShowFuneral(Employee employee)
    {
        var title = TextDatabase.GetLocalizedText("FuneralMessageTitle");
        var message = string.Empty;
        if (employee.Gender == GenderTypes.Male)
        {
            message = TextDatabase.GetLocalizedText("FuneralMessageMan");
        }
        else
        {
            message = TextDatabase.GetLocalizedText("FuneralMessageWoman");
        }
        var image = "Messages/Funeral";
        // Snow swaps the whole path for a separate asset rather than appending a suffix.
        if (GameManager.State.IsSnowing)
        {
            image = "Messages/FuneralSnow";
        }
        // No callback is passed, so a funeral clears any pending close callback.
        Show(title, message, image, employee, "Sounds/Funeral");
    }

    public void ShowAccident(Employee employee)
    {
        // While another message is showing, the accident waits for it to close instead of
        // overwriting it.
        if (IsOpen)
        {
            var previousCall = closeCallBack;
            // The wrapper restores the earlier callback before opening the accident, so closing
            // the accident runs it. With callback A pending, accident 1 then accident 2 give
            // W2(prev W1(prev A)): closing shows accident 2, then accident 1, then runs A.
            closeCallBack = () =>
            {
                closeCallBack = previousCall;
                InitializeAccident(employee);
            };
        }
        else
        {
            InitializeAccident(employee);
        }
    }

    void InitializeAccident(Employee employee)
    {
        Open();
        Card.Initialize(employee);
        Title.text = TextDatabase.GetLocalizedText("AccidentTitle");
        // The path is built from four choices. For example, an African officer at night in snow
        // gives "Messages/Accidents/CrashBlackCopNightSnow". Any type other than Officer gets
        // "Detective".
        var image = "Messages/Accidents/Crash";

        if (employee.Race == RaceGroups.African)
        {
            image += "Black";
        }
        else
        {
            image += "White";
        }
        if (employee.Type == ResourceTypes.Officer)
        {
            image += "Cop";
        }
        else
        {
            image += "Detective";
        }
        if (GameManager.State.IsDay)
        {
            image += "Day";
        }
        else
        {
            image += "Night";
        }
        if (GameManager.State.IsSnowing)
        {
            image += "Snow";
        }
        Image.vectorGraphics = Resources.Load<SVGAsset>(image);

        string text = string.Empty;
        // Drunkenness takes precedence over zero energy, and the generic text covers every other
        // case.
        if (employee.IsDrunk)
        {
            if (employee.Gender == GenderTypes.Male)
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageDrunkMale");
            }
            else
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageDrunkFemale");
            }
        }
        else if (employee.Energy == 0)
        {
            if (employee.Gender == GenderTypes.Male)
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageTiredMale");
            }
            else
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageTiredFemale");
            }
        }
        else
        {
            if (employee.Gender == GenderTypes.Male)
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageGenericMale");
            }
            else
            {
                text = TextDatabase.GetLocalizedText("AccidentMessageGenericFemale");
            }
        }

        // The localized text must hold a {0} placeholder, which receives the full name in
        // TextMeshPro bold tags.
        Message.text = string.Format(text, "<b>" + employee.FullName + "</b>");

        SoundUtility.Play(Resources.Load<AudioClip>("Sounds/Car Crash"), EffectAudioSource);
        InputManager.Vibrate(1f, 0f, 1f);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The callback is cleared before it is invoked, so a callback that sets a new one is not
        // wiped. ShowAccident's wrapper depends on this.
        var call = closeCallBack;
        if (call != null)
        {
            closeCallBack = null;
            call();
        }
    }
}
