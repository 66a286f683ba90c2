/*
 * Writes an exception to an XML file in a folder taken from the LoggerPath app setting, or a
 * built-in default folder when that setting is missing or empty. SaveLog builds the document with
 * XmlLogGenerator, creates the folder if it does not exist yet, and names the file from the
 * current time plus a new GUID.
 */
using System;
using System.Configuration;
using System.IO;

namespace ZenreRa.Infrastructure.Logging
{
    public static class Logger
    {
        private const string defaultLoggerPath = @"c:\logs";
        private static string path = ConfigurationManager.AppSettings["LoggerPath"];

        private static string PathSetting
        {
            get
            {
                // The default is stored back into the static field, so later reads skip this
                // check.
                if (String.IsNullOrEmpty(path))
                {
                    path = defaultLoggerPath;
                }
                return path;
            }
        }

        public static void SaveLog(Exception ex)
        {
            var doc = new XmlLogGenerator().GenerateDocument(ex);

            if (!Directory.Exists(PathSetting))
            {
                Directory.CreateDirectory(PathSetting);
            }
            var filename = GetFilePath(DateTime.Now);

            doc.Save(filename);
        }

        internal static string GetFilePath(DateTime dateTime)
        {
            // The timestamp only goes down to seconds, so the GUID in brackets keeps two logs
            // saved in the same second from overwriting each other.
            return Path.Combine(PathSetting, String.Format("{0:yyyy_MM_dd_HH_mm_ss}({1}).xml", dateTime, Guid.NewGuid()));
        }
    }
}
