// Stand-in for Microsoft.Office.Interop.PowerPoint (see Core.cs). Slides and their titles are read
// from the presentation's Office Open XML package; a .ppt is first turned into one by LibreOffice.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPDF = 32
    }

    public class ApplicationClass
    {
        public Presentations Presentations { get; } = new Presentations();

        public void Quit()
        {
        }
    }

    public class Presentations
    {
        /// <summary>
        /// readOnly, untitled and withWindow are ignored here, and the slides are read at once when
        /// the file is opened.
        /// </summary>
        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            return new Presentation(fileName);
        }
    }

    public class Presentation : OfficeFile
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        internal Presentation(string fileName)
            : base(fileName)
        {
            string package = fileName;
            // Any name not ending in x, such as a .ppt, is first converted by soffice to a
            // temporary .pptx, whereas PowerPoint opens a .ppt directly.
            if (!fileName.EndsWith("x", System.StringComparison.OrdinalIgnoreCase))
            {
                package = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName) + ".pptx");
                Convert(fileName, "pptx", package);
            }
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XElement relations = Load(zip, "ppt/_rels/presentation.xml.rels");
                foreach (XElement id in Load(zip, "ppt/presentation.xml").Descendants(P + "sldId"))
                {
                    string target = relations.Elements().First(e => (string)e.Attribute("Id") == (string)id.Attribute(R + "id")).Attribute("Target").Value;
                    XElement title = Load(zip, target.StartsWith("/") ? target.Substring(1) : "ppt/" + target).Descendants(P + "sp")
                        .FirstOrDefault(sp => sp.Descendants(P + "ph").Any(ph => (string)ph.Attribute("type") == "title" || (string)ph.Attribute("type") == "ctrTitle"));
                    Slides.Add(new Slide(Slides.Count + 1, title == null ? null : string.Concat(title.Descendants(A + "t").Select(t => t.Value))));
                }
            }
            if (package != fileName)
                File.Delete(package);
        }

        public List<Slide> Slides { get; } = new List<Slide>();

        private static XElement Load(ZipArchive zip, string name)
        {
            using (Stream stream = zip.GetEntry(name).Open())
                return XElement.Load(stream);
        }

        /// <summary>
        /// fileFormat and embedTrueTypeFonts are ignored and the output is always PDF, unlike
        /// PowerPoint, which saves in the format asked for.
        /// </summary>
        public void SaveAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedTrueTypeFonts)
        {
            SaveAsPdf(fileName);
        }

        /// <summary>
        /// This does nothing here, while PowerPoint's Close closes the presentation.
        /// </summary>
        public void Close()
        {
        }
    }

    public class Slide
    {
        internal Slide(int index, string title)
        {
            SlideIndex = index;
            Shapes = new Shapes { HasTitle = title == null ? MsoTriState.msoFalse : MsoTriState.msoTrue };
            if (title != null)
                Shapes.Title = new Shape { TextFrame = new TextFrame { HasText = title.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse, TextRange = new TextRange { Text = title } } };
        }

        public int SlideIndex { get; private set; }
        public Shapes Shapes { get; private set; }
    }

    public class Shapes
    {
        public MsoTriState HasTitle { get; internal set; }
        public Shape Title { get; internal set; }
    }

    public class Shape
    {
        public TextFrame TextFrame { get; internal set; }
    }

    public class TextFrame
    {
        public MsoTriState HasText { get; internal set; }
        public TextRange TextRange { get; internal set; }
    }

    public class TextRange
    {
        public string Text { get; internal set; }
    }
}
