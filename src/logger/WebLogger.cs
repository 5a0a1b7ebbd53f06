using System.Windows.Forms;
using PrisaTor;
using PrisaTor.util;

namespace PrisaTor.logger
{
    /// <summary>
    /// Implements Interface IWebLogger.
    /// Provides a simple logger for testing.
    /// </summary>
    internal class WebLogger : IWebLogger
    {
        public string CONNECTED
        {
            get
            {
                return "CONNECTED";
            }
        }
        public string BLOCKED_URL { get { return "http://ubuntuone.com/p/F6b/"; } }
        
        /// <summary>
        /// Returns null for every input, so callers must handle a null result.
        /// </summary>
        public LoggerResult login(string user, string password, string ssid) {
			return null;
        }
    }
}
