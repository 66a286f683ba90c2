/*
 * Holds the element and attribute names for the XML exception log: one root element, one nested
 * element per exception, and attribute names for exception details, request data and the time of
 * logging.
 */
namespace ZenreRa.Infrastructure.Logging
{
    internal class TagName
    {
        public const string XElementName = "Exception";

        /// <summary>
        /// The request attributes and the log time go on this root, and the Exception elements nest
        /// beneath it.
        /// </summary>
        public const string RootXElement = "Exceptions";
        //Элемент Exception
        public const string Message = "Message";
        /// <summary>
        /// This name and the three that follow are the attributes set on each Exception element.
        /// </summary>
        public const string StackTrace = "StackTrace";
        public const string Source = "Source";
        public const string TargetSite = "TargetSite";

        public const string Url = "Url";
        public const string UrlReferrer = "UrlReferrer";
        public const string UserHost = "UserHost";
        public const string Browser = "Browser";
        public const string IsSecureConnection = "IsSecureConnection";
        public const string ClientCertificate = "ClientCertificate";
        public const string HttpMethod = "HttpMethod";
        public const string IsAuthenticated = "IsAuthenticated";
        public const string IsLocal = "IsLocal";
        public const string RequestType = "RequestType";
        public const string UserAgent = "UserAgent";
        public const string UserHostName = "UserHostName";
        public const string IdentityName = "IdentityName";
        public const string Form = "Form";
        public const string CreateExceptionTime = "CreateExceptionTime";
    }
}
