/*
 * Handles WLAN connection notifications. On a disconnect it clears the login state. On a connect
 * it finds the adapter that can see the joined SSID and reports a limited connection. On a
 * supported hotspot it then either logs in with the stored access code through WISPrLogger or
 * clears the state. Notification codes are compared by their enum names.
 */
using System;
using NativeWifi;

using PrisaTor.logger;
using PrisaTor.util;

namespace PrisaTor.wlan
{
    class ConnectionListener
    {
        static string CONNECTED_CODE = "Connected";
        /// <summary>
        /// Alternative name checked alongside "Connected"; either one takes the connect path.
        /// </summary>
        static string CONNECTED_CODE_XP = "ConnectionComplete";
        static string DISCONNECTED_CODE = "Disconnected";

        public static void wlanIface_WlanConnectionNotification(Wlan.WlanNotificationData notifyData, Wlan.WlanConnectionNotificationData connNotifyData)
        {
            if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Action Received: " + notifyData.NotificationCode);
            SWUtil.logToFile("Connection Action Received: " + notifyData.NotificationCode);

            if (notifyData.NotificationCode.ToString().Equals(DISCONNECTED_CODE))
            {
                // After this block the code falls through to the else-if below, so a disconnect
                // with every interface down runs logoffSettings a second time.
                WISPrUtil.logoffSettings();

                WISPrUtil.changeLogoffButtons(false);
            }

            if (notifyData.NotificationCode.ToString().Equals(CONNECTED_CODE) || notifyData.NotificationCode.ToString().Equals(CONNECTED_CODE_XP))
            {
                if (SWUtil.logSWL) Console.WriteLine("Active WiFi Connection");
                SWUtil.logToFile("Active WiFi Connection");

                // The SSID comes from the raw notification bytes. The profile name is only a
                // fallback, used when those bytes decode to blank.
                string profileName = SWUtil.GetStringForSSID(connNotifyData.dot11Ssid);

                if (profileName == null || profileName.Trim().Length == 0)
                    profileName = connNotifyData.profileName;

                string interfaceName = "";
                string mac = "";

                bool isOffline = false;

                WlanClient wlanClient = new WlanClient();
                // Every interface's visible networks are scanned for the SSID that was just
                // joined. The first match supplies the interface name and the adapter's own MAC,
                // formatted with colons.
                foreach (WlanClient.WlanInterface wlanIface in wlanClient.Interfaces)
                {
                    Wlan.WlanAvailableNetwork[] wlanAvailableNetworks = wlanIface.GetAvailableNetworkList(0);

                    foreach (Wlan.WlanAvailableNetwork availableNetwork in wlanAvailableNetworks)
                    {
                        string availableProfileName = SWUtil.GetStringForSSID(availableNetwork.dot11Ssid);
                        if (profileName == availableProfileName)
                        {
                            interfaceName = wlanIface.InterfaceName;
                            mac = SWUtil.GetMacFromString(wlanIface.NetworkInterface.GetPhysicalAddress().ToString());
                            if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Conected. SSID:" + profileName);

                            if(SWUtil.logSWL) Console.WriteLine("Connected to: SSID:" + profileName);
                            SWUtil.logToFile("Limited connection to: " + profileName + ", signal: " + availableNetwork.wlanSignalQuality + "%");
                            WISPrUtil.showStatusLabel("Connected to: " + profileName + ", signal: " + availableNetwork.wlanSignalQuality + "%");
                            WISPrUtil.showNotification("Limited connection to: " + profileName + ", signal: " + availableNetwork.wlanSignalQuality + "%");

                            // isOffline marks that a match was found; it breaks out of the inner
                            // loop and then the outer one, so only the first match counts.
                            isOffline = true;
                            break;
                        }
                    }

                    if (isOffline) break;
                }

                // This check runs whether or not the scan found a match. If none was found, mac
                // and interfaceName stay empty strings for the login.
                if (SWUtil.isSupportedNetwork(profileName, ""))
                {
                    if (SWUtil.logSWL) Console.WriteLine("Active SW Network");
                    SWUtil.logToFile("Active SW Network");

                    bool active = (Boolean)Properties.Settings.Default["active"];
                    if (active)
                    {
                        string code = Properties.Settings.Default["accesscode"].ToString();
                        // An empty stored code skips the login entirely and clears the state with
                        // a notification instead.
                        if (code.Length > 0)
                        {
                            if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Triing to login with Access code");
                            if (SWUtil.logSWL) Console.WriteLine("Triing to login with Access code");
                            WISPrLogger innerLogger = new WISPrLogger();
                            innerLogger.mac = mac;
                            innerLogger.interfaceName = interfaceName;
                            // The access code goes in as the user, with an empty password and the
                            // joined SSID.
                            innerLogger.login(code, "", profileName);
                        }
                        else
                        {
                            if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Accesscode not available");
                            if (SWUtil.logSWL) Console.WriteLine("Accesscode not available");
                            SWUtil.logToFile("Accesscode not available!");
                            // Clears the stored session and shows a balloon with this message.
                            WISPrUtil.logoffSettings("Accesscode not available!");
                        }
                    }
                    else
                    {
                        if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Application inactive");
                        SWUtil.logToFile("Application inactive");
                        WISPrUtil.logoffSettings();
                    }
                }
                else
                {
                    if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Not a SW Access Point");
                    if (SWUtil.logSWL) Console.WriteLine("Not a SW Access Point");
                    WISPrUtil.logoffSettings();
                }
            }
            else if (isDisconnected())
            {
                if (SWUtil.logSW) Console.WriteLine("ConnectionListener: Disconnected");
                if (SWUtil.logSWL) Console.WriteLine("WiFi Dissabled or Disconnected");
                WISPrUtil.logoffSettings();
            }
        }

        /// <summary>
        /// Returns false as soon as any interface is in a state other than Disconnected,
        /// Disconnecting or NotReady. It returns true only when there is at least one interface and
        /// all are down, so a machine with no interfaces gives false.
        /// </summary>
        private static bool isDisconnected()
        {
            bool result = false;

            WlanClient client = new WlanClient();
            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {
                bool connected = (wlanIface.InterfaceState != Wlan.WlanInterfaceState.Disconnected && wlanIface.InterfaceState != Wlan.WlanInterfaceState.Disconnecting && wlanIface.InterfaceState != Wlan.WlanInterfaceState.NotReady);
                if (connected) return false;
                result = true;
            }

            return result;
        }
    }
}
