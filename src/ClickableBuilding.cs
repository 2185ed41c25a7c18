/*
 * Base for buildings on the map that can be clicked. A building's tooltip animator and optional 3D
 * highlight follow pointer hover and UI selection, and both show only while its button is
 * interactable. The button starts non-interactable in `Awake`. `Enable` makes it interactable
 * according to the subclass's `IsAvailable`, and `Disable` turns it off and hides the tooltip.
 * `Select`, `Deselect` and `Click` let code drive the building as navigation input would, and
 * clicks go to the virtual `OnClick`.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class ClickableBuilding : MonoBehaviour, IPointerExitHandler, ISelectHandler, IPointerEnterHandler, IDeselectHandler
{
	[SerializeField]
	private Animator Tooltip;
	[SerializeField]
	private Button Button;
	[SerializeField]
	private Map3DItemMaterial Map3DItem;

	private PointerEventData clickData;

	private static int isVisible = Animator.StringToHash("IsVisible");

	protected abstract bool IsAvailable { get; }

	protected ClickableBuilding() { }

	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
		// Passing `interactable` means that hovering a disabled building shows no tooltip and no
		// highlight.
		Tooltip.SetBool(isVisible, Button.interactable);
		if (Map3DItem != null)
		{
			Map3DItem.IsSelected = Button.interactable;
		}
	}

	void ISelectHandler.OnSelect(BaseEventData eventData)
	{
		Tooltip.SetBool(isVisible, Button.interactable);
		if (Map3DItem != null)
		{
			Map3DItem.IsSelected = Button.interactable;
		}
	}

	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
		Tooltip.SetBool(isVisible, false);
		if (Map3DItem != null)
		{
			Map3DItem.IsSelected = false;
		}
	}

	void IDeselectHandler.OnDeselect(BaseEventData eventData)
	{
		Tooltip.SetBool(isVisible, false);
		if (Map3DItem != null)
		{
			Map3DItem.IsSelected = false;
		}
	}

	public bool Interactable
	{
		get
		{
			return Button.interactable;
		}
	}

	public virtual void Enable()
	{
		// `IsAvailable` is read here only, so a change in availability takes effect at the next
		// `Enable`.
		Button.interactable = IsAvailable;
		if (Map3DItem != null)
		{
			Map3DItem.IsActive = IsAvailable;
		}
	}

	public void Disable()
	{
		Button.interactable = false;
		Tooltip.SetBool(isVisible, false);
		if (Map3DItem != null)
		{
			Map3DItem.IsActive = false;
		}
	}

	public void Select()
	{
		// Selecting a non-interactable building does nothing, so navigation cannot land on it.
		if (!Button.interactable)
		{
			return;
		}
		Button.OnSelect(null);
		Tooltip.SetBool(isVisible, Button.interactable);
		if (Map3DItem != null)
		{
			Map3DItem.IsSelected = Button.interactable;
		}
	}

	public void Click()
	{
		// Calls the handler directly, without checking whether the button is interactable.
		OnClick();
	}

	public void Deselect()
	{
		if (!Button.interactable)
		{
			return;
		}
		Button.OnDeselect(null);
		Tooltip.SetBool(isVisible, false);
	}

	protected virtual void OnClick() { }

	protected virtual void Awake()
	{
		Button.interactable = false;
		// Registers the click handler once per object, so button presses reach the subclass's
		// `OnClick`.
		Button.onClick.AddListener(OnClick);
	}
}
