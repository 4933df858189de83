// Stand-in for the CN Controls on-screen controls package: the example's held buttons and axes
// (through Input) stand for the state of the on-screen buttons and joystick.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }

    /// <summary>The on-screen button's component.</summary>
    public class SimpleButton : MonoBehaviour { }
}
