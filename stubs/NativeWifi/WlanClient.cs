// Stand-in for the NativeWifi API's WlanClient (a device: Windows' wlanapi.dll is not to be had here).
// It simulates one adapter whose radio world is read from the text file named by the environment
// variable WLAN_NETWORKS (no variable or no file: no adapter):
//   mac 001122334455             the adapter's MAC address
//   radio on|off                 the radio switch
//   state Discovering            the interface state at the start (default Disconnected)
//   network SSID QUALITY open|secured   a network in range, signal quality 0-100
//   profile NAME                 a saved profile (its name is the SSID)
// As the real API does, each WlanClient has its own interface object with its own events, every one
// of them told of what the adapter does, on another thread; CurrentConnection fails when not connected.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Xml;

namespace NativeWifi
{
    public class WlanClient
    {
        private static readonly object sync = new object();
        private static string worldFile;
        private static WlanInterface adapter;
        private readonly WlanInterface own;

        public WlanClient()
        {
            string path = Environment.GetEnvironmentVariable("WLAN_NETWORKS");
            lock (sync)
            {
                if (path != worldFile)
                {
                    worldFile = path;
                    adapter = File.Exists(path) ? new WlanInterface(File.ReadAllLines(path)) : null;
                }
                own = adapter == null ? null : new WlanInterface(adapter);
            }
        }

        public WlanInterface[] Interfaces
        {
            get { return own == null ? new WlanInterface[0] : new[] { own }; }
        }

        public class WlanInterface
        {
            public delegate void WlanNotificationEventHandler(Wlan.WlanNotificationData notifyData);

            public delegate void WlanConnectionNotificationEventHandler(Wlan.WlanNotificationData notifyData, Wlan.WlanConnectionNotificationData connNotifyData);

            public event WlanNotificationEventHandler WlanNotification;

            public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

            private readonly List<Wlan.WlanAvailableNetwork> networks = new List<Wlan.WlanAvailableNetwork>();
            private readonly Dictionary<string, string> profiles = new Dictionary<string, string>();
            private readonly Wlan.Dot11RadioState radio = Wlan.Dot11RadioState.On;
            private readonly Link link = new Link();
            private readonly List<WlanInterface> clients = new List<WlanInterface>();

            internal WlanInterface(string[] world)
            {
                NetworkInterface = new Adapter(PhysicalAddress.None);
                foreach (string line in world)
                {
                    string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length < 2 || f[0].StartsWith("#"))
                        continue;
                    if (f[0] == "mac")
                        NetworkInterface = new Adapter(PhysicalAddress.Parse(f[1].Replace(":", "-").ToUpperInvariant()));
                    else if (f[0] == "state")
                        link.State = (Wlan.WlanInterfaceState)Enum.Parse(typeof(Wlan.WlanInterfaceState), f[1], true);
                    else if (f[0] == "radio")
                        radio = f[1] == "off" ? Wlan.Dot11RadioState.Off : Wlan.Dot11RadioState.On;
                    else if (f[0] == "profile")
                        profiles[f[1]] = "<WLANProfile><name>" + f[1] + "</name></WLANProfile>";
                    else if (f[0] == "network" && f.Length > 3)
                        networks.Add(new Wlan.WlanAvailableNetwork { dot11Ssid = ToSsid(f[1]), wlanSignalQuality = uint.Parse(f[2]), securityEnabled = f[3] != "open" });
                }
            }

            /// <summary>Another client's view of the same adapter.</summary>
            internal WlanInterface(WlanInterface adapter)
            {
                NetworkInterface = adapter.NetworkInterface;
                networks = adapter.networks;
                profiles = adapter.profiles;
                radio = adapter.radio;
                link = adapter.link;
                clients = adapter.clients;
                clients.Add(this);
            }

