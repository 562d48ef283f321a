/*
 * Holds a clamped value and keeps the knob placed along a track centred on the slider. Holding the
 * pointer maps its x position to a value and sets it through Value, which raises OnValueChanged
 * only when the value changes.
 */
using AwesomeEngine.Gui.Components;
using UnityEngine;

namespace OpenCity.Gui.Components
{
    /// <summary>
    /// A value between MinValue and MaxValue, dragged along a track of TrackWidth.
    /// </summary>
    public class Slider : GuiComponent
    {
        public delegate void ValueChangedHandler(float value);

        public event ValueChangedHandler OnValueChanged;

        public float MinValue;
        public float MaxValue = 1f;
        public float TrackWidth = 4f;
        public Transform Knob;

        private float value;

        public float Value
        {
            get { return value; }
            set
            {
                float clamped = Mathf.Clamp(value, MinValue, MaxValue);
                // The knob's x is (fraction − 0.5) × TrackWidth. For example, with range 0..1,
                // value 0.25 and width 4, the knob sits at −1.
                Knob.localPosition = new Vector3((Mathf.InverseLerp(MinValue, MaxValue, clamped) - 0.5f) * TrackWidth, 0f, 0f);
                // The knob is moved even when the value is unchanged, but no event is raised.
                if (clamped == this.value) return;
                this.value = clamped;
                if (OnValueChanged != null) OnValueChanged(clamped);
            }
        }

        public override void Hold(Vector3 position)
        {
            float left = transform.position.x - TrackWidth / 2f;
            // For example, with the slider at x 10 and width 4, the track runs from 8 to 12, and a
            // pointer at x 11 gives 0.75. InverseLerp clamps, so a pointer past either end gives
            // MinValue or MaxValue.
            Value = Mathf.Lerp(MinValue, MaxValue, Mathf.InverseLerp(left, left + TrackWidth, position.x));
        }
    }
}
