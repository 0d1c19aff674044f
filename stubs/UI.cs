// Stand-in of the Unity engine's UI package: UnityEngine.UI Text, Slider, Toggle and Button. They
// hold their values; setting a value that differs raises onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Slider : Behaviour
    {
        float current;

        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Clamped to [minValue, maxValue].</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Toggle : Behaviour
    {
        bool on = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value != on)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
