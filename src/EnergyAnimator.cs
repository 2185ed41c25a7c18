/*
 * Animates an employee card's energy change: InitializeAnimation shows the old value on the card,
 * PlayAnimation fires an up or down trigger, and OnChangeEnergy switches the card to the new value
 * when it is called; nothing in this class calls it.
 */
using UnityEngine;

public class EnergyAnimator : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;

    [SerializeField]
    private EmployeeCard Card;

    private int originalEnergy;
    private int newEnergy;

    public void InitializeAnimation(int originalEnergy, int newEnergy)
    {
        this.originalEnergy = originalEnergy;
        this.newEnergy = newEnergy;

        Card.SetEnergy(originalEnergy);
    }

    public void PlayAnimation()
    {
        // With no change there is no animation, and the card already shows the right value.
        if (originalEnergy == newEnergy)
        {
            return;
        }

        Animator.enabled = true;
        // Going from 40 to 55 fires GoUp; going from 55 to 40 fires GoDown.
        if (newEnergy > originalEnergy)
        {
            GetComponent<Animator>().SetTrigger("GoUp");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("GoDown");
        }
    }

    public void OnChangeEnergy()
    {
        Card.SetEnergy(newEnergy);
    }
}
