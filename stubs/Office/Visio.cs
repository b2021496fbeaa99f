// Stand-in for Microsoft.Office.Interop.Visio (see Core.cs). The export always takes every page.
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Visio
{
    public enum VisFixedFormatTypes
    {
        visFixedFormatPDF = 1
    }

    public enum VisDocExIntent
    {
        visDocExIntentScreen = 0
    }

    public enum VisPrintOutRange
    {
        visPrintAll = 0
    }

    public class Application
    {
        public bool Visible { get; set; }
        public Documents Documents { get; } = new Documents();

        public Document ActiveDocument
        {
            get { return Documents.Active; }
        }

        /// <summary>
        /// This does nothing, unlike Visio's Quit, which closes the application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents
    {
        internal Document Active;

        public Document Open(string fileName)
        {
            return Active = new Document(fileName);
        }
    }

    public class Document : OfficeFile
    {
        internal Document(string fileName)
            : base(fileName)
        {
        }

        public Pages Pages
        {
            get { return new Pages(fileName); }
        }

        /// <summary>
        /// Ignores type, intent, range, fromPage and toPage and always exports every page as PDF,
        /// whereas Visio honours the range and the page numbers.
        /// </summary>
        public void ExportAsFixedFormat(VisFixedFormatTypes type, string fileName, VisDocExIntent intent, VisPrintOutRange range,
            int fromPage, int toPage, bool p7, bool p8, bool p9, bool p10, bool p11, object p12)
        {
            SaveAsPdf(fileName);
        }

        public void Close()
        {
        }
    }

    public class Pages
    {
        private readonly string fileName;

        internal Pages(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The page parts of a .vsdx package; a binary .vsd is taken as one page.
        /// </summary>
        public int Count
        {
            get
            {
                try
                {
                    using (ZipArchive zip = ZipFile.OpenRead(fileName))
                        return zip.Entries.Count(e => e.FullName.StartsWith("visio/pages/page") && e.Name.EndsWith(".xml"));
                }
                catch (InvalidDataException)
                {
                    return 1;
                }
            }
        }
    }
}
