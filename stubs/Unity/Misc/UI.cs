// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Text, Image, Selectable, Button, InputField, Toggle, Slider.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic { }

    public class Selectable : Behaviour
    {
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float max = 1f, val;

        public float maxValue { get => max; set { max = value; Set(val); } }
        public float value { get => val; set => Set(value); }

        void Set(float v)
        {
            // The lower bound is fixed at 0 here; Unity's Slider clamps to its minValue instead.
            v = Mathf.Clamp(v, 0f, max);
            if (v == val) return;
            val = v;
            onValueChanged.Invoke(v);
        }
    }
}
