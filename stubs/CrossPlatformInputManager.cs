// Replacement for the standard assets' virtual input axes (CrossPlatformInputManager): named axes
// that scripts set and read.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            public float GetValue { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { GetValue = value; }
        }

        public static void Reset() { axes.Clear(); }
        public static bool AxisExists(string name) => axes.ContainsKey(name);
        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }
        public static VirtualAxis VirtualAxisReference(string name) => axes[name];
        public static float GetAxis(string name) => axes.TryGetValue(name, out VirtualAxis axis) ? axis.GetValue : 0f;

        public static void SetAxis(string name, float value)
        {
            if (!AxisExists(name)) RegisterVirtualAxis(new VirtualAxis(name));
            axes[name].Update(value);
        }
    }
}
