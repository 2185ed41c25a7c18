/*
 * A tab page paired with a button. Activating it shows the page, gives its button the selected
 * sprite and disables the button, then hides every other UITab under the same parent and restores
 * their buttons. Initialize adds the click listener only once, whether it is reached from Awake or
 * from TabManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITab : MonoBehaviour
{
    [SerializeField] Button Button;
    [SerializeField] Sprite ButtonSelectedImage;
    [SerializeField] Sprite ButtonUnselectedSprite;

    bool initialized;

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (initialized)
            return;
        initialized = true;
        Button.onClick.AddListener(ActivateTab);
    }

    public void ActivateTab()
    {
        gameObject.SetActive(true);
        // This places the page second to last among its siblings, above earlier pages but below
        // the last child; with 5 children it goes to index 3.
        transform.SetSiblingIndex(transform.parent.childCount - 2);
        Button.GetComponent<Image>().sprite = ButtonSelectedImage;
        Button.interactable = false;

        foreach (UITab tab in transform.parent.GetComponentsInChildren<UITab>())
        {
            if (tab != this)
            {
                tab.DeactivateTab();
            }
        }
    }

    private void DeactivateTab()
    {
        gameObject.SetActive(false);
        Button.GetComponent<Image>().sprite = ButtonUnselectedSprite;
        Button.interactable = true;
    }
}
