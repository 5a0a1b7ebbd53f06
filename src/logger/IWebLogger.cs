/*
 * Login contract: BLOCKED_URL is fetched and its body compared with CONNECTED to check whether the
 * connection is up.
 */
using System;


namespace PrisaTor.logger
{
    interface IWebLogger
    {
        String CONNECTED { get; }
        String BLOCKED_URL { get; }
        LoggerResult login(String user, String password, String ssid);
    }
}
