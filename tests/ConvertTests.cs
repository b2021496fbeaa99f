/*
 * These tests run ConvertSourceFile.Do on a SourceFile built from a file placed in the work
 * folder, then check what ends up under WorkRoot's Documents folder. Convert either copies a
 * prepared file of the same name from the data folder or writes the given text, and it requires Do
 * to return true. Success or refusal is therefore read from ReturnValue and from the OutPut, PDF
 * and Error folders. Output lists the files made for one source.
 */
using System.IO;
using System.Linq;
using Controls;
using Utils;
using ValueObject;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConvertSourceFile through the Office, SWFTools and mencoder stand-ins.
    /// </summary>
    public class ConvertTests
    {
        private static readonly string Documents = Path.Combine(Config.WorkRoot, "Documents");
        private static readonly string Work = Path.Combine(Config.WorkRoot, "work");

        public ConvertTests()
        {
            // xUnit creates a new instance for each test, so this runs before every test.
            // Documents is deleted rather than emptied, which lets UnsupportedFileIsRefused check
            // that the folder was never created again.
            foreach (string folder in new[] { Documents, Work })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            Directory.CreateDirectory(Work);
        }

        private static SourceFile Convert(string name, string content = null)
        {
            string path = Path.Combine(Work, name);
            // With null content the file comes from WorkRoot/data. Otherwise the given text is
            // written, such as "FLV" for kept.flv.
            if (content == null)
                File.Copy(Path.Combine(Config.WorkRoot, "data", name), path);
            else
                File.WriteAllText(path, content);
            SourceFile file = new SourceFile(new FileInfo(path));
            // Do returns true even for refused and broken files, as the notes.txt and broken cases
            // show, so callers check ReturnValue and the folders instead.
            Assert.True(new ConvertSourceFile().Do(file));
            return file;
        }

        private static string[] Output(string name)
        {
            string folder = Path.Combine(Documents, "OutPut", name);
            // The names are sorted so the comparison does not depend on GetFiles order. A source
            // with no output folder gives an empty array, which lets the broken cases assert
            // Empty.
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0];
        }

        [Fact]
        public void PdfBecomesOneFlashFilePerPage()
        {
            // ReturnValue 0 marks a converted file here, while the refused notes.txt gives 1.
            Assert.Equal(0, Convert("pages.pdf").ReturnValue);
            Assert.Equal(new[] { "1.swf", "2.swf" }, Output("pages.pdf"));
        }

        [Fact]
        public void PowerPointBecomesFlashPagesWithTheirTitles()
        {
            Convert("slides.pptx");
            // Paged sources get numbered .swf files. PowerPoint also gets title.xml, in which the
            // slide titles are XML-escaped: "&" becomes "&amp;" and "<2>" becomes "&lt;2&gt;".
            Assert.Equal(new[] { "1.swf", "2.swf", "title.xml" }, Output("slides.pptx"));
            string titles = File.ReadAllText(Path.Combine(Documents, "OutPut", "slides.pptx", "title.xml"));
            Assert.Contains("<Page Id=\"1\"><Title>Intro &amp; Goals</Title>", titles);
            Assert.Contains("<Page Id=\"2\"><Title>Summary &lt;2&gt;</Title>", titles);
        }

        [Fact]
        public void WordBecomesFlashPagesAndLeavesNoPdf()
        {
            Convert("lesson.docx");
            Assert.Equal(new[] { "1.swf", "2.swf" }, Output("lesson.docx"));
            // The PDF folder must exist, because GetFiles would throw otherwise, yet it must hold
            // no file after the Word conversion.
            Assert.Empty(Directory.GetFiles(Path.Combine(Documents, "PDF")));
        }

        [Fact]
        public void PictureBecomesOneFlashFile()
        {
            Convert("picture.png");
            // Single-file outputs keep the full source name and add an extension: picture.png
            // gives picture.png.swf.
            Assert.Equal(new[] { "picture.png.swf" }, Output("picture.png"));
        }

        [Fact]
        public void VideoBecomesFlvAndFlvIsCopied()
        {
            Convert("clip.avi");
            Assert.Equal(new[] { "clip.avi.flv" }, Output("clip.avi"));
            // An .flv source is copied as is, so the written text "FLV" reappears unchanged in
            // kept.flv.flv.
            Convert("kept.flv", "FLV");
            Assert.Equal("FLV", File.ReadAllText(Path.Combine(Documents, "OutPut", "kept.flv", "kept.flv.flv")));
        }

        [Fact]
        public void UnsupportedFileIsRefused()
        {
            Assert.Equal(1, Convert("notes.txt", "text").ReturnValue);
            // A refused file must not create the Documents folder at all.
            Assert.False(Directory.Exists(Documents));
        }

        [Fact]
        public void KillProcessLogsWhenTheOwnerCannotBeRead()
        {
            //System.Management has no WMI under Mono, so the owner of a left converter can't be read
            string log = Path.Combine(Config.WorkRoot, "Log", "Log.txt");
            if (File.Exists(log))
                File.Delete(log);
            // sleep is copied under the name mencoder so that a process with that name is running
            // when KillProcess looks for converters.
            string converter = Path.Combine(Work, "mencoder");
            File.Copy("/bin/sleep", converter);
            using (System.Diagnostics.Process left = System.Diagnostics.Process.Start(converter, "30"))
            {
                new ConvertSourceFile().KillProcess();
                // The test ends its own process afterwards, whatever KillProcess managed to do.
                left.Kill();
            }
            // Only the log marker is checked, which shows that KillProcess reports the failure
            // instead of throwing.
            Assert.Contains("KillProcess==>>", File.ReadAllText(log));
        }

        [Theory]
        [InlineData("broken.png", 0)]
        [InlineData("broken.pdf", 0)]
        [InlineData("broken.pptx", 1)]
        [InlineData("broken.docx", 1)]
        public void BrokenFileIsKeptInErrorAndLeavesNoOutput(string name, int officeReturnValue)
        {
            // All four extensions get the same short content. The expected ReturnValue differs by
            // type: png and pdf still give 0, pptx and docx give 1.
            Assert.Equal(officeReturnValue, Convert(name, "PK\u0003\u0004 not what it claims").ReturnValue);
            // Exactly one file whose name ends with the source name must land in Error, with no
            // pages and no leftover PDF.
            Assert.Single(Directory.GetFiles(Path.Combine(Documents, "Error"), "*" + name));
            Assert.Empty(Output(name));
            Assert.False(File.Exists(Path.Combine(Documents, "PDF", name + ".pdf")));
        }
    }
}
