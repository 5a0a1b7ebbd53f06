using System;

namespace PrisaTor.logger
{
    /// <summary>
    /// The outcome of a login: a WISPr response code, or a local code of WISPrConstants, and the
    /// LogOff URL that a successful login hands back.
    /// </summary>
    class LoggerResult
    {
        private String responseCode = "";
        private String logoffURL = "";

        public String getResponseCode()
        {
            return this.responseCode.Trim();
        }

        public String getLogoffURL()
        {
            return this.logoffURL.Trim();
        }

        public void setResponseCode(String p)
        {
            this.responseCode = p;
        }

        public void setLogoffURL(String p)
        {
            this.logoffURL = p;
        }
    }
}
