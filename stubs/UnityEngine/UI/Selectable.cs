// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float maximum = 1f, current;

        public float maxValue { get { return maximum; } set { maximum = value; this.value = current; } }
        /// <summary>
        /// The minimum is fixed at 0 here, whereas Unity's Slider has a settable minValue.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, maximum); } }
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
