/*
 * Loads capture and video settings from the XML file named by Config.configXml and writes them
 * back to it. If that file is missing, the constructor first creates it with a default document
 * and then reads videoWH, videoQuality, screenFps, the device names and a save path from it. It
 * also sets the shared static Config.castSavePath, which SaveSettingParam later writes back.
 * SaveSettingParam expects the file and each of its nodes to exist already.
 */
using System;
using System.Xml;
using Utils;

namespace ValueObject
{
    [Serializable]
    public class SettingParam
    {
        public string videoName;
        public string micName;
        /// <summary>
        /// These initializers are replaced whenever the constructor succeeds; a newly created file
        /// supplies 2, 60 and 3 instead.
        /// </summary>
        public int videoWH = 1;
        public int videoQuality = 80;
        public int screenFps = 2;
        public bool isImageChange = false;
        public string imageName = @"App\head.jpg";

        public SettingParam(string root)
        {
            // No separator is inserted, so root must end with one: root "D:\Tool\" gives
            // "D:\Tool\App\head.jpg".
            imageName = root + imageName;//默认头像的本地路径
            XmlDocument xDoc = new XmlDocument();
            try 
            {
                if (!System.IO.File.Exists(Config.configXml))
                {
                    xDoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><config><userName/><password/><token/><autoLogin>False</autoLogin><rememberPassword>True</rememberPassword><videoWH>2</videoWH> <videoQuality>60</videoQuality><screenFps>3</screenFps><VideoName/><MicName/><rememberPassword>False</rememberPassword><serv_ip>127.0.0.1:10066</serv_ip><serv_name>checkapp</serv_name><app_name>alnomex</app_name><appName>alnomex</appName><imkSavePath/></config>");//应用程序配置
                    xDoc.Save(Config.configXml);
                }
                xDoc.Load(Config.configXml);
                // A missing node gives a null node and a NullReferenceException, and non-numeric
                // or out-of-range text (e.g. 40000 for Int16) throws; the catch below turns both
                // into OMException.
                videoWH = Convert.ToInt16(xDoc.SelectSingleNode("//videoWH").InnerText);
                videoQuality = Convert.ToInt16(xDoc.SelectSingleNode("//videoQuality").InnerText);
                screenFps = Convert.ToInt16(xDoc.SelectSingleNode("//screenFps").InnerText);
                string imkSavePath = xDoc.SelectSingleNode("//imkSavePath").InnerText;
                videoName = xDoc.SelectSingleNode("//VideoName").InnerText;
                micName = xDoc.SelectSingleNode("//MicName").InnerText;
                // A blank or whitespace-only path falls back to the user's Personal folder plus
                // "\Courseware".
                if (imkSavePath.Trim().Length > 0)
                {
                    Config.castSavePath = imkSavePath;
                }
                else
                {
                    Config.castSavePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Courseware";
                }
            }
            catch (Exception)
            {
                // Every failure, including the default file failing to save, surfaces as this one
                // exception, and the original exception is not passed on.
                throw new OMException("系统文件破坏，请重新安装");
            }
        }

        /// <summary>
        /// Reloads the existing file and edits only these six nodes, so userName, token and the
        /// other entries are kept; without a try block, a missing file or node throws directly.
        /// </summary>
        public void SaveSettingParam()
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(Config.configXml);

            XmlNode imkSavePath = xDoc.SelectSingleNode("//imkSavePath");
            imkSavePath.InnerText = Config.castSavePath;

            XmlNode videoWH = xDoc.SelectSingleNode("//videoWH");
            videoWH.InnerText = this.videoWH.ToString();

            XmlNode videoQuality = xDoc.SelectSingleNode("//videoQuality");
            videoQuality.InnerText = this.videoQuality.ToString();

            XmlNode screenFps = xDoc.SelectSingleNode("//screenFps");
            screenFps.InnerText = this.screenFps.ToString();

            XmlNode VideoName = xDoc.SelectSingleNode("//VideoName");
            VideoName.InnerText = this.videoName;

            XmlNode MicName = xDoc.SelectSingleNode("//MicName");
            MicName.InnerText = this.micName;

            xDoc.Save(Config.configXml);
        }
    }
}
