/*
 * Holds the fields read from a hotspot's WISPr info message as strings, filled through the setters
 * (XMLUtils.parseInfoXML does this) and read back through the getters. Every field starts as an
 * empty string, so a getter on a field that was never set returns "" rather than null. Getters
 * trim surrounding whitespace on each read, while the stored value keeps whatever the setter
 * received. toString prints the untrimmed stored values in a fixed order.
 */
using System;
using System.Linq;
using System.Text;

namespace PrisaTor.handler
{
    class WISPrInfoHandler
    {
        /// <summary>
        /// Each field defaults to "" so the getters can call Trim without a null check.
        /// </summary>
        private String accessProcedure = "";
        private String accessLocation = "";
        private String loginURL = "";
        private String abortLoginURL = "";
        private String messageType = "";
        private String responseCode = "";
        private String locationName = "";

        public String getAccessProcedure()
        {
            // Trim runs on every call; the stored text keeps any whitespace or newlines carried
            // over from the source XML element.
            return this.accessProcedure.Trim();
        }


        public String getLoginURL()
        {
            return this.loginURL.Trim();
        }


        public String getAbortLoginURL()
        {
            return this.abortLoginURL.Trim();
        }


        public String getMessageType()
        {
            return this.messageType.Trim();
        }


        public String getResponseCode()
        {
            return this.responseCode.Trim();
        }


        public String getAccessLocation()
        {
            return this.accessLocation.Trim();
        }

        public String getLocationName()
        {
            return this.locationName.Trim();
        }

        /// <summary>
        /// Stores p unchanged; a null argument is kept as is, and the matching getter would then
        /// throw when it calls Trim. The same holds for every setter here.
        /// </summary>
        public void setAccessProcedure(String p)
        {
            this.accessProcedure = p;
        }

        public void setLoginURL(String p)
        {
            this.loginURL = p;
        }

        public void setAbortLoginURL(String p)
        {
            this.abortLoginURL = p;
        }

        public void setMessageType(String p)
        {
            this.messageType = p;
        }

        public void setResponseCode(String p)
        {
            this.responseCode = p;
        }

        public void setAccessLocation(String p)
        {
            this.accessLocation = p;
        }

        public void setLocationName(String p)
        {
            this.locationName = p;
        }

        /// <summary>
        /// Lowercase name, so it does not override object.ToString: string concatenation and
        /// formatting use the inherited ToString, and only direct calls reach this text. Values
        /// appear untrimmed.
        /// </summary>
        public String toString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("WISPrInfoHandler{");
            sb.Append("accessProcedure: ").Append(this.accessProcedure).Append(", ");
            sb.Append("accessLocation: ").Append(this.accessLocation).Append(", ");
            sb.Append("locationName: ").Append(this.locationName).Append(", ");
            sb.Append("loginURL: ").Append(this.loginURL).Append(", ");
            sb.Append("abortLoginURL: ").Append(this.abortLoginURL).Append(", ");
            sb.Append("messageType: ").Append(this.messageType).Append(", ");
            sb.Append("responseCode: ").Append(this.responseCode);
            sb.Append("}");
            return sb.ToString();
        }
    }
}
