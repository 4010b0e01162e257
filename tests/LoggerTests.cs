/*
 * Tests for the instance Logger, which writes one file per name and day inside the directory given
 * to its constructor. Each line is a millisecond timestamp, a level tag padded to a fixed width,
 * and the message. The tests cover every level, both Error overloads, silent failure once the
 * folder is gone, and the LogEvent raised only through AddEvent.
 */
using System;
using System.IO;
using Common.SimpleLogger.Events;
using Xunit;

namespace Common.SimpleLogger.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly string root = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string LogPath(string dir, string name)
        {
            // Unlike LogFile, the date here is zero-padded, joined by underscores and followed by
            // a .log extension.
            return Path.Combine(dir, $"{name}_{DateTime.Today:dd_MM_yyyy}.log");
        }

        [Fact]
        public void LevelsAppendPaddedLinesAndSwallowFailedWrites()
        {
            string dir = Path.Combine(root, "logs");
            Logger logger = new Logger(dir, "app");

            logger.Trace("t");
            logger.Debug("d");
            logger.Info("i");
            logger.Warning("w");
            logger.Error("e");
            logger.Fatal("f");

            string[] lines = File.ReadAllLines(LogPath(dir, "app"));
            // Tags are left-aligned in nine characters, the width of "[WARNING]", so every message
            // starts in the same column.
            string[] expected = { "[TRACE]   t", "[DEBUG]   d", "[INFO]    i", "[WARNING] w", "[ERROR]   e", "[FATAL]   f" };
            Assert.Equal(expected.Length, lines.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} " + System.Text.RegularExpressions.Regex.Escape(expected[i]) + "$", lines[i]);

            // After the folder is removed, the write is expected to fail quietly instead of
            // recreating it or throwing.
            Directory.Delete(dir, true);
            logger.Info("lost");
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void ErrorWritesInnerExceptionWithTitleOrThrownExceptionDetails()
        {
            Logger logger = new Logger(root, "app");

            logger.Error("title", new InvalidOperationException("outer", new ArgumentException("inner")));
            try
            {
                throw new InvalidOperationException("thrown");
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            string[] lines = File.ReadAllLines(LogPath(root, "app"));
            // With a title, only the inner exception's message follows the dash, and no stack
            // trace or source lines are written.
            Assert.EndsWith(" [ERROR]   title - inner", lines[0]);
            Assert.EndsWith(" [ERROR]   thrown", lines[1]);
            // The single-argument overload follows the message with StackTrace and Source lines,
            // four lines in all.
            Assert.StartsWith("StackTrace: ", lines[2]);
            Assert.Equal("Source: Common.SimpleLogger.Tests", lines[3]);
            Assert.Equal(4, lines.Length);
        }

        /// <summary>
        /// Subclass whose Raise method calls AddEvent, so the test can raise an event.
        /// </summary>
        private class EventLogger : Logger
        {
            public EventLogger(string dir) : base(dir, "events")
            {
            }

            public void Raise(string msg, bool is_error)
            {
                this.AddEvent(msg, is_error);
            }
        }

        [Fact]
        public void AddEventRaisesLogEventDelegateButWritesDoNot()
        {
            EventLogger logger = new EventLogger(root);
            object sender = null;
            LogEvent received = null;
            logger.LogEventDelegate += (s, e) => { sender = s; received = e; };

            // Writing a log entry does not raise LogEventDelegate.
            logger.Error("not raised");
            Assert.Null(received);

            logger.Raise("failed", true);
            // The logger itself is passed as the sender, with the message and error flag carried
            // in the LogEvent.
            Assert.Same(logger, sender);
            Assert.Equal("failed", received.Message);
            Assert.True(received.IsError);
        }
    }
}
