/*
 * Logging contract that takes a message and one of the LogLevel values declared below.
 */
namespace ObraTec.Context
{
    public interface ILogger
    {
        void WriteLog(string message, LogLevel targetLevelLog);
    }

    public enum LogLevel : uint
    {
        None,
        Debug,
        Error,
        Warning,
        Fatal,
        Info
    }
}
