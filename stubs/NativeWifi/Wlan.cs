// Stand-in for the NativeWifi API's Wlan types: only the structs and enums that PrisaTor uses.
namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState { NotReady = 0, Connected = 1, Disconnecting = 3, Disconnected = 4, Associating = 5, Discovering = 6, Authenticating = 7 }

        public enum Dot11RadioState : uint { Unknown = 0, On = 1, Off = 2 }

        public enum WlanNotificationCode { ScanComplete, Connected, Disconnected }

        public enum WlanProfileFlags { AllUser = 0 }

        public enum WlanConnectionMode { Profile = 0 }

        public enum Dot11BssType { Any = 3 }

        public enum WlanGetAvailableNetworkFlags { }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            /// <summary>
            /// Holds just the name's bytes here; natively it is a fixed 32-byte buffer of which
            /// only the first SSIDLength bytes are the name.
            /// </summary>
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
            public bool securityEnabled;
            public uint wlanSignalQuality;
        }

        public struct WlanBssEntry
        {
            public byte[] dot11Bssid;
        }

        public struct WlanProfileInfo
        {
            public string profileName;
        }

        public struct WlanConnectionAttributes
        {
            public string profileName;
        }

        public struct WlanPhyRadioState
        {
            public Dot11RadioState dot11SoftwareRadioState;
            public Dot11RadioState dot11HardwareRadioState;
        }

        public struct WlanRadioState
        {
            public WlanPhyRadioState[] PhyRadioState;
        }

        public struct WlanNotificationData
        {
            public WlanNotificationCode NotificationCode;
        }

        public struct WlanConnectionNotificationData
        {
            public Dot11Ssid dot11Ssid;
            public string profileName;
        }
    }
}
