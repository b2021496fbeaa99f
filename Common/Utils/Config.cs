/*
 * Holds the program's paths, the extension lists that sort files into video, image, PDF,
 * PowerPoint, Word, Excel and Visio types, and fixed timeouts and video parameters. Each list is
 * |-separated, and each entry includes its leading dot and has no spaces. Function.InString
 * matches a value against these lists without regard to case.
 */
using System;
using System.IO;

namespace Utils
{
    /// <summary>
    /// 程序路径、文件类型与转换参数
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 程序所在目录，以分隔符结尾
        /// </summary>
        public static readonly string WorkRoot = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        /// <summary>
        /// WorkRoot already ends in exactly one separator, so plain concatenation gives a path such
        /// as C:\App\config.xml.
        /// </summary>
        public static readonly string configXml = WorkRoot + "config.xml";
        public static readonly string configdll = WorkRoot + "config.dll";
        /// <summary>
        /// 课件保存路径
        /// </summary>
        public static string castSavePath;

        //文件类型，以|分隔
        public const string Video = ".avi|.wmv|.mpg|.mpeg|.mp4|.mov|.3gp|.asf|.mkv|.rm|.rmvb|.flv";
        /// <summary>
        /// This is a one-item list, and .flv also appears in Video, so a .flv file matches both
        /// lists.
        /// </summary>
        public const string VideoNotCovert = ".flv";
        public const string Images = ".gif|.jpg|.jpeg|.png";
        public const string Pdf = ".pdf";
        public const string PowerPoint = ".ppt|.pptx";
        public const string Word = ".doc|.docx";
        public const string Excel = ".xls|.xlsx";
        public const string Visio = ".vsd|.vsdx";

        //超时(秒)
        public const int TimeOutForOffice = 120;
        public const int TimeOutForSwf = 120;
        public const int TimeOutForVideo = 600;
        /// <summary>
        /// 视频转换前等待(毫秒)
        /// </summary>
        public const int VideoDelayed = 500;
        public const string VideoScale = "640:480";
        public const int VideoVbitrate = 500;
        public const int VideoFps = 25;
    }
}
