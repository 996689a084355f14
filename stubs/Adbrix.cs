// Stand-in for the IGAWorks Adbrix analytics plug-in, which can't be had here: each event name is
// recorded and printed, and nothing is sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public static class Adbrix
        {
            public static void firstTimeExperience(string name) => Engine.Record("Adbrix.firstTimeExperience " + name);

            public static void retention(string name) => Engine.Record("Adbrix.retention " + name);
        }
    }
}
