// Stand-in for the publisher's analytics SDK: the SDK is not rebuilt. Each event is written to the
// console with its data, and hiding the SDK's overlay is written there too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelvelixGrowTool
{
    public static class Facade
    {
        public static void TrackEvent(string eventName, Dictionary<string, object> data, bool sendNow)
        {
            Console.WriteLine("Event: " + eventName + " {" + string.Join(", ", data.Select(pair => pair.Key + ": " + pair.Value)) + "}");
        }

        public static void HideGUI(bool animated)
        {
            Console.WriteLine("SDK overlay hidden");
        }
    }
}
