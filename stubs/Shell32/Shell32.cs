// Stand-in for the Windows Shell's automation library (Shell32), which exists only on Windows.
// It holds just what Common.FileAbstractInfo calls: column 2 is a type text made from the
// extension; columns 9 to 14 come from an Office Open XML file's docProps/core.xml.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Shell32
{
    public class ShellClass
    {
        public Folder NameSpace(object dir)
        {
            return new Folder(dir.ToString());
        }
    }

    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        public FolderItem ParseName(string name)
        {
            return new FolderItem(System.IO.Path.Combine(path, name));
        }

        /// <summary>
        /// A null item throws here, whereas the Shell returns the column header. Column 2 gives
        /// "EXT File" rather than the registered type name. Columns other than 2, 9 to 12 and 14
        /// give an empty string.
        /// </summary>
        public string GetDetailsOf(object item, int column)
        {
            string file = ((FolderItem)item).Path;
            if (column == 2)
                return System.IO.Path.GetExtension(file).TrimStart('.').ToUpperInvariant() + " File";
            string property = column == 9 ? "creator" : column == 10 ? "title" : column == 11 ? "subject"
                : column == 12 ? "category" : column == 14 ? "description" : null;
            if (property == null)
                return "";
            try
            {
                using (ZipArchive package = ZipFile.OpenRead(file))
                {
                    ZipArchiveEntry core = package.GetEntry("docProps/core.xml");
                    if (core == null)
                        return "";
                    using (Stream stream = core.Open())
                    {
                        XElement value = XDocument.Load(stream).Root.Elements().FirstOrDefault(e => e.Name.LocalName == property);
                        return value == null ? "" : value.Value;
                    }
                }
            }
            catch (InvalidDataException)
            {
                return "";
            }
        }
    }

    public class FolderItem
    {
        internal FolderItem(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
