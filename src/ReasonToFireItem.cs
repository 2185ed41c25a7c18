/*
 * Shows one reason to fire as a row that is ticked and bold when the reason holds for the given
 * employee; the fire window reads IsTicked to decide whether legal firing is allowed.
 */
using TMPro;
using UnityEngine;

public class ReasonToFireItem : MonoBehaviour
{
    [SerializeField]
    private GameObject Tick;

    [SerializeField]
    private TextMeshProUGUI Text;

    [SerializeField]
    private ReasonsToFire Reason;

    public bool IsTicked { get; private set; }

    public void Initialize(Employee employee)
    {
        // Set on every Initialize, so the row always reflects the last employee passed in.
        IsTicked = Reason.IsTrueFor(employee);
        Tick.SetActive(IsTicked);

        Text.text = Reason.GetText(employee);
        Text.fontStyle = IsTicked ? FontStyles.Bold : FontStyles.Normal;
    }
}
