/*
 * Supplies one shared logger whose WriteLog accepts a message and a level and produces no output;
 * WorkContext falls back to it when no logger is set.
 */
using System.Xml.Serialization;
using ObraTec.GenericPatterns;

namespace ObraTec.Context
{
    public class DefaultLogger : ILogger
    {
        /// <summary>
        /// Private, so the only instance is the one Singleton creates through reflection.
        /// </summary>
        private DefaultLogger() { }
        public static DefaultLogger Instance
        {
            get
            {
                return Singleton<DefaultLogger>.Instance;
            }
        }
        public void WriteLog(string message, LogLevel targetLevelLog)
        {
        }
    }
}
