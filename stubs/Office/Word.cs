// Stand-in for Microsoft.Office.Interop.Word (see Core.cs).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatPDF = 17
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
        /// Ignores its arguments and does nothing, unlike Word's Quit, which closes Word.
        /// </summary>
        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents
    {
        internal Document Active;

        public Document Open(ref object fileName, ref object p2, ref object readOnly, ref object p4, ref object p5,
            ref object p6, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11,
            ref object visible, ref object p13, ref object p14, ref object p15, ref object p16)
        {
            return Active = new Document(fileName.ToString());
        }
    }

    public class Document : OfficeFile
    {
        internal Document(string fileName)
            : base(fileName)
        {
        }

        /// <summary>
        /// Ignores fileFormat and every other option and always writes PDF, unlike Word, which
        /// saves in the format asked for.
        /// </summary>
        public void SaveAs(ref object fileName, ref object fileFormat, ref object p3, ref object p4, ref object p5,
            ref object p6, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11,
            ref object p12, ref object p13, ref object p14, ref object p15, ref object p16)
        {
            SaveAsPdf(fileName.ToString());
        }
    }
}
