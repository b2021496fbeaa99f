/*
 * Checks SoftInstall.checkFlashVersion against several Flash version strings.
 */
using Controls;
using Xunit;

namespace Tests
{
    public class SoftInstallTests
    {
        [Fact]
        public void FlashVersionCheckAcceptsTenTwoAndLater()
        {
            SoftInstall install = new SoftInstall();
            // Versions from 10.2 up pass and 10.1 fails. The dotted "10.2", which lacks the
            // platform prefix and the comma-separated form, is refused.
            Assert.True(install.checkFlashVersion("WIN 10,2,152,26"));
            Assert.True(install.checkFlashVersion("WIN 11,0,1,152"));
            Assert.False(install.checkFlashVersion("WIN 10,1,85,3"));
            Assert.False(install.checkFlashVersion("10.2"));
        }
    }
}