            public Wlan.WlanInterfaceState InterfaceState { get { return link.State; } }

            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    if (link.State != Wlan.WlanInterfaceState.Connected)
                        throw new Win32Exception(5023, "The group or resource is not in the correct state to perform the requested operation.");
                    return link.Connection;
                }
            }

            /// <summary>
            /// This is always "wlan0" here, whatever the world file says; the real class gives the
            /// adapter's system name.
            /// </summary>
            public string InterfaceName { get { return "wlan0"; } }

            public NetworkInterface NetworkInterface { get; private set; }

            public Wlan.WlanRadioState RadioState
            {
                get
                {
                    Wlan.WlanPhyRadioState phy = new Wlan.WlanPhyRadioState { dot11HardwareRadioState = radio, dot11SoftwareRadioState = radio };
                    return new Wlan.WlanRadioState { PhyRadioState = new[] { phy } };
                }
            }

            /// <summary>
            /// The flags are ignored; in the native API they decide whether ad hoc and manual
            /// hidden-network profiles are included.
            /// </summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                return networks.ToArray();
            }

            public Wlan.WlanProfileInfo[] GetProfiles()
            {
                return profiles.Keys.Select(name => new Wlan.WlanProfileInfo { profileName = name }).ToArray();
            }

            public string GetProfileXml(string profileName)
            {
                string xml;
                if (!profiles.TryGetValue(profileName, out xml))
                    throw new Win32Exception(1168, "Element not found.");
                return xml;
            }

            /// <summary>
            /// When overwrite is false, an existing profile is kept silently and nothing is
            /// returned; the native call fails with an already-exists error instead.
            /// </summary>
            public void SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(profileXml);
                string name = doc.GetElementsByTagName("name")[0].InnerText;
                if (overwrite || !profiles.ContainsKey(name))
                    profiles[name] = profileXml;
            }

            /// <summary>
            /// Connects at once, inside the call, or silently does nothing when the profile is
            /// unknown or its SSID is not in range. The native connect only starts the attempt and
            /// reports the result later through notifications.
            /// </summary>
            public void Connect(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, string profile)
            {
                if (profiles.ContainsKey(profile) && networks.Exists(n => Encoding.ASCII.GetString(n.dot11Ssid.SSID) == profile))
                {
                    link.State = Wlan.WlanInterfaceState.Connected;
                    link.Connection = new Wlan.WlanConnectionAttributes { profileName = profile };
                    RaiseConnection(Wlan.WlanNotificationCode.Connected, profile);
                }
            }

            public void Disconnect()
            {
                string profile = link.Connection.profileName;
                link.State = Wlan.WlanInterfaceState.Disconnected;
                link.Connection = new Wlan.WlanConnectionAttributes();
                RaiseConnection(Wlan.WlanNotificationCode.Disconnected, profile ?? "");
            }

            /// <summary>
            /// Raises ScanComplete at once without rescanning, so the network list stays what the
            /// world file gave.
            /// </summary>
            public void Scan()
            {
                Wlan.WlanNotificationData data = new Wlan.WlanNotificationData { NotificationCode = Wlan.WlanNotificationCode.ScanComplete };
                ThreadPool.QueueUserWorkItem(state => Array.ForEach(Clients(), c => c.WlanNotification?.Invoke(data)));
            }

            private void RaiseConnection(Wlan.WlanNotificationCode code, string profile)
            {
                Wlan.WlanNotificationData data = new Wlan.WlanNotificationData { NotificationCode = code };
                Wlan.WlanConnectionNotificationData conn = new Wlan.WlanConnectionNotificationData { dot11Ssid = ToSsid(profile), profileName = profile };
                ThreadPool.QueueUserWorkItem(state => Array.ForEach(Clients(), c => c.WlanConnectionNotification?.Invoke(data, conn)));
            }

            private WlanInterface[] Clients()
            {
                lock (sync)
                    return clients.ToArray();
            }

            private static Wlan.Dot11Ssid ToSsid(string ssid)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(ssid);
                return new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length };
            }

            private class Link
            {
                public Wlan.WlanInterfaceState State = Wlan.WlanInterfaceState.Disconnected;
                public Wlan.WlanConnectionAttributes Connection;
            }

            /// <summary>
            /// Only GetPhysicalAddress is overridden, so every other member of NetworkInterface
            /// keeps the base class's behaviour rather than a real adapter's.
            /// </summary>
            private class Adapter : NetworkInterface
            {
                private readonly PhysicalAddress address;

                public Adapter(PhysicalAddress address)
                {
                    this.address = address;
                }

                public override PhysicalAddress GetPhysicalAddress()
                {
                    return address;
                }
            }
        }
    }
}
