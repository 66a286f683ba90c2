/*
 * Runs one ASP.NET request from the command line. Main starts an application domain rooted one
 * folder above the executable, then calls Process through the proxy it gets back, which sends the
 * page and optional query through HttpRuntime with the response going to the console.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace ZenreRa.Infrastructure.Logging.Example
{
    // Does the web server's part: one request through System.Web's own hosting API.
    public class Host : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            // Trimming the trailing separator makes GetDirectoryName return the parent folder
            // instead of the base directory itself, so C:\site\bin\ gives C:\site.
            var site = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            host.Process(args[0], args.Length > 1 ? args[1] : null);
        }

        public void Process(string page, string query)
        {
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, Console.Out));
        }
    }
}
