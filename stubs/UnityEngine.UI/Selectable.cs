// Stands in for the engine's Selectable: the interactable, selectable base of buttons, toggles, sliders and fields, with its pointer and selection state.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        // Every enabled selectable, searched when looking for a neighbour.
        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField]
        private bool m_Interactable = true;

        private bool isPointerInside;

        private bool isPointerDown;

        private bool hasSelection;

        /// <summary>
        /// Turning it off deselects the object if it is the selected one. Either way the new state
        /// is passed to DoStateTransition.
        /// </summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                DoStateTransition(currentSelectionState, false);
            }
        }

        /// <summary>
        /// Interactable, and no enclosing CanvasGroup blocks interaction (the search up the parents
        /// stops at a group that ignores its parents).
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && ParentGroupsAllowInteraction();
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }
                if (isPointerDown)
                {
                    return SelectionState.Pressed;
                }
                if (hasSelection)
                {
                    return SelectionState.Selected;
                }
                if (isPointerInside)
                {
                    return SelectionState.Highlighted;
                }
                return SelectionState.Normal;
            }
        }

        /// <summary>Makes this the event system's selected object; nothing happens without an event system.</summary>
        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public Selectable FindSelectableOnUp()
        {
            return FindSelectable(Vector3.up);
        }

        public Selectable FindSelectableOnDown()
        {
            return FindSelectable(Vector3.down);
        }

        /// <summary>
        /// The interactable selectable that lies most nearly in the direction from this one, scoring
        /// each by its distance along the direction over its squared distance, as the engine's
        /// automatic navigation does; null when none lies that way.
        /// </summary>
        private Selectable FindSelectable(Vector3 direction)
        {
            Vector3 origin = transform.position;
            float bestScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (Selectable candidate in s_Selectables)
            {
                if (candidate == this || candidate == null || !candidate.IsInteractable())
                {
                    continue;
                }
                Vector3 toCandidate = candidate.transform.position - origin;
                float along = Vector3.Dot(direction, toCandidate);
                if (along <= 0f)
                {
                    continue;
                }
                float score = along / toCandidate.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>Where the visual state would change; the stand-in draws nothing.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Selectables.Add(this);
            // A newly live selectable is selected only if the event system already holds its object.
            hasSelection = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
            isPointerInside = false;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            s_Selectables.Remove(this);
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            base.OnDisable();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsInteractable() && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
            isPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            isPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            DoStateTransition(currentSelectionState, false);
        }

        private bool ParentGroupsAllowInteraction()
        {
            Transform t = transform;
            while (t != null)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
                t = t.parent;
            }
            return true;
        }
    }
}
