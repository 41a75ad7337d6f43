/*
 * Tests the shared WorkContext singleton and the generic Singleton<T> accessor. They cover
 * hashing, the settings dictionary that Reset clears, the logger that falls back to
 * DefaultLogger.Instance when set to null, and single construction under concurrent first reads.
 * Because every test works on the same process-wide instance, tests that change state put it back
 * (Reset, LogMgr = null) so the order of tests does not matter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObraTec.Context;
using ObraTec.GenericPatterns;
using Xunit;

namespace ObraTec.Tests
{
    /// <summary>
    /// Has only a public constructor; the singleton test expects
    /// Singleton&lt;PublicOnly&gt;.Instance to be null for such a type.
    /// </summary>
    public class PublicOnly
    {
        public PublicOnly() { }
    }

    /// <summary>
    /// The private constructor counts each construction atomically and sleeps 100 ms, so threads
    /// that read Instance together overlap while the first construction is still running.
    /// </summary>
    public class SlowSingleton
    {
        public static int Constructions;
        private SlowSingleton() { Interlocked.Increment(ref Constructions); Thread.Sleep(100); }
    }

    public class ContextTests
    {
        /// <summary>
        /// Keeps every message passed to WriteLog, so the test can check that calls reach the
        /// assigned logger.
        /// </summary>
        private class RecordingLogger : ILogger
        {
            public readonly List<string> Messages = new List<string>();
            public void WriteLog(string message, LogLevel targetLevelLog) { Messages.Add(message); }
        }

        [Fact]
        public void ComputeHASH_GivesUppercaseSha1()
        {
            // The expected digest is 40 uppercase hex characters, so lowercase output would fail.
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
            // Clearing first removes any logger left by another test; reading it back must give
            // the default instance, not null.
            WorkContext.Instance.LogMgr = null;
            Assert.Same(DefaultLogger.Instance, WorkContext.Instance.LogMgr);

            var logger = new RecordingLogger();
            WorkContext.Instance.LogMgr = logger;
            WorkContext.Instance.LogMgr.WriteLog("hello", LogLevel.Info);
            // Restored to null before the assertion, so a failed check cannot leave the recording
            // logger installed for later tests.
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

        [Fact]
        public void Singleton_ConcurrentFirstReads_ConstructOnce()
        {
            // All eight threads block on this event until Set, so their first reads of Instance
            // happen as close together as possible.
            var start = new ManualResetEvent(false);
            var results = new SlowSingleton[8];
            var threads = Enumerable.Range(0, results.Length).Select(i => new Thread(() =>
            {
                start.WaitOne();
                results[i] = Singleton<SlowSingleton>.Instance;
            })).ToList();
            threads.ForEach(t => t.Start());
            start.Set();
            threads.ForEach(t => t.Join());

            // Exactly one construction and one shared instance show that concurrent first reads
            // did not each build their own object.
            Assert.Equal(1, SlowSingleton.Constructions);
            Assert.All(results, r => Assert.Same(results[0], r));
        }
    }
}
