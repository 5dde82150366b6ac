// Stand-in for the CnControls plug-in's CnInputManager (own code, written from the game's calls).
using UnityEngine;

namespace CnControls
{
    /// <summary>Input from the on-screen controls; with none on screen it answers from UnityEngine.Input.</summary>
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);

        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);

        public static bool GetButtonUp(string buttonName) => Input.GetButtonUp(buttonName);
    }
}
