using UnityEngine;

namespace AwesomeEngine.Gui.Components
{
    /// <summary>
    /// A bar of segments of which the first Segments are shown.
    /// </summary>
    public class SegmentedBar : GuiComponent
    {
        public GameObject[] SegmentObjects;

        private int segments;

        public int Segments
        {
            get { return segments; }
            set
            {
                segments = value;
                for (int i = 0; i < SegmentObjects.Length; i++) SegmentObjects[i].SetActive(i < segments);
            }
        }
    }
}
