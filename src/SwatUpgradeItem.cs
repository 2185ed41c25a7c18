/*
 * One SWAT upgrade level in the upgrade window. It looks available once the previous level is
 * reached and can be clicked only at exactly that level; clicking applies the upgrade and tells
 * the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SwatUpgradeItem : ListUIItem
{
    [SerializeField]
    SwatUpdateTypes UpgradeType;
    [SerializeField]
    int Level = 1;
    [SerializeField]
    TextMeshProUGUI Text;
    [SerializeField]
    Image ColoredBar;

    Animator animator;
    Button button;
    Color color;
    bool isAvailable;

    protected override void OnClick()
    {
        UpgradeType.Execute();
        animator.SetBool("IsSelected", true);
        BaseWindowSingleton<SwatUpgradeWindow>.Instance.OnUpgradeSelected();
    }

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
        color = ColoredBar.color;
    }

    void OnEnable()
    {
        Text.text = UpgradeType.GetDescription(Level);
        // Any type other than Effectiveness uses EnduranceLevel.
        if (UpgradeType == SwatUpdateTypes.Effectiveness)
        {
            // With EffectivenessLevel 1, the Level 1 and 2 items show as available and Level 3
            // does not; only Level 2 is clickable.
            isAvailable = GameManager.State.Swat.EffectivenessLevel >= Level - 1;
        }
        else
        {
            isAvailable = GameManager.State.Swat.EnduranceLevel >= Level - 1;
        }

        animator.SetBool("IsAvailable", isAvailable);
        animator.SetBool("IsSelected", false);

        if (UpgradeType == SwatUpdateTypes.Effectiveness)
            button.interactable = GameManager.State.Swat.EffectivenessLevel == Level-1;
        else
            button.interactable = GameManager.State.Swat.EnduranceLevel == Level-1;
    }

    void LateUpdate()
    {
        // Each frame, puts back the bar color captured in Awake on available items, after the
        // Animator has run.
        if(isAvailable)
            ColoredBar.color = color;
    }
}
