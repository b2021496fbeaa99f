/*
 * Decides whether a source file can be converted. Its extension must appear in one of the Config
 * type lists, and the file must exist.
 */
using System.IO;
using Utils;
using ValueObject;

namespace Controls
{
    /// <summary>
    /// Office操作控制
    /// </summary>
    public class OfficeControl
    {
        /// <summary>
        /// 文件存在且为可转换的类型
        /// </summary>
        public bool Check(SourceFile file)
        {
            foreach (string list in new string[] { Config.PowerPoint, Config.Word, Config.Excel, Config.Visio, Config.Pdf, Config.Images, Config.Video })
            {
                // A null or empty extension matches no list, so the method returns false.
                if (Function.InString(file.Extension, list))
                    return File.Exists(file.FullName);
            }
            return false;
        }
    }
}
