using System;
using System.IO;

namespace CymeVia.Framework.Utilities
{
    /// <summary>
    /// Keeps errors that no window can show, such as a failed send, in a log file to be read afterwards.
    /// </summary>
    public class TraceHelper
    {
        private const string LogFilePath = "ErrorReport.log";

        private static readonly TraceHelper _instance = new TraceHelper();

        private TraceHelper()
        {
        }

        public static TraceHelper GetInstance()
        {
            return TraceHelper._instance;
        }

        public void Error(Exception ex)
        {
            File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
    }
}
