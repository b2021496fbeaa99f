/*
 * These tests check that SettingParam writes defaults to a missing config.xml, reads it back, and
 * saves changes, including the static Config.castSavePath. The constructor deletes config.xml so
 * that each test starts as a first use.
 */
using System;
using System.IO;
using Utils;
using ValueObject;
using Xunit;

//the tests share WorkRoot's config.xml, config.dll and folders
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            File.Delete(Config.configXml);
        }

        [Fact]
        public void FirstUseWritesDefaultsThatLaterUsesReadAndSaveBack()
        {
            // castSavePath is static; clearing it shows that the SettingParam constructor sets it.
            Config.castSavePath = null;
            SettingParam settings = new SettingParam(Config.WorkRoot);
            Assert.Equal(new[] { 2, 60, 3 }, new[] { settings.videoWH, settings.videoQuality, settings.screenFps });
            // The default joins the Personal folder and "Courseware" with a backslash on every
            // platform.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Courseware", Config.castSavePath);

            settings.videoWH = 4;
            settings.videoName = "Camera";
            settings.micName = "Microphone";
            Config.castSavePath = "/tmp/casts";
            settings.SaveSettingParam();
            // Clearing it again means the reload has to restore the value from the saved file.
            Config.castSavePath = null;

            settings = new SettingParam(Config.WorkRoot);
            Assert.Equal(4, settings.videoWH);
            Assert.Equal("Camera", settings.videoName);
            Assert.Equal("Microphone", settings.micName);
            Assert.Equal("/tmp/casts", Config.castSavePath);
        }

        [Fact]
        public void BrokenConfigThrowsOMException()
        {
            // A config.xml with only videoWH makes the constructor throw OMException, and the file
            // is deleted again afterwards.
            File.WriteAllText(Config.configXml, "<config><videoWH>2</videoWH></config>");
            Assert.Throws<OMException>(() => new SettingParam(Config.WorkRoot));
            File.Delete(Config.configXml);
        }
    }
}
