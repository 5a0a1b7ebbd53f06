/*
 * Converts between XML and the program's objects. Two parsers read hotspot messages into
 * WISPrInfoHandler or WISPrResponseHandler, and a builder writes a WLAN profile for an open
 * network. The parsers search by element name anywhere in the document and copy only the first
 * match's text. When an element is absent, no setter runs for it. ScanListener passes the
 * builder's output to SetProfile when no saved profile can be read for an SSID.
 */
using NativeWifi;
using System;
using System.Windows.Forms;
using System.Xml;
using PrisaTor.handler;

namespace PrisaTor.util
{
    class XMLUtils
    {

        /// <summary>
        /// LoadXml throws on malformed or empty input, and the exception reaches the caller, so no
        /// partly filled handler is returned.
        /// </summary>
        public static WISPrInfoHandler parseInfoXML(String inXML)
        {

            WISPrInfoHandler wiInfo = new WISPrInfoHandler();

            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, no external DTDs or entities are fetched while the document
            // loads.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(inXML);
            // GetElementsByTagName matches by qualified name across the whole tree, so the element
            // may be nested anywhere; with duplicates, only the first in document order is used.
            // InnerText joins all descendant text, so an element with child elements yields their
            // concatenated text.
            XmlNodeList accessProcedure = xmlDoc.GetElementsByTagName("AccessProcedure");
            if (accessProcedure != null && accessProcedure.Count > 0) { wiInfo.setAccessProcedure(accessProcedure[0].InnerText); }
            XmlNodeList loginURL = xmlDoc.GetElementsByTagName("LoginURL");
            if (loginURL != null && loginURL.Count > 0) { wiInfo.setLoginURL(loginURL[0].InnerText); }
            XmlNodeList abortLoginURL = xmlDoc.GetElementsByTagName("AbortLoginURL");
            if (abortLoginURL != null && abortLoginURL.Count > 0) { wiInfo.setAbortLoginURL(abortLoginURL[0].InnerText); }
            XmlNodeList messageType = xmlDoc.GetElementsByTagName("MessageType");
            if (messageType != null && messageType.Count > 0) { wiInfo.setMessageType(messageType[0].InnerText); }
            XmlNodeList responseCode = xmlDoc.GetElementsByTagName("ResponseCode");
            if (responseCode != null && responseCode.Count > 0) { wiInfo.setResponseCode(responseCode[0].InnerText); }
            XmlNodeList accessLocation = xmlDoc.GetElementsByTagName("AccessLocation");
            if (accessLocation != null && accessLocation.Count > 0) { wiInfo.setAccessLocation(accessLocation[0].InnerText); }
            XmlNodeList locationName = xmlDoc.GetElementsByTagName("LocationName");
            if (locationName != null && locationName.Count > 0) { wiInfo.setLocationName(locationName[0].InnerText); }
            return wiInfo;
        }

        /// <summary>
        /// Uses the same first-match rule as parseInfoXML over the five elements a response may
        /// carry; an absent element leads to no setter call.
        /// </summary>
        public static WISPrResponseHandler parseResponseXML(String inXML)
        {

            WISPrResponseHandler wiResponse = new WISPrResponseHandler();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(inXML);

            XmlNodeList responseCode = xmlDoc.GetElementsByTagName("ResponseCode");
            if (responseCode != null && responseCode.Count > 0) { wiResponse.setResponseCode(responseCode[0].InnerText); }
            XmlNodeList logoffURL = xmlDoc.GetElementsByTagName("LogoffURL");
            if (logoffURL != null && logoffURL.Count > 0) { wiResponse.setLogoffURL(logoffURL[0].InnerText); }
            XmlNodeList replyMessage = xmlDoc.GetElementsByTagName("ReplyMessage");
            if (replyMessage != null && replyMessage.Count > 0) { wiResponse.setReplyMessage(replyMessage[0].InnerText); }
            XmlNodeList messageType = xmlDoc.GetElementsByTagName("MessageType");
            if (messageType != null && messageType.Count > 0) { wiResponse.setMessageType(messageType[0].InnerText); }
            XmlNodeList redirectionURL = xmlDoc.GetElementsByTagName("RedirectionURL");
            if (redirectionURL != null && redirectionURL.Count > 0) { wiResponse.setRedirectionURL(redirectionURL[0].InnerText); }
            return wiResponse;
        }

        /// <summary>
        /// Builds a profile for an open network with no encryption and no 802.1X. networkName
        /// becomes the profile name, while both SSID forms come from n.dot11Ssid through SWUtil.
        /// </summary>
        public static String createProfileXML(Wlan.WlanAvailableNetwork n, String networkName)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            // Output is indented with each attribute on its own line, so the string contains
            // newlines but the same content.
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(sb, settings);

            // Child elements written below without a namespace argument take this default
            // namespace.
            xmlWriter.WriteStartElement("WLANProfile", "http://www.microsoft.com/networking/WLAN/profile/v1");
            xmlWriter.WriteElementString("name", networkName);
            xmlWriter.WriteStartElement("SSIDConfig");
            xmlWriter.WriteStartElement("SSID");
            xmlWriter.WriteElementString("hex", SWUtil.GetMacBySsid(n.dot11Ssid));
            xmlWriter.WriteElementString("name", SWUtil.GetStringForSSID(n.dot11Ssid));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("connectionType", "ESS");

            xmlWriter.WriteStartElement("MSM");
            xmlWriter.WriteStartElement("security");
            xmlWriter.WriteStartElement("authEncryption");
            xmlWriter.WriteElementString("authentication", "open");
            xmlWriter.WriteElementString("encryption", "none");
            xmlWriter.WriteElementString("useOneX", "false");

            // Closes authEncryption, security and MSM in that order; the root element stays open
            // until Close writes its end tag.
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // Close flushes the writer into sb and ends any still-open element, so sb holds the
            // complete document only after this call.
            xmlWriter.Close();
            return sb.ToString();

        }
    }
}
