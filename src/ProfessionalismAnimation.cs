/*
 * Shows an employee's professionalism and its signed change, then animates the update.
 * InitializeAnimation stores both values and writes the texts; PlayAnimation reveals the change
 * text and sets the Animator's Play flag; OnChangeProfessionalism writes the new total when it is
 * called. Awake hides the change text and disables the Animator so that nothing moves until
 * PlayAnimation.
 */
using TMPro;
using UnityEngine;

public class ProfessionalismAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private TextMeshProUGUI ProfessionalismText;

    [SerializeField]
    private TextMeshProUGUI ProfessionalismChangeText;

    private int originalProfessionalism;
    private int professionalismChange;

    [SerializeField]
    private Color PositiveColor = Color.yellow;

    [SerializeField]
    private Color NegativeColor = Color.red;

    public void InitializeAnimation(int originalProfessionalism, int professionalismChange)
    {
        this.originalProfessionalism = originalProfessionalism;
        this.professionalismChange = professionalismChange;

        ProfessionalismText.text = originalProfessionalism.ToString();
        SetProfessionalismTexts();
    }

    public void PlayAnimation()
    {
        // With a zero change, the change text stays hidden and the Animator stays off.
        if (professionalismChange == 0)
        {
            return;
        }

        ProfessionalismChangeText.gameObject.SetActive(true);

        Animator.enabled = true;
        Animator.SetBool("Play", true);
    }

    public void OnChangeProfessionalism()
    {
        // For example, an original of 10 with a change of -2 shows 8.
        ProfessionalismText.text = (originalProfessionalism + professionalismChange).ToString();
    }

    private void SetProfessionalismTexts()
    {
        string changeText = string.Empty;
        // Worked cases: +3 becomes "+3" in the positive colour, and -2 becomes "-2" in the
        // negative colour because ToString supplies the minus sign. Zero gets "0" in the negative
        // colour but is never revealed.
        if (professionalismChange > 0)
        {
            changeText += "+";
            ProfessionalismChangeText.color = PositiveColor;
        }
        else
        {
            ProfessionalismChangeText.color = NegativeColor;
        }

        changeText += professionalismChange.ToString();
        ProfessionalismChangeText.text = changeText;

        ProfessionalismText.text = originalProfessionalism.ToString();
    }

    private void Reset()
    {
        Animator = GetComponent<Animator>();
    }

    private void Awake()
    {
        Animator.enabled = false;
        ProfessionalismChangeText.gameObject.SetActive(false);
    }
}
