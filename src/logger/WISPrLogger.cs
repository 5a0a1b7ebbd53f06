/*
 * Logs on to a captive portal in one synchronous call and turns the outcome into a response code
 * plus user-facing effects. login fetches the probe URL first. An exact CONNECTED reply means the
 * user is already online, and a page without WISPr XML means no WISPr. Otherwise the gateway's
 * info XML decides whether user and password are posted to its login URL, and the reply XML then
 * gives the final code, logoff URL and message. That final code alone picks what the window,
 * settings and log are told.
 */
using System;
using System.Collections.Specialized;
using System.Media;
using PrisaTor.handler;
using PrisaTor.util;

namespace PrisaTor.logger
{
    /// <summary>
    /// Implements Interface IWebLogger.
    /// Logs on to a hotspot's captive portal through WISPr.
    /// </summary>
    internal class WISPrLogger : IWebLogger
    {
        /// <summary>
        /// Supplies the probe URL and the exact reply text that means the gateway already lets
        /// traffic through.
        /// </summary>
        private WebLogger webLogger = new WebLogger();

        /// <summary>
        /// Read only by saveStats, so callers must set mac and interfaceName before login or empty
        /// strings are posted.
        /// </summary>
        public string mac = "";
        public string interfaceName = "";

        public string CONNECTED { get { return webLogger.CONNECTED; } }

        public string BLOCKED_URL { get { return webLogger.BLOCKED_URL; } }

        /// <summary>
        /// Every outcome is told to the user; an HTTP failure is logged and told, not thrown.
        /// </summary>
        public LoggerResult login(string user, string password, string ssid)
        {
            LoggerResult result = new LoggerResult();
            string message = null;
            try
            {
                string page = HttpUtils.getUrl(BLOCKED_URL);
                string xml = page == null ? null : WISPrUtil.getWISPrXML(page);
                // CONNECTED is on the left so that a null page compares false instead of throwing,
                // and then falls to the WISPR_NOT_PRESENT branch.
                if (CONNECTED.Equals(page))
                {
                    result.setResponseCode(WISPrConstants.ALREADY_CONNECTED);
                }
                else if (xml == null)
                {
                    result.setResponseCode(WISPrConstants.WISPR_NOT_PRESENT);
                }
                else
                {
                    WISPrInfoHandler info = XMLUtils.parseInfoXML(xml);
                    SWUtil.logToFile("WISPr info: " + info.toString());
                    // This is stored before the check, so when the message type or code blocks the
                    // post, the gateway's info code is the final result. With no message, the user
                    // then sees "Login failed: " followed by that code.
                    result.setResponseCode(info.getResponseCode());
                    if (info.getMessageType() == WISPrConstants.WISPR_MESSAGE_TYPE_INITIAL && info.getResponseCode() == WISPrConstants.WISPR_RESPONSE_CODE_NO_ERROR)
                    {
                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("UserName", user);
                        nvc.Add("Password", password);
                        string reply = HttpUtils.getUrlByPost(info.getLoginURL(), nvc);
                        xml = reply == null ? null : WISPrUtil.getWISPrXML(reply);
                        if (xml == null)
                        {
                            result.setResponseCode(WISPrConstants.WISPR_NOT_PRESENT);
                        }
                        else
                        {
                            WISPrResponseHandler response = XMLUtils.parseResponseXML(xml);
                            result.setResponseCode(response.getResponseCode());
                            result.setLogoffURL(response.getLogoffURL());
                            message = response.getReplyMessage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in fetching, parsing or posting ends here, so login never throws;
                // the result carries the internal-error code and the exception text as its
                // message.
                SWUtil.logToFile("WISPrLogger.login caught Exception: " + ex.Message);
                result.setResponseCode(WISPrConstants.WISPR_RESPONSE_CODE_INTERNAL_ERROR);
                message = "Login failed: " + ex.Message;
            }

            string code = result.getResponseCode();
            SWUtil.logToFile("WISPr login to " + ssid + ": " + code);
            if (code == WISPrConstants.WISPR_RESPONSE_CODE_LOGIN_SUCCEEDED)
            {
                // These settings are only changed in memory; nothing in this method calls Save.
                Properties.Settings.Default["logOffUrl"] = result.getLogoffURL();
                Properties.Settings.Default["ssid"] = ssid;
                WISPrUtil.changeLogoffButtons(true);
                WISPrUtil.showStatusLabel("Logged in to: " + ssid);
                WISPrUtil.showNotification("You have logged in to: " + ssid);
                if ((bool)Properties.Settings.Default["connectionRing"])
                    SystemSounds.Asterisk.Play();
                // Statistics are posted only after a successful login, and saveStats swallows its
                // own failures so they cannot change the result.
                saveStats(user, ssid);
            }
            else if (code == WISPrConstants.ALREADY_CONNECTED)
            {
                WISPrUtil.showStatusLabel("Already connected to: " + ssid);
            }
            else
            {
                // Brand texts for the no-WISPr and RADIUS cases replace any reply message; other
                // codes keep the gateway's message or fall back to one built from the code.
                if (code == WISPrConstants.WISPR_NOT_PRESENT)
                    message = BrandUtil.getWISPrNotPresentMessage();
                else if (code == WISPrConstants.WISPR_RESPONSE_CODE_RADIUS_ERROR)
                    message = BrandUtil.getRadiusErrorMessage();
                else if (message == null || message.Length == 0)
                    message = "Login failed: " + code;
                SWUtil.logToFile(message);
                WISPrUtil.logoffSettings(message);
            }
            return result;
        }

        private void saveStats(string user, string ssid)
        {
            NameValueCollection nvc = new NameValueCollection();
            nvc.Add("username", user);
            nvc.Add("mac", mac);
            nvc.Add("interface", interfaceName);
            nvc.Add("ssid", ssid);
            try
            {
                HttpUtils.getUrlByPost(HttpUtils.SAVE_STATS_URL, nvc);
            }
            catch (Exception ex)
            {
                SWUtil.logToFile("WISPrLogger.saveStats caught Exception: " + ex.Message);
            }
        }
    }
}
