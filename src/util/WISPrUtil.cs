/*
 * Helpers for the WISPr login flow. getWISPrXML cuts the gateway's XML block out of an HTML page
 * and getLogOffUrl reads the stored log-off address. The WLAN API is used to find and drop the
 * current connection. Status, notification and button updates are sent to the open frmPreferences
 * form, looked up by its name, and do nothing when that form is not open. logoffSettings clears
 * the stored ssid and logOffUrl and shows "Disconnected".
 */
using System;
using System.Linq;

using System.Windows.Forms;
using NativeWifi;

namespace PrisaTor.util
{
    class WISPrUtil
    {
        public const String WISPR_TAG_NAME = "WISPAccessGatewayParam";

        /// <summary>
        /// source must not be null, because IndexOf is called on it straight away.
        /// </summary>
        public static String getWISPrXML(String source)
        {
            String result = null;

            int tagStart = source.IndexOf("<" + WISPR_TAG_NAME);
            int tagEnd = -1;
            if (tagStart > -1)
            {
                // The closing tag is searched only after the opening tag, so a stray closing tag
                // earlier in the page is ignored.
                int closeStart = source.IndexOf("</" + WISPR_TAG_NAME + ">", tagStart);
                if (closeStart > -1)
                {
                    // Adding 3 covers "</" and ">", so with a 22-character name the 25-character
                    // closing tag is kept whole.
                    tagEnd = closeStart + WISPR_TAG_NAME.Length + 3;
                }
            }

            if (tagStart > -1 && tagEnd > -1 && tagEnd > tagStart)
            {
                result = source.Substring(tagStart, tagEnd - tagStart);

                // Bare ampersands are escaped only when the block contains no "&amp;" at all. A
                // block that mixes both forms is left unchanged.
                if (!result.Contains("&amp;"))
                {
                    result = result.Replace("&", "&amp;");
                }
            }

            return result;
        }

        public static String getLogOffUrl()
        {
            String result = Properties.Settings.Default["logOffUrl"].ToString();

            if (result != null)
            {
                result = result.Trim();
                // A blank or whitespace-only setting counts as no URL, so callers only have to
                // test for null.
                if (result.Length == 0)
                {
                    result = null;
                }
            }

            return result;
        }

        public static string getConnectedNetworkName()
        {
            string result = null;

            WlanClient client = new WlanClient();
            // The loop does not break, so when several interfaces are connected the last one's
            // profile name is returned.
            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {
                if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                {
                    result = wlanIface.CurrentConnection.profileName;
                }
            }

            return result;
        }

        public static void logoffSettings()
        {
            Properties.Settings.Default["logOffUrl"] = "";
            Properties.Settings.Default["ssid"] = "";
            showStatusLabel("Disconnected");
        }

        public static void logoffSettings(String notification)
        {
            logoffSettings();
            // The stored settings are cleared before the balloon is shown.
            showNotification(notification);
        }

        public static void showNotification(String notification)
        {
            // The balloon shows for 1000 ms with caption "Info" and the info icon.
            showNotification(1000, "Info", notification, ToolTipIcon.Info);
        }

        public static void showNotification(int timeout, String caption, String notification, ToolTipIcon icon)
        {
            // When notifications are turned off in the user settings, nothing is shown.
            Boolean notificationEnable = (Boolean)Properties.Settings.Default["notificationEnable"];
            if (notificationEnable)
            {
                // OpenForms is indexed by the form's Name, so this finds nothing unless a form
                // named "frmPreferences" is open.
                Form mainForm = Application.OpenForms["frmPreferences"];
                if (mainForm != null)
                {
                    ((frmPreferences)mainForm).notifyIcon1.ShowBalloonTip(timeout, caption, notification, icon);
                }
            }
        }

        public static void showStatusLabel(string status)
        {
            Form mainForm = Application.OpenForms["frmPreferences"];
            if (mainForm != null)
            {
                ((frmPreferences)mainForm).toolStripStatusLabel1.Text = status;
            }
        }

        public static void changeLogoffButtons(Boolean enabled)
        {
            Form mainForm = Application.OpenForms["frmPreferences"];
            if (mainForm != null)
            {
                ((frmPreferences)mainForm).changeLogoffButtons(enabled);
            }
        }

        /// <summary>
        /// Returns true when at least one connected interface on a supported network was
        /// disconnected. Interfaces on other networks are left alone.
        /// </summary>
        public static Boolean disconnect()
        {
            Boolean result = false;

            try
            {
                WlanClient client = new WlanClient();

                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    if (wlanIface.InterfaceState.Equals(Wlan.WlanInterfaceState.Connected))
                    {
                        string profileName = wlanIface.CurrentConnection.profileName;
                        // The profile name is tested as the SSID, with an empty BSSID.
                        if (SWUtil.isSupportedNetwork(profileName,""))
                        {
                            try
                            {
                                wlanIface.Disconnect();
                                result = true;
                            }
                            catch (System.ComponentModel.Win32Exception e)
                            {
                                // A Win32Exception here means the driver refused the disconnect.
                                // The error is logged and shown, and the loop goes on to the other
                                // interfaces.
                                SWUtil.logToFile("Disconnect caught Win32Exception: " + e.Message);
                                if (SWUtil.logSW) Console.WriteLine("Disconnect caught : " + e.Message);

                                System.Windows.Forms.MessageBox.Show("Disconnect not supported!", "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                            }
                            catch (Exception e)
                            {
                                SWUtil.logToFile("Disconnect caught Exception: " + e.Message);
                                if (SWUtil.logSW) Console.WriteLine("Disconnect caught : " + e.Message);

                                System.Windows.Forms.MessageBox.Show("Disconnect not supported!", "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This catch covers failures in opening the WLAN client or listing its interfaces.
                SWUtil.logToFile("Disconnect caught Exception2: " + e.Message);
                if (SWUtil.logSW) Console.WriteLine("Disconnect caught : " + e.Message);

                System.Windows.Forms.MessageBox.Show("Disconnect not supported!", "Error",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
            }

            return result;
        }
    }
}
