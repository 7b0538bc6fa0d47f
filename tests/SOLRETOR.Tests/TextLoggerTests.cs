/*
 * Checks TextLogger: its constructor creates the file, and each call appends one line made of a
 * bracketed timestamp, a bracketed level and the message. An existing file is appended to, not
 * replaced. A bare file name goes to the working directory. A missing folder makes the constructor
 * throw.
 */
using System;
using System.IO;
using SOLRETOR.Logging;
using Xunit;

namespace SOLRETOR.Tests
{
    public class TextLoggerTests
    {
        [Fact]
        public void WritesTimestampedInfoAndErrorLinesToANewFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            ILogger logger = new TextLogger(path);
            Assert.True(File.Exists(path));

            logger.Info("başladı");
            logger.Error("hata oldu");

            string[] lines = File.ReadAllLines(path);
            Assert.Equal(2, lines.Length);
            // INFO is followed by two spaces and ERROR by one, so messages start in the same
            // column.
            Assert.Matches(@"^\[\d{4}\.\d{2}\.\d{2} \d{2}:\d{2}:\d{2}\] \[INFO\]  başladı$", lines[0]);
            Assert.Matches(@"^\[\d{4}\.\d{2}\.\d{2} \d{2}:\d{2}:\d{2}\] \[ERROR\] hata oldu$", lines[1]);
        }

        [Fact]
        public void KeepsAnExistingFileTakesABareNameAndRefusesAMissingFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            File.WriteAllText(path, "eski" + Environment.NewLine);
            new TextLogger(path).Info("yeni");
            Assert.Equal(2, File.ReadAllLines(path).Length);

            string bare = Guid.NewGuid() + ".log";
            new TextLogger(bare).Info("çalışma klasöründe");
            // A bare name resolves against the current directory.
            Assert.Single(File.ReadAllLines(Path.Combine(Directory.GetCurrentDirectory(), bare)));
            File.Delete(bare);

            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a.log");
            // The constructor does not create missing folders.
            Assert.Throws<DirectoryNotFoundException>(() => new TextLogger(missing));
        }
    }
}
