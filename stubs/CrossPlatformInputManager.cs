// Stand-in for Standard Assets' CrossPlatformInputManager: virtual axes that scripts set and read.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxisPositive(string name) => axes[name] = 1;

        public static void SetAxisZero(string name) => axes[name] = 0;

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }
}
