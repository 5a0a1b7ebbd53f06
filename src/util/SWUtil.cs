/*
 * Helpers for the Wi-Fi client. They decide whether an SSID belongs to a supported hotspot, turn
 * native WLAN byte arrays into text and hex strings, and convert signal quality to a level.
 * haveConnection tests connectivity with one GET through HttpUtils. logToFile appends timestamped
 * lines to sw.log. The three static flags switch the console and file logging on and off for every
 * class that checks them.
 */
using System;
using System.IO;

using NativeWifi;

using PrisaTor.logger;

namespace PrisaTor.util
{
    class SWUtil
    {
        public static Boolean logSW = false;
        public static Boolean logSWL = true;
        public static Boolean logFile = true;

        public static Boolean isSupportedNetwork(String ssid, String bssid)
        {
            Boolean result = false;
            if (ssid != null)
            {
                // A null SSID never reaches the checks and gives false.
                result = isTest(ssid,bssid) || isElroFenPublic(ssid,bssid);

                if (SWUtil.logSW) Console.WriteLine("SWUtil.isSupportedNetwork: ssid=" + ssid + " res=" + result);
            }

            return result;
        }
        
        private static bool isTest(string ssid, string bssid)
        {
            ssid = cleanSSID(ssid);
            // Exact, case-sensitive match once quotation marks are stripped.
            return ssid != null && ssid.Equals("HotspotTest");
        }

        private static bool isElroFenPublic(string ssid, string bssid)
        {
            ssid = cleanSSID(ssid);
            // Case-insensitive prefix match, so "ElroFen-Cafe" is accepted.
            return ssid != null && ssid.ToLower().StartsWith("elrofen");
        }

        public static Boolean haveConnection()
        {
            WebLogger webLogger = new WebLogger();
            // This is one GET with default retries, and an exception is thrown to the caller once
            // every attempt fails.
            String response = HttpUtils.getUrl(webLogger.BLOCKED_URL);
            return webLogger.CONNECTED.Equals(response);
        }

        public static String cleanSSID(String SSID)
        {
            String result = null;
            if (SSID != null) {
                // Removes every double quote anywhere in the string, not only at the ends.
                result = SSID.Replace("\"", "");
            }
            return result;
        }
        
        public static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {
            // Only the first SSIDLength bytes are decoded, because the native buffer is fixed-size
            // and padded.
            return System.Text.Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        public static double GetLevelForSignal(uint wlanSignalQuality)
        {
            // The division is on an unsigned integer and truncates, so quality 75 gives 75/2 = 37
            // and -100 + 37 = -63; the range is -100 to -50.
            return -100 + wlanSignalQuality / 2;
        }

        public static String GetMacByBssid(Wlan.WlanBssEntry wlanBssEntry) {
            byte[] macBytes = wlanBssEntry.dot11Bssid;
            uint macLength = (uint)macBytes.Length;
            string[] str = new string[macLength];
            for (int i = 0; i < macLength; i++)
            {
                // Two lowercase hex digits per byte with no separators, so bytes 00 1A give
                // "001a".
                str[i] = macBytes[i].ToString("x2");
            }
            string mac = string.Join("", str);

            return mac;
        }

        public static String GetMacBySsid(Wlan.Dot11Ssid wlanSsid) {
            byte[] macBytes = wlanSsid.SSID;
            // Only the used SSID bytes are hex-encoded, not the padded rest of the buffer.
            uint macLength = wlanSsid.SSIDLength;
            string[] str = new string[macLength];
            for (int i = 0; i < macLength; i++)
            {
                str[i] = macBytes[i].ToString("x2");
            }
            string mac = string.Join("", str);

            return mac;
        }

        public static String GetMacFromString(String macString) {
            String mac = macString;
            // Only a string of exactly 12 characters after trimming is formatted; any other
            // string, or null, is returned as it came.
            if (!(macString == null || !(macString.Trim().Length == 12)))
            {
                // Each insert shifts later characters right by one, so the positions 2, 5, 8, 11,
                // 14 turn "001A2B3C4D5E" into "00:1A:2B:3C:4D:5E".
                mac = mac.Insert(2, ":");
                mac = mac.Insert(5, ":");
                mac = mac.Insert(8, ":");
                mac = mac.Insert(11, ":");
                mac = mac.Insert(14, ":");
            }
            return mac;
        }

        public static void logToFile(String message)
        {
            if (logFile)
            {
                try
                {
                    StreamWriter w = null;
                    // sw.log is a relative path, so it resolves against the process's current
                    // directory.
                    if (!File.Exists("sw.log"))
                    {
                        w = new StreamWriter("sw.log");
                    }
                    else
                    {
                        w = File.AppendText("sw.log");
                    }

                    // get the time and date
                    string logLine = System.String.Format("{0:G}: {1}.", System.DateTime.Now, message);

                    // then write it
                    using (w)
                    {
                        w.WriteLine(logLine);
                    }
                }
                catch (Exception e) {
                    // Write failures are printed and swallowed, so logging never throws to the
                    // caller.
                    Console.WriteLine("Error: " + e.Message);
                }
                
            }
        }
    }
}
