/*
 * Fetches text from HTTP endpoints by GET or by form-encoded POST and returns the body decoded as
 * UTF-8. Both methods retry, so one call can make up to maxRetries + 1 attempts. They rethrow only
 * after the last attempt fails. Every request sends the same user agent, built from BrandUtil and
 * the OS version string. POST parameters are encoded by EncodeAndAddItem before the first attempt.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

namespace PrisaTor.util
{
    class HttpUtils
    {
        private static String UTF8 = "UTF-8";
        /// <summary>
        /// With 3 retries a call makes at most 4 attempts.
        /// </summary>
        public static int DEFAULT_MAX_RETRIES = 3;

        /// <summary>
        /// Fixed endpoints held for other callers; nothing in this class reads them.
        /// </summary>
        public static String SAVE_STATS_URL = "http://portal.example/stat.php";
        public static String CARD_STATUS_URL = "http://portal.example/card_status.php";
        public static String FREE_CARD_URL = "http://portal.example/w/cardw.php";

        public static String getUrl(String url)
        {
            return getUrl(url, DEFAULT_MAX_RETRIES);
        }

        public static String getUrl(String url, int maxRetries)
        {
            String result = null;
            int numRetries = 0;

            Uri uri = new Uri(url);

            // The loop runs again after a thrown exception, and also after an empty reply that
            // left result null. A reply with ContentLength 0 therefore uses up every attempt and
            // the method returns null without throwing.
            do
            {
                try
                {
                    numRetries++;
                    HttpWebRequest httpReq = (HttpWebRequest)WebRequest.CreateDefault(uri);
                    httpReq.UserAgent = BrandUtil.getUserAgentName() + "; wispr; (" + Environment.OSVersion.VersionString + "; U;)";
                    HttpWebResponse response = (HttpWebResponse)httpReq.GetResponse();
                    // ContentLength is -1 when the server sends no length, which is not 0, so the
                    // body is still read in that case.
                    if (response != null && response.ContentLength != 0)
                    {
                        System.Text.Encoding enc = System.Text.Encoding.GetEncoding(UTF8);

                        System.IO.StreamReader loResponseStream = new
                           System.IO.StreamReader(response.GetResponseStream(), enc);

                        result = loResponseStream.ReadToEnd();
                    }
                    response.Close();
                }
                catch (Exception ex)
                {
                    // With maxRetries 3, a failure on attempts 1 to 3 is printed and retried. A
                    // failure on attempt 4 has numRetries 4 > 3 and is rethrown to the caller.
                    if (numRetries > maxRetries)
                    {
                        throw ex;
                    }
                    else
                    {
                        Console.WriteLine("HttpUtils.getUrl: SocketException, retrying " + numRetries);
                    }
                }
            } while (numRetries <= maxRetries && result == null);

            return result;
        }

        public static string getUrlByPost(string url, NameValueCollection parameters)
        {
            return getUrlByPost(url, parameters, null, DEFAULT_MAX_RETRIES);
        }

        public static string getUrlByPost(string url, NameValueCollection parameters, WebHeaderCollection headers)
        {
            return getUrlByPost(url, parameters, headers, DEFAULT_MAX_RETRIES);
        }

        public static string getUrlByPost(string url, NameValueCollection parameters, WebHeaderCollection headers, int maxRetries)
        {
            String result = null;
            int numRetries = 0;

            Uri uri = new Uri(url);

            // The body is built once, outside the retry loop, and every attempt sends the same
            // string.
            StringBuilder requestStr = new StringBuilder();
            for (int i = 0; i < parameters.Count; i++)
            {
                EncodeAndAddItem(ref requestStr, parameters.GetKey(i), parameters[i]);
            }

            do
            {
                try
                {
                    numRetries++;
                    HttpWebRequest httpReq = (HttpWebRequest)WebRequest.CreateDefault(uri);

                    if (headers != null)
                    {
                        // This replaces the request's whole header collection with the caller's,
                        // and it is set before UserAgent, ContentType and ContentLength are
                        // assigned.
                        httpReq.Headers = headers;
                    }

                    httpReq.UserAgent = BrandUtil.getUserAgentName() + "; wispr; (" + Environment.OSVersion.VersionString + "; U;)";

                    httpReq.Method = "POST";

                    // A null container means cookies are neither sent nor kept between attempts.
                    httpReq.CookieContainer = null;

                    httpReq.ContentType = "application/x-www-form-urlencoded";

                    httpReq.ContentLength = requestStr.Length;

                    System.IO.Stream stOut = httpReq.GetRequestStream();
                    byte[] bodyBytes = Encoding.UTF8.GetBytes(requestStr.ToString());
                    stOut.Write(bodyBytes, 0, bodyBytes.Length);
                    stOut.Close();

                    HttpWebResponse response = (HttpWebResponse)httpReq.GetResponse();
                    if (response != null && response.ContentLength != 0)
                    {
                        System.Text.Encoding enc = System.Text.Encoding.GetEncoding(UTF8);

                        System.IO.StreamReader loResponseStream = new
                           System.IO.StreamReader(response.GetResponseStream(), enc);

                        result = loResponseStream.ReadToEnd();
                    }
                    response.Close();
                }
                catch (Exception ex)
                {
                    // Same retry rule as getUrl: only a failure after the final attempt reaches
                    // the caller.
                    if (numRetries > maxRetries)
                    {
                        throw ex;
                    }
                    else
                    {
                        Console.WriteLine("HttpUtils.getUrlByPost: SocketException, retrying " + numRetries + " " + ex.Message);
                    }
                }
            } while (numRetries <= maxRetries && result == null);

            return result;
        }

        /// <summary>
        /// Appends key=value to the body, with "&amp;" before every pair except the first. Only the
        /// value is escaped, the key is not, so a key "a" and value "x y" give "a=x%20y".
        /// </summary>
        private static void EncodeAndAddItem(ref StringBuilder baseRequest, string key, string dataItem)
        {
            // The method can be passed a null builder; it creates one, and the ref parameter hands
            // the new builder back to the caller.
            if (baseRequest == null)
            {
                baseRequest = new StringBuilder();
            }
            if (baseRequest.Length != 0)
            {
                baseRequest.Append("&");
            }
            baseRequest.Append(key);
            baseRequest.Append("=");
            baseRequest.Append(Uri.EscapeDataString(dataItem));
        }

    }
}
