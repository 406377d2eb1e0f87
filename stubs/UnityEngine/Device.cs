// Stand-in for Unity 4's device-facing classes: Screen (960x640, settable through StandIn), SystemInfo (this machine),
// iPhoneSettings/iPhoneNetworkReachability (a local area network), iPhoneKeyboard, iPhoneUtils, Network and Profiler.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 960;
        public static int height { get; internal set; } = 640;
        /// <summary>
        /// Fixed at 96; Unity reports the screen's own DPI.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
    }

    public static class SystemInfo
    {
        static string id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(file)) id = File.ReadAllText(file).Trim();
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(file, id);
                }
                return id;
            }
        }

        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static bool supportsImageEffects { get { return false; } }
    }

    public enum iPhoneNetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability { get { return iPhoneNetworkReachability.ReachableViaLocalAreaNetwork; } }
    }

    public enum iPhoneKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    // The on-screen keyboard: no device here, so it holds its text and stays open until the code closes it.
    public sealed class iPhoneKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; } = true;
        public bool done { get; internal set; }

        /// <summary>
        /// The keyboard type, autocorrection, multiline and secure arguments are ignored; Unity
        /// passes them to the on-screen keyboard.
        /// </summary>
        public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return StandIn.keyboard = new iPhoneKeyboard { text = text ?? "" };
        }
    }

    public static class iPhoneUtils
    {
        /// <summary>
        /// Does nothing; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public enum NetworkConnectionError { NoError = 0, CreateSocketOrThreadFailure = -2 }

    // Unity's high-level networking: nothing here hosts a Unity network server, so a connection is only logged.
    public static class Network
    {
        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            Debug.Log("[Network.Connect] " + IP + ":" + remotePort);
            return NetworkConnectionError.NoError;
        }
    }

    public static class Profiler
    {
        /// <summary>
        /// These values are only stored: setting enabled profiles nothing and writes no log file,
        /// unlike Unity.
        /// </summary>
        public static bool enabled { get; set; }
        public static string logFile { get; set; }
    }
}
