/*
 * Each frame decides which of three gamepad navigation groups owns input: the calls list while the
 * Calls button is held, the messages list while Messages is held, otherwise the cards, and it
 * switches the input manager's categories to match. With a window open or without a gamepad, every
 * group is dropped and the categories return to the calls-list default, which OnDestroy restores
 * as well. The paired Activate and Deactivate methods keep one flag per group so ForceActivate and
 * Deactivate run only on a change, not every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapUIManager : MonoBehaviour
{
	[SerializeField] private UIGroupNavigation Calls;
	[SerializeField] private ListTitle CallsTitle;
	[SerializeField] private UIGroupNavigation Messages;
	[SerializeField] private ListTitle MessagesTitle;
	[SerializeField] private UIGroupNavigation Cards;

	private bool cardsActivated = false;
	private bool messagesActivated = false;
	private bool callsActivated = false;

	private void Update()
	{
		if (WindowManager.AnyWindowOpen || !InputManager.UsingGamepad)
		{
			DeactivateCalls();
			DeactivateMessages();
			DeactivateCards();

			InputManager.SetMapCategory(InputManager.Category.Cards, false);
			InputManager.SetMapCategory(InputManager.Category.CallsLists, true);
			return;
		}

		// Calls is tested first, so holding both buttons selects the calls list.
		if (InputManager.GetButton("Calls"))
		{
			ActivateCalls();
			DeactivateMessages();
			DeactivateCards();

			InputManager.SetMapCategory(InputManager.Category.Cards, false);
			InputManager.SetMapCategory(InputManager.Category.CallsLists, true);
		}
		else if (InputManager.GetButton("Messages"))
		{
			DeactivateCalls();
			ActivateMessages();
			DeactivateCards();

			InputManager.SetMapCategory(InputManager.Category.Cards, false);
			InputManager.SetMapCategory(InputManager.Category.CallsLists, true);
		}
		else
		{
			// Cards are the resting state whenever neither list button is held.
			DeactivateCalls();
			DeactivateMessages();
			ActivateCards();

			InputManager.SetMapCategory(InputManager.Category.CallsLists, false);
			InputManager.SetMapCategory(InputManager.Category.Cards, true);
		}
	}

	private void ActivateCalls()
	{
		// Without this flag check ForceActivate would be called on every frame the button stays
		// held.
		if (callsActivated)
		{
			return;
		}
		callsActivated = true;
		Calls.ForceActivate();
		CallsTitle.IsActivated = true;
	}

	private void DeactivateCalls()
	{
		if (!callsActivated)
		{
			return;
		}
		callsActivated = false;
		Calls.Deactivate();
		CallsTitle.IsActivated = false;
	}

	private void ActivateMessages()
	{
		if (messagesActivated)
		{
			return;
		}
		messagesActivated = true;
		Messages.ForceActivate();
		MessagesTitle.IsActivated = true;
	}

	private void DeactivateMessages()
	{
		if (!messagesActivated)
		{
			return;
		}
		messagesActivated = false;
		Messages.Deactivate();
		MessagesTitle.IsActivated = false;
	}

	private void ActivateCards()
	{
		if (cardsActivated)
		{
			return;
		}
		cardsActivated = true;
		Cards.ForceActivate();
	}

	private void DeactivateCards()
	{
		if (!cardsActivated)
		{
			return;
		}
		cardsActivated = false;
		Cards.Deactivate();
	}

	private void OnDestroy()
	{
		InputManager.SetMapCategory(InputManager.Category.CallsLists, true);
		InputManager.SetMapCategory(InputManager.Category.Cards, false);
	}
}
