/*
 * Exercises Li.Cryption's helpers on fixed inputs: MD5 hashing and verification, the Encrypt and
 * Decrypt round trip, version signs, and the MAC-to-code conversion and back. It also tests
 * CommonFunction's redirection of Console output into a log folder.
 */
using System;
using System.IO;
using Li;
using Xunit;

namespace Fenvorix.Tests.Cryption
{
    public class CryptionTests
    {
        [Fact]
        public void Md5HashIsLowercaseHexAndVerifiesInEitherCase()
        {
            string hash = Li.Cryption.getMd5Hash("abc");
            // This is the standard MD5 digest of abc, written in lowercase hex; verify accepts it
            // in uppercase as well.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", hash);
            Assert.True(Li.Cryption.verifyMd5Hash("abc", hash.ToUpperInvariant()));
            Assert.False(Li.Cryption.verifyMd5Hash("abc", Li.Cryption.getMd5Hash("abd")));
        }

        [Fact]
        public void DecryptWithTheSameKeyGivesTheTextBackAndAnotherKeyGivesNull()
        {
            string secret = Li.Cryption.Encrypt("device-1234", "key42", "iv1234567");
            Assert.Matches("^[0-9A-F]+$", secret);
            Assert.Equal("device-1234", Li.Cryption.Decrypt(secret, "key42", "iv1234567"));
            // A key differing by one character makes Decrypt return null rather than throw.
            Assert.Null(Li.Cryption.Decrypt(secret, "key43", "iv1234567"));
        }

        [Fact]
        public void VersionSignPassesForItsBaseOnly()
        {
            int sign = Li.Cryption.GenVersionSign(4321);
            // A sign made for 4321 passes only for 4321; the neighbouring 4322 fails.
            Assert.True(Li.Cryption.CheckVersionSign(sign, 4321));
            Assert.False(Li.Cryption.CheckVersionSign(sign, 4322));
        }

        [Fact]
        public void MacTurnsIntoAShortCodeAndBack()
        {
            string no = Li.Cryption.Mac2No("00112233AABB");
            // Twelve hex digits come back as a shorter code, and decoding gives them back
            // lowercased. Ten digits, or a code containing !, give null.
            Assert.True(no.Length < 12);
            Assert.Equal("00112233aabb", Li.Cryption.No2Mac(no));
            Assert.Null(Li.Cryption.Mac2No("0011223344"));
            Assert.Null(Li.Cryption.No2Mac("ab!"));
        }

        [Fact]
        public void RedirectConsoleToFileWritesUnderLog()
        {
            // A fresh GUID folder for each run keeps older log files out of the single-file check.
            string dir = Path.Combine(Path.GetTempPath(), "fenvorix-log-" + Guid.NewGuid().ToString("N"));
            TextWriter old = Console.Out;
            try
            {
                CommonFunction.RedirectConsoleToFile(dir, "client");
                Console.WriteLine("hello log");
            }
            finally
            {
                // Disposing the redirected writer closes the log file before it is read, and
                // SetOut restores the Console that the other tests use.
                Console.Out.Dispose();
                Console.SetOut(old);
            }
            // The log goes into a log subfolder, with a name that starts with the given prefix and
            // an underscore.
            string[] files = Directory.GetFiles(Path.Combine(dir, "log"), "client_*.log");
            Assert.Single(files);
            Assert.Contains("hello log", File.ReadAllText(files[0]));
            Directory.Delete(dir, true);
        }
    }
}
