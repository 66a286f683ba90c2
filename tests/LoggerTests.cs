/*
 * Tests Logger.SaveLog by clearing the configured log folder, saving one exception and loading the
 * single XML file left there. The cases are a thrown exception outside any request, an unthrown
 * three-level chain, and a fake POST request with a signed-in user. Each case checks the root
 * attributes and the nested Exception elements.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using Xunit;

namespace ZenreRa.Infrastructure.Logging.Tests
{
    public class LoggerTests
    {
        // Under Mono, ConfigurationManager fails once System.Web's runtime is touched: read settings first.
        private static readonly string path = Path.GetFullPath(ConfigurationManager.AppSettings["LoggerPath"]);

        /// <summary>
        /// Static field initializers run before this body, so path is read before Logger's static
        /// constructor can touch System.Web.
        /// </summary>
        static LoggerTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Logger).TypeHandle);
        }

        private static XElement SaveAndRead(Exception exception)
        {
            // Deleting first means Single succeeds only if SaveLog recreates the folder and writes
            // exactly one file into it.
            if (Directory.Exists(path)) Directory.Delete(path, true);
            Logger.SaveLog(exception);
            // SetBaseUri keeps the file's path on Root so the file name can be matched.
            return XDocument.Load(Directory.GetFiles(path).Single(), LoadOptions.SetBaseUri).Root;
        }

        [Fact]
        public void SaveLog_OutsideRequest_WritesThrownExceptionToNewFolder()
        {
            Exception thrown;
            // Throwing fills in StackTrace, TargetSite and Source, which the asserts below expect.
            try { throw new InvalidOperationException("outer", new Exception("inner")); }
            catch (Exception ex) { thrown = ex; }

            var root = SaveAndRead(thrown);

            // The name is a four-digit number and five two-digit numbers joined by underscores,
            // then a 36-character GUID in parentheses.
            Assert.Matches(@"/\d{4}(_\d\d){5}\([0-9a-f-]{36}\)\.xml$", root.BaseUri);
            Assert.Equal("Exceptions", root.Name.LocalName);
            Assert.NotNull(root.Attribute("CreateExceptionTime"));
            Assert.Null(root.Attribute("Url"));
            var outer = root.Element("Exception");
            Assert.Equal("outer", (string)outer.Attribute("Message"));
            Assert.Contains("SaveLog_OutsideRequest", (string)outer.Attribute("StackTrace"));
            Assert.Contains("SaveLog_OutsideRequest", (string)outer.Attribute("TargetSite"));
            // Source is the name of the assembly in which the exception was thrown.
            Assert.Equal("ZenreRa.Infrastructure.Tests", (string)outer.Attribute("Source"));
            Assert.Equal("inner", (string)outer.Element("Exception").Attribute("Message"));
        }

        [Fact]
        public void SaveLog_UnthrownChain_NestsEachExceptionInOrderWithNulls()
        {
            // Never thrown, so none of these exceptions gets a stack trace, source or target site.
            var root = SaveAndRead(new Exception("a", new Exception("b", new Exception("c"))));

            var last = root.Element("Exception").Element("Exception").Element("Exception");
            // Walking up from the innermost element gives c, b, a, which shows each inner
            // exception nested inside its outer one.
            Assert.Equal(new[] { "c", "b", "a" }, last.AncestorsAndSelf("Exception").Select(e => (string)e.Attribute("Message")));
            foreach (var name in new[] { "StackTrace", "Source", "TargetSite" })
            {
                Assert.Equal("Null", (string)last.Attribute(name));
            }
        }

        private class PostRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// URL-encoded form body in which name decodes to &lt;b&gt;x&lt;/b&gt;.
            /// </summary>
            private readonly byte[] body = Encoding.ASCII.GetBytes("name=%3Cb%3Ex%3C%2Fb%3E");

            /// <summary>
            /// The test's log path serves as the physical directory, and the query id=7 shows up in
            /// the logged Url.
            /// </summary>
            public PostRequest() : base("/app", path, "page.aspx", "id=7", new StringWriter()) { }

            public override string GetHttpVerbName() { return "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                // Together with the length header, this makes ASP.NET parse the preloaded body as
                // a form.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                return index == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }
        }

        [Fact]
        public void SaveLog_InsideRequest_WritesRequestUserAndMarkupPostedInForm()
        {
            HttpContext.Current = new HttpContext(new PostRequest()) { User = new GenericPrincipal(new GenericIdentity("bob"), null) };
            // Turns on request validation for the posted markup, yet the test still expects the
            // markup to reach the Form attribute.
            HttpContext.Current.Request.ValidateInput();
            XElement root;
            try
            {
                root = SaveAndRead(new Exception("failed"));
            }
            finally
            {
                // Clears the static context even if SaveLog throws, so later tests run outside a
                // request.
                HttpContext.Current = null;
            }

            Assert.Equal("http://127.0.0.1/app/page.aspx?id=7", (string)root.Attribute("Url"));
            Assert.Equal("POST", (string)root.Attribute("HttpMethod"));
            Assert.Equal("<b>x</b>", HttpUtility.ParseQueryString((string)root.Attribute("Form"))["name"]);
            Assert.Equal("127.0.0.1", (string)root.Attribute("UserHost"));
            Assert.Equal("true", (string)root.Attribute("IsLocal"));
            Assert.Equal("true", (string)root.Attribute("IsAuthenticated"));
            Assert.Equal("bob", (string)root.Attribute("IdentityName"));
            Assert.Equal("failed", (string)root.Element("Exception").Attribute("Message"));
        }
    }
}
