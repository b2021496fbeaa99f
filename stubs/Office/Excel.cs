// Stand-in for Microsoft.Office.Interop.Excel (see Core.cs).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public Workbook ActiveWorkbook
        {
            get { return Workbooks.Active; }
        }

        /// <summary>
        /// This does nothing here, unlike Excel's Quit, which closes the application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        internal Workbook Active;

        public Workbook Open(string fileName, object p2, object p3, object p4, object p5, object p6, object p7,
            object p8, object p9, object p10, object p11, object p12, object p13, object p14, object p15)
        {
            return Active = new Workbook(fileName);
        }

        public void Close()
        {
            Active = null;
        }
    }

    public class Workbook : OfficeFile
    {
        internal Workbook(string fileName)
            : base(fileName)
        {
        }

        /// <summary>
        /// The type and all other options, including any page range, are ignored; the whole file is
        /// always written as PDF.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType type, string fileName, object p3, object p4, object p5,
            object p6, object p7, object p8, object p9)
        {
            SaveAsPdf(fileName);
        }
    }
}
