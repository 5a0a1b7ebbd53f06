/*
 * A plain holder for one WISPr login reply: XMLUtils.parseResponseXML returns one, and
 * WISPrLogger.login reads its response code, logoff URL and reply message through the getters.
 * Setters store the value as given, so surrounding whitespace stays in the field until it is read,
 * and a null passed to a setter makes the matching getter throw NullReferenceException on Trim.
 */
using System;

namespace PrisaTor.handler
{
    /// <summary>
    /// Holds the fields read from a gateway's WISPr response XML. Every field starts as an empty
    /// string, and getters trim on read.
    /// </summary>
    class WISPrResponseHandler
    {
        private String responseCode = "";
        private String logoffURL = "";
        private String replyMessage = "";
        private String messageType = "";
        private String redirectionURL = "";

        public String getResponseCode()
        {
            // Trim returns a new string on each call, and the stored field keeps its whitespace.
            return this.responseCode.Trim();
        }

        public String getLogoffURL()
        {
            return this.logoffURL.Trim();
        }

        public String getReplyMessage()
        {
            return this.replyMessage.Trim();
        }

        public String getMessageType()
        {
            return this.messageType.Trim();
        }

        public String getRedirectionURL()
        {
            return this.redirectionURL.Trim();
        }

        public void setResponseCode(String p)
        {
            this.responseCode = p;
        }

        public void setLogoffURL(String p)
        {
            this.logoffURL = p;
        }

        public void setReplyMessage(String p)
        {
            this.replyMessage = p;
        }

        public void setMessageType(String p)
        {
            this.messageType = p;
        }

        public void setRedirectionURL(String p)
        {
            this.redirectionURL = p;
        }
    }
}
