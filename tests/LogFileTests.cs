/*
 * Tests for the static LogFile writer and the ClearPath string extension. Each test object gets a
 * fresh temporary folder, and its constructor points the shared static LOGS_DIR there and clears
 * File_Prefix so no earlier test's settings leak in. DayLog builds the path that AddLog2 and
 * AddLogEx are expected to write to, and Dispose removes the whole tree.
 */
using System;
using System.IO;
using Xunit;

namespace Common.SimpleLogger.Tests
{
    public class LogFileTests : IDisposable
    {
        private readonly string root = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Captured once, so expected paths use the date from when the test object was built.
        /// </summary>
        private readonly DateTime today = DateTime.Now;

        public LogFileTests()
        {
            LogFile.LOGS_DIR = root;
            LogFile.File_Prefix = string.Empty;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string DayLog(params string[] folders)
        {
            // The folder name is the zero-padded date with dashes, while the file name's day,
            // month and year are unpadded and joined by underscores.
            string dir = Path.Combine(root, today.ToString("dd-MM-yyyy"), Path.Combine(folders));
            return Path.Combine(dir, $"log_{today.Day}_{today.Month}_{today.Year}.txt");
        }

        [Fact]
        public void AddLogWritesPrefixedFileAndNothingWhileFolderIsMissing()
        {
            LogFile.File_Prefix = "svc";
            LogFile.AddLog("hello");

            // With a prefix, AddLog writes straight into LOGS_DIR with no day folder, and "log" is
            // joined to the prefix with no separator.
            string[] lines = File.ReadAllLines(Path.Combine(root, $"logsvc_{today.Day}_{today.Month}_{today.Year}.txt"));
            Assert.Single(lines);
            Assert.EndsWith(", hello", lines[0]);

            string missing = Path.Combine(root, "missing");
            // With LOGS_DIR pointing at a folder that does not exist, neither method is expected
            // to create it or throw, so root still holds only the first file.
            LogFile.LOGS_DIR = missing;
            LogFile.AddLog("lost");
            LogFile.AddLog2("lost", "client");
            Assert.False(Directory.Exists(missing));
            Assert.Single(Directory.GetFileSystemEntries(root));
        }

        [Fact]
        public void AddLog2WritesDayFolderAndCleanedClientFolder()
        {
            LogFile.AddLog2("plain");
            // Quote characters in the client name become underscores, giving the subfolder a_b_c;
            // with no client the entry lands in the day folder itself.
            LogFile.AddLog2("client", "a\"b'c");

            Assert.EndsWith(", plain", File.ReadAllText(DayLog()).TrimEnd());
            Assert.EndsWith(", client", File.ReadAllText(DayLog("a_b_c")).TrimEnd());
        }

        [Fact]
        public void AddLogExWritesExceptionEntryInDayFolder()
        {
            try
            {
                throw new InvalidOperationException("outer", new ArgumentException("inner"));
            }
            catch (Exception ex)
            {
                LogFile.AddLogEx(ex, "E1");
            }

            string text = File.ReadAllText(DayLog());
            // Source names the assembly where the exception was thrown, and the parts are
            // separated by bare newline characters.
            Assert.Contains(", E1, Message: outer\nInnerEx: inner\nSource: Common.SimpleLogger.Tests\n", text);
        }
    }

    public class ExtensionsTests
    {
        [Fact]
        public void ClearPathReplacesQuotesOnly()
        {
            // Only double and single quotes are replaced, so forward and back slashes survive as
            // path separators.
            Assert.Equal("a_b_c/d\\e", "a\"b'c/d\\e".ClearPath());
        }
    }
}
