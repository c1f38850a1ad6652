// Stand-in for the Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput):
// named virtual axes that on-screen controls set and the game reads back.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            private float value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public float GetValue
            {
                get { return value; }
            }

            public void Update(float value)
            {
                this.value = value;
            }

            /// <summary>Unregisters this axis (only if it is the one registered under its name).</summary>
            public void Remove()
            {
                VirtualAxis registered;
                if (axes.TryGetValue(name, out registered) && registered == this)
                {
                    axes.Remove(name);
                }
            }
        }

        /// <summary>A name can be registered once; a second registration is an error and is ignored.</summary>
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                UnityEngine.Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        /// <summary>The registered virtual axis' value, or 0 when no axis has that name.</summary>
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }
    }
}
