using System;
using System.Configuration;
using System.IO;

namespace ErrorHandler
{
    /// <summary>
    /// Appends error messages to a log file named by the caller, in the host's "ErrorLogPath"
    /// folder.
    /// </summary>
    public class ErrorHandlerClass
    {
        public void GetErrorMessage(string message, string logName)
        {
            try
            {
                string folder = ConfigurationManager.AppSettings["ErrorLogPath"];
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, logName + ".log"), DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
