/*
 * An overlay window showing the interrogated person's portrait, name, gender, age, medical
 * examination and additional notes. Open blurs the screen and Close removes the blur, so
 * ScreenBlurEffect must be assigned before either is called.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GangInterrogationDossier : BaseWindowSingleton<GangInterrogationDossier>, IOverlayWindow
{
    [SerializeField] private Image Portrait;
    [SerializeField] private TextMeshProUGUI Name;
    [SerializeField] private TextMeshProUGUI Gender;
    [SerializeField] private TextMeshProUGUI Age;
    [SerializeField] private TextMeshProUGUI MedicalExamination;
    [SerializeField] private TextMeshProUGUI AdditionalInfo;

    public ScreenBlurEffect ScreenBlurEffect { get; set; }

    public void Initialize(GangInterrogation interrogation)
    {
        Portrait.sprite = interrogation.Portrait;

        Name.text = interrogation.Name;
        Gender.text = interrogation.Gender.GetText();
        Age.text = interrogation.Age.ToString();

        MedicalExamination.text = interrogation.MedicalExamination;

        AdditionalInfo.text = interrogation.AdditionalInfo;
    }

    public override void Open()
    {
        // The blur is switched on before the window opens.
        ScreenBlurEffect.IsBlurred = true;

        base.Open();
    }

    public override void Close()
    {
        // The blur is switched off before the base close runs.
        ScreenBlurEffect.IsBlurred = false;

        base.Close();
    }
}
