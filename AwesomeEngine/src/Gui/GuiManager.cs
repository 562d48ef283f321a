using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using UnityEngine;

namespace AwesomeEngine.Gui
{
    /// <summary>
    /// Turns the pointer into presses on the GuiComponent whose collider the ray from GuiCamera
    /// hits first. Does nothing while disabled.
    /// </summary>
    public class GuiManager : Manager<GuiManager>
    {
        public Camera GuiCamera;

        private GuiComponent pressedComponent;

        private void Update()
        {
            Vector3 point;
            if (Input.GetMouseButtonDown(0))
            {
                pressedComponent = Pick(Input.mousePosition, out point);
                if (pressedComponent != null) pressedComponent.PressDown(point);
            }

            if (pressedComponent != null && Input.GetMouseButton(0))
            {
                pressedComponent.Hold(GuiCamera.ScreenPointToRay(Input.mousePosition).origin);
            }

            if (Input.GetMouseButtonUp(0) && pressedComponent != null)
            {
                GuiComponent released = pressedComponent;
                pressedComponent = null;
                GuiComponent over = Pick(Input.mousePosition, out point);
                released.PressUp(point);
                // A click needs the release over the component that was pressed.
                if (over == released) released.Click();
            }
        }

        private GuiComponent Pick(Vector3 screenPosition, out Vector3 point)
        {
            Ray ray = GuiCamera.ScreenPointToRay(screenPosition);
            RaycastHit hit;
            point = ray.origin;
            if (!Physics.Raycast(ray, out hit)) return null;
            point = hit.point;
            return hit.collider.GetComponent<GuiComponent>();
        }
    }
}
