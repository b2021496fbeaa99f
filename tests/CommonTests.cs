/*
 * Checks the Common helpers. DES must round-trip text and reject bad keys and empty input. MD5
 * must give the same hex digest for bytes, a string and a file. MyFileInfo must read a file's
 * general, version and summary details.
 */
using System;
using System.IO;
using System.Text;
using Common;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void DesDecryptsWhatItEncrypted()
        {
            // The Chinese characters make the round trip cover non-ASCII text, not just ASCII.
            string secret = Des.DESEncrypt("课件 lesson 1", "12345678");
            Assert.NotEqual("课件 lesson 1", secret);
            Assert.Equal("课件 lesson 1", Des.DESDecrypt(secret, "12345678"));
        }

        [Fact]
        public void DesRefusesBadKeysAndEmptyInput()
        {
            // A 7-character key is rejected. The messages are compared exactly, so rewording them
            // in Des breaks this test.
            Assert.Equal("密钥必须为8位", Assert.Throws<Exception>(() => Des.DESEncrypt("text", "1234567")).Message);
            Assert.Equal("密钥不得为空", Assert.Throws<Exception>(() => Des.DESDecrypt(new byte[] { 1 }, "")).Message);
            Assert.Equal("密文不得为空", Assert.Throws<Exception>(() => Des.DESEncrypt(new byte[0], "12345678")).Message);
        }

        [Fact]
        public void Md5GivesTheKnownKeyOfBytesStringsAndFiles()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.GetKey(Encoding.ASCII.GetBytes("abc")));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.GetKey("abc", Encoding.UTF8));
            // WriteAllText writes UTF-8 without a byte-order mark, so the file holds just the
            // three bytes of abc and its digest equals the string's.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.GetKey(file));
            File.Delete(file);
        }

        [Fact]
        public void MyFileInfoReadsGeneralAndSummaryInformation()
        {
            // Needs data/lesson.docx beside the test assembly, with the title and author expected
            // below.
            string path = Path.Combine(Utils.Config.WorkRoot, "data", "lesson.docx");
            MyFileInfo info = new MyFileInfo(path);
            Assert.Equal(".docx", info.GeneralInfo.Extension);
            Assert.Equal(path, info.GeneralInfo.FullName);
            Assert.Equal(path, info.VersionInfo.FileName);
            Assert.Equal("DOCX File", info.AbstractInfo.FileType);
            Assert.Equal("Lesson Plan", info.AbstractInfo.FileTitle);
            Assert.Equal("Ann Teacher", info.AbstractInfo.FileAuthor);
            Assert.Equal("", info.AbstractInfo.FileSubject);
        }
    }
}
