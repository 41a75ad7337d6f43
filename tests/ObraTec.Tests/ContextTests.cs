using System.Collections.Generic;
using ObraTec.Context;
using ObraTec.GenericPatterns;
using Xunit;

namespace ObraTec.Tests
{
    public class PublicOnly
    {
        public PublicOnly() { }
    }

    public class ContextTests
    {
        private class RecordingLogger : ILogger
        {
            public readonly List<string> Messages = new List<string>();
            public void WriteLog(string message, LogLevel targetLevelLog) { Messages.Add(message); }
        }

        [Fact]
        public void ComputeHASH_GivesUppercaseSha1()
        {
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", WorkContext.Instance.ComputeHASH("abc"));
        }

        [Fact]
        public void ContextSettings_SharedUntilReset()
        {
            WorkContext.Instance.ContextSettings["target"] = @"\\server\share";
            Assert.Equal(@"\\server\share", WorkContext.Instance.ContextSettings["target"]);

            WorkContext.Instance.Reset();
            Assert.False(WorkContext.Instance.ContextSettings.ContainsKey("target"));
        }

        [Fact]
        public void LogMgr_DefaultUntilAssigned()
        {
            WorkContext.Instance.LogMgr = null;
            Assert.Same(DefaultLogger.Instance, WorkContext.Instance.LogMgr);

            var logger = new RecordingLogger();
            WorkContext.Instance.LogMgr = logger;
            WorkContext.Instance.LogMgr.WriteLog("hello", LogLevel.Info);
            WorkContext.Instance.LogMgr = null;
            Assert.Equal(new[] { "hello" }, logger.Messages);
        }

        [Fact]
        public void Singleton_SameInstance_NullWithPublicConstructorOnly()
        {
            Assert.NotNull(Singleton<WorkContext>.Instance);
            Assert.Same(Singleton<WorkContext>.Instance, WorkContext.Instance);
            Assert.Null(Singleton<PublicOnly>.Instance);
        }
    }
}
