/*
 * Turns an exception into an XML document for the logger. GenerateDocument copies request details
 * onto the root when an HTTP context exists and stamps the local time. It then calls
 * AddChildExceptions, which nests one element per exception down the inner-exception chain.
 * CreateElement fills each of those elements.
 */
using System;
using System.Web;
using System.Xml.Linq;

namespace ZenreRa.Infrastructure.Logging
{
    internal class XmlLogGenerator
    {
        public XDocument GenerateDocument(Exception exception)
        {
            var root = new XElement(TagName.RootXElement);

            // This is null outside a web request, and then only the time and the exception chain
            // are written.
            var httpContext = HttpContext.Current;
            if (httpContext != null)
            {
                var request = httpContext.Request;
                root.SetAttributeValue(TagName.Url, request.Url);
                // SetAttributeValue adds no attribute for a null value, so a request with no
                // referrer has no UrlReferrer attribute.
                root.SetAttributeValue(TagName.UrlReferrer, request.UrlReferrer);
                root.SetAttributeValue(TagName.UserHost, request.UserHostAddress);
                root.SetAttributeValue(TagName.IsSecureConnection, request.IsSecureConnection);
                root.SetAttributeValue(TagName.HttpMethod, request.HttpMethod);
                root.SetAttributeValue(TagName.IsAuthenticated, request.IsAuthenticated);
                root.SetAttributeValue(TagName.IsLocal, request.IsLocal);
                root.SetAttributeValue(TagName.RequestType, request.RequestType);
                root.SetAttributeValue(TagName.UserAgent, request.UserAgent);
                root.SetAttributeValue(TagName.UserHostName, request.UserHostName);
                // Unvalidated reads the form without ASP.NET request validation. The attribute
                // holds the collection's string form.
                if (request.Unvalidated.Form != null) root.SetAttributeValue(TagName.Form, request.Unvalidated.Form);

                if (httpContext.User != null && httpContext.User.Identity != null)
                {
                    root.SetAttributeValue(TagName.IdentityName, httpContext.User.Identity.Name);
                }
            }

            // Uses local time in the server culture's format, so the text varies with server
            // settings.
            root.SetAttributeValue(TagName.CreateExceptionTime, DateTime.Now.ToString());

            AddChildExceptions(exception, root);

            return new XDocument(root);
        }


        /// <summary>
        /// Each inner exception nests inside its outer one, so A wrapping B wrapping C gives
        /// Exceptions, then Exception A, then Exception B, then Exception C.
        /// </summary>
        private static void AddChildExceptions(Exception exception, XElement currentExceptionElement)
        {
            var element = CreateElement(exception);
            currentExceptionElement.Add(element);

            // если присутствует внутреннее исключение - записываем и его
            if (exception.InnerException != null)
            {
                AddChildExceptions(exception.InnerException, element);
            }
        }


        /// <summary>
        /// A missing value becomes the text Null, so each element has all four attributes.
        /// </summary>
        private static XElement CreateElement(Exception exception)
        {
            return new XElement(TagName.XElementName,
                                new XAttribute(TagName.Message, exception.Message ?? "Null"),
                                new XAttribute(TagName.StackTrace, exception.StackTrace ?? "Null"),
                                new XAttribute(TagName.Source, exception.Source ?? "Null"),
                                new XAttribute(TagName.TargetSite, exception.TargetSite == null ? "Null" : exception.TargetSite.ToString())
                                );
        }
    }
}
