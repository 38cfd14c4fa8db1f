// Stand-in for the Unity engine (UnityEngine.UI): graphics, selectables with their visual state,
// buttons, toggles, sliders, input fields, scroll views and layout groups. Nothing is drawn and there
// is no pointer: a press is made by calling the handler. Sizes are computed plainly from the content.
// Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;
        private Material materialValue;

        public virtual Color color { get; set; } = Color.white;

        /// <summary>The material set on the graphic, else the shared default UI material.</summary>
        public virtual Material material
        {
            get
            {
                if (materialValue != null) return materialValue;
                if (defaultMaterial == null) defaultMaterial = new Material((Shader)null) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { materialValue = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string textValue = string.Empty;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        /// <summary>A wide (CJK) character takes the font size, any other half of it.</summary>
        private float LineWidth(string line)
        {
            float width = 0f;
            // Unity measures the font's glyphs; here "ab中" at fontSize 14 is estimated as 7 + 7 +
            // 14 = 28.
            foreach (char c in line) width += c >= '\u2E80' ? fontSize : fontSize * 0.5f;
            return width;
        }

        /// <summary>The width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (string line in textValue.Split('\n')) width = Mathf.Max(width, LineWidth(line));
                return width;
            }
        }

        /// <summary>One font size per line, lines wrapped at the width of the text's rectangle.</summary>
        public virtual float preferredHeight
        {
            get
            {
                if (textValue.Length == 0) return 0f;
                float rectWidth = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (string line in textValue.Split('\n'))
                {
                    float width = LineWidth(line);
                    lines += rectWidth > 0f && width > rectWidth ? Mathf.CeilToInt(width / rectWidth) : 1;
                }
                return lines * fontSize;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rectangle to the sprite's own size.</summary>
        public virtual void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    /// <summary>Implemented by components that size their rectangle after a layout group has laid out.</summary>
    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    /// <summary>
    /// A UI element that can be pressed and selected. Its visual state follows the pointer, the
    /// selection and interactable; subclasses get every change through DoStateTransition.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Disabled = 3,
        }

        private static Selectable selected;
        private bool interactableValue = true;
        private bool pointerDown;
        private bool pointerInside;
        private bool hasSelection;

        protected Selectable() { }

        public bool interactable
        {
            get { return interactableValue; }
            set
            {
                if (interactableValue == value) return;
                interactableValue = value;
                if (!value && selected == this) selected = null;
                Evaluate();
            }
        }

        public virtual bool IsInteractable() { return interactableValue; }

        internal override void AfterClone()
        {
            pointerDown = pointerInside = hasSelection = false;
        }

        private void Evaluate()
        {
            SelectionState state = SelectionState.Normal;
            if (!IsInteractable()) state = SelectionState.Disabled;
            else if (pointerDown) state = SelectionState.Pressed;
            else if (hasSelection || pointerInside) state = SelectionState.Highlighted;
            DoStateTransition(state, false);
        }

        /// <summary>The look of a state (nothing is drawn here).</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        /// <summary>Makes this the selected element: the one selected before is deselected.</summary>
        public virtual void Select()
        {
            if (selected == this) return;
            Selectable before = selected;
            selected = this;
            if (before != null) before.OnDeselect(new BaseEventData());
            OnSelect(new BaseEventData());
        }

        protected override void OnDisable()
        {
            pointerDown = pointerInside = hasSelection = false;
            if (selected == this) selected = null;
            base.OnDisable();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable()) Select();
            pointerDown = true;
            Evaluate();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            pointerDown = false;
            Evaluate();
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { pointerInside = true; Evaluate(); }

        public virtual void OnPointerExit(PointerEventData eventData) { pointerInside = false; Evaluate(); }

        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(); }

        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent onClickValue = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick
        {
            get { return onClickValue; }
            set { onClickValue = value; }
        }

        internal override void AfterClone()
        {
            base.AfterClone();
            // A clone starts with no listeners; Unity's Instantiate keeps the persistent listeners
            // and drops only those added at run time.
            onClickValue = new ButtonClickedEvent();
        }

        /// <summary>A left click on an active, interactable button invokes onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClickValue.Invoke();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }

        /// <summary>The active toggles of this group.</summary>
        internal List<Toggle> Toggles()
        {
            List<Toggle> list = new List<Toggle>();
            foreach (Toggle t in FindObjectsOfType<Toggle>())
            {
                if (t.group == this) list.Add(t);
            }
            return list;
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        private bool isOnValue;
        private ToggleGroup groupValue;

        protected Toggle() { }

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                groupValue = value;
                if (value != null && isOnValue) TurnOffOthers();
            }
        }

        /// <summary>Turning on turns the others of the group off.</summary>
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                // No onValueChanged event is raised here, unlike Unity's Toggle.
                if (value && groupValue != null) TurnOffOthers();
            }
        }

        private void TurnOffOthers()
        {
            foreach (Toggle t in groupValue.Toggles())
            {
                if (t != this) t.isOn = false;
            }
        }

        /// <summary>A left click flips the toggle (a group that does not allow switching off keeps its toggle on).</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            if (isOnValue && groupValue != null && !groupValue.allowSwitchOff) return;
            isOn = !isOnValue;
        }
    }

    public class Slider : Selectable
    {
        private float valueField;

        protected Slider() { }



        /// <summary>Clamped to 0..1.</summary>
        public float value
        {
            get { return valueField; }
            set
            {
                // Unity clamps to minValue..maxValue and raises onValueChanged; this stub has a
                // fixed 0..1 range and no event.
                float clamped = Mathf.Clamp01(value);
                if (clamped == valueField) return;
                valueField = clamped;
            }
        }

    }

    public class Scrollbar : Selectable
    {
        protected Scrollbar() { }
    }

    public class InputField : Selectable
    {
        private string textValue = string.Empty;

        protected InputField() { }

        public string text
        {
            get { return textValue; }
            // There is no character limit, no validation and no onValueChanged here, unlike
            // Unity's InputField.
            set { textValue = value ?? string.Empty; }
        }
    }

    public class ScrollRect : UIBehaviour
    {

        protected ScrollRect() { }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

    }

    /// <summary>
    /// Computes its preferred size from its active children's rectangles. When that size changes (or
    /// the group is enabled), the layout controllers on the same object are called, after Update.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        private string laidOut;

        protected LayoutGroup() { }

        internal List<RectTransform> Children()
        {
            List<RectTransform> list = new List<RectTransform>();
            foreach (Transform child in transform.children)
            {
                RectTransform rt = child as RectTransform;
                if (rt != null && child.gameObject.activeSelf) list.Add(rt);
            }
            return list;
        }

        public abstract float preferredWidth { get; }
        public abstract float preferredHeight { get; }

        protected override void OnEnable()
        {
            base.OnEnable();
            laidOut = null;
        }

        /// <summary>
        /// Unity's layout groups themselves place and size their children; this stub moves no child
        /// and only calls the other controllers.
        /// </summary>
        private void LateUpdate()
        {
            string size = preferredWidth + "x" + preferredHeight + "/" + (transform as RectTransform).sizeDelta;
            if (size == laidOut) return;
            laidOut = size;
            foreach (Component c in gameObject.components.ToArray())
            {
                ILayoutController controller = c as ILayoutController;
                Behaviour b = c as Behaviour;
                if (controller == null || c == this || (b != null && !b.enabled)) continue;
                try
                {
                    controller.SetLayoutHorizontal();
                    controller.SetLayoutVertical();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        protected float Sum(bool horizontal)
        {
            List<RectTransform> children = Children();
            // There is no padding, and children count by sizeDelta rather than by their preferred
            // sizes: three children 50 wide with spacing 10 give 170.
            float sum = spacing * Mathf.Max(0, children.Count - 1);
            foreach (RectTransform rt in children) sum += horizontal ? rt.sizeDelta.x : rt.sizeDelta.y;
            return sum;
        }

        protected float Largest(bool horizontal)
        {
            float max = 0f;
            foreach (RectTransform rt in Children()) max = Mathf.Max(max, horizontal ? rt.sizeDelta.x : rt.sizeDelta.y);
            return max;
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup() { }

        public override float preferredWidth { get { return Sum(true); } }
        public override float preferredHeight { get { return Largest(false); } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup() { }

        public override float preferredWidth { get { return Largest(true); } }
        public override float preferredHeight { get { return Sum(false); } }
    }

    /// <summary>Cells of cellSize in as many columns as the group's width holds (at least one).</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        protected GridLayoutGroup() { }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }

        private int Columns()
        {
            int count = Children().Count;
            float width = ((RectTransform)transform).sizeDelta.x;
            // Unity uses the rect's width minus padding; here sizeDelta is used. Width 320 with
            // cells 100 and spacing 10 gives floor(330 / 110) = 3 columns.
            int fit = Mathf.Max(1, Mathf.FloorToInt((width + spacing.x) / (cellSize.x + spacing.x)));
            return Mathf.Max(1, Mathf.Min(fit, count));
        }

        public override float preferredWidth
        {
            get
            {
                if (Children().Count == 0) return 0f;
                int columns = Columns();
                return columns * cellSize.x + (columns - 1) * spacing.x;
            }
        }

        public override float preferredHeight
        {
            get
            {
                int count = Children().Count;
                if (count == 0) return 0f;
                int columns = Columns();
                int rows = (count + columns - 1) / columns;
                return rows * cellSize.y + (rows - 1) * spacing.y;
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>Fades and locks a UI subtree (nothing is drawn; the values are kept).</summary>
    public sealed class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
    }
}
