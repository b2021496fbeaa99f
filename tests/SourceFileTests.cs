/*
 * Checks how SourceFile classifies a file by its extension for the lists and where it puts the
 * output.
 */
using System.IO;
using Utils;
using ValueObject;
using Xunit;

namespace Tests
{
    public class SourceFileTests
    {
        [Theory]
        [InlineData("clip.AVI", true, false, "flv_ico", "video", @"clip.AVI\clip.AVI.flv")]
        [InlineData("photo.png", false, false, "image_ico", "image", @"photo.png\photo.png.swf")]
        [InlineData("talk.pptx", false, true, "ppt_ico", "slide", @"talk.pptx\%.swf")]
        public void ClassifiesFilesForTheLists(string name, bool isVideo, bool accordingToPage, string ico, string type, string output)
        {
            SourceFile file = new SourceFile(new FileInfo(Path.Combine(Config.WorkRoot, name)));
            // The upper-case ".AVI" still counts as video, so the extension is matched without
            // regard to case.
            Assert.Equal(isVideo, file.IsVideo);
            Assert.Equal(accordingToPage, file.AccordingToPage);
            Assert.Equal(ico, file.FileIco);
            Assert.Equal(type, file.FileType);
            // The output path is built from WorkRoot with literal backslashes. Paged types such as
            // pptx use "%" in place of the page number, while other types name one file after the
            // source.
            Assert.Equal(Config.WorkRoot + @"Documents\OutPut\" + output, file.OutPut);
        }
    }
}
