// Stand-in for the standard assets' cross-platform input (UnityStandardAssets.CrossPlatformInput):
// its axes are the engine's input axes, which the start's `axis` lines hold.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }
}
