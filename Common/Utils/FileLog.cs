/*
 * Appends time-stamped messages to one text file. Before a write, it deletes the file if it has
 * grown past maxBytes, so the log starts over.
 */
using System;
using System.IO;

namespace Utils
{
    /// <summary>
    /// 文本日志，超过最大长度时重新开始
    /// </summary>
    public class FileLog
    {
        private string path;
        private long maxBytes;

        public FileLog(string folder, string fileName, long maxBytes)
        {
            path = Path.Combine(folder, fileName);
            this.maxBytes = maxBytes;
        }

        public void WriteLog(string message)
        {
            lock (this)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // The size is checked before appending and compared with >, so the file can exceed
                // maxBytes by one message, and a file of exactly maxBytes is kept.
                if (File.Exists(path) && new FileInfo(path).Length > maxBytes)
                    File.Delete(path);
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }

        public void WriteLineLog(string message)
        {
            WriteLog(message);
        }
    }
}
