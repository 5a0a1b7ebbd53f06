/*
 * Holds WISPr message type and response code values, plus two extra status values, as shared
 * static strings. Comparisons against them are therefore string comparisons, not numeric ones.
 */
namespace PrisaTor.util
{
    class WISPrConstants
    {
        /// <summary>
        /// The message types reuse numbers that the response codes also use, such as "100" and
        /// "150". A value's meaning depends on which group of fields it is checked against.
        /// </summary>
        public static string WISPR_MESSAGE_TYPE_INITIAL = "100";
        public static string WISPR_MESSAGE_TYPE_PROXY_NOTIFICATION = "110";
        public static string WISPR_MESSAGE_TYPE_AUTH_NOTIFICATION = "120";
        public static string WISPR_MESSAGE_TYPE_LOGOFF_NOTIFICATION = "130";
        public static string WISPR_MESSAGE_TYPE_RESPONSE_AUTH_POLL = "140";
        public static string WISPR_MESSAGE_TYPE_RESPONSE_ABORT_LOGIN = "150";

        public static string WISPR_RESPONSE_CODE_NO_ERROR = "0";
        public static string WISPR_RESPONSE_CODE_LOGIN_SUCCEEDED = "50";
        public static string WISPR_RESPONSE_CODE_LOGIN_FAILED = "100";
        public static string WISPR_RESPONSE_CODE_RADIUS_ERROR = "102";
        public static string WISPR_RESPONSE_CODE_NETWORK_ADMIN_ERROR = "105";
        public static string WISPR_RESPONSE_CODE_LOGOFF_SUCCEEDED = "150";
        public static string WISPR_RESPONSE_CODE_LOGING_ABORTED = "151";
        public static string WISPR_RESPONSE_CODE_PROXY_DETECTION = "200";
        public static string WISPR_RESPONSE_CODE_AUTH_PENDING = "201";
        public static string WISPR_RESPONSE_CODE_INTERNAL_ERROR = "255";

        /// <summary>
        /// Neither value equals any message type or response code above, so a comparison cannot
        /// mistake one for the other.
        /// </summary>
        public static string WISPR_NOT_PRESENT = "1024";
        public static string ALREADY_CONNECTED = "1025";
    }
}
