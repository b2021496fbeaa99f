// Stand-in for Microsoft Office's automation (Microsoft.Office.Core and the Interop assemblies),
// which exists only where Office is installed. Each opened file is handed to LibreOffice
// (soffice --headless --convert-to) when it is saved or exported as PDF.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }

    /// <summary>
    /// A file opened by one of the stand-in applications.
    /// </summary>
    public class OfficeFile
    {
        protected readonly string fileName;

        public OfficeFile(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Writes the opened file as PDF at target; throws when LibreOffice cannot open or convert it.
        /// </summary>
        protected void SaveAsPdf(string target)
        {
            Convert(fileName, "pdf", target);
        }

        protected static void Convert(string source, string format, string target)
        {
            string outDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outDir);
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("soffice",
                    "--headless --convert-to " + format + " --outdir \"" + outDir + "\" \"" + Native(source) + "\"");
                info.UseShellExecute = false;
                using (Process soffice = Process.Start(info))
                    soffice.WaitForExit();
                string converted = Path.Combine(outDir, Path.GetFileNameWithoutExtension(source) + "." + format);
                if (!File.Exists(converted))
                    throw new IOException("Cannot open or convert " + source);
                File.Copy(converted, Native(target), true);
            }
            finally
            {
                Directory.Delete(outDir, true);
            }
        }

        /// <summary>
        /// The path as programs of this system take it.
        /// </summary>
        protected static string Native(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }
    }
}
