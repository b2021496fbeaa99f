/*
 * Describes one document picked for conversion, taking its name, folder, extension and full path
 * from a FileInfo. Output locations are derived on demand: a temporary PDF under Config.WorkRoot's
 * Documents\PDF, and a final folder under Documents\OutPut named after NewSaveName. The extension,
 * matched through Function.InString against the Config type lists, decides the output suffix, icon
 * key and category.
 */
using System;
using System.IO;
using Utils;

namespace ValueObject
{
    [Serializable]
    public class SourceFile
    {
        private string name;
        private string directoryName;
        private string extension;
        private string content;
        private string fullName;
        private int returnValue = 0;
        private string taskCallback;
        private string taskSavePath;
        private string newSaveName;

        public SourceFile(FileInfo pInfo)
        {
            DirectoryName = pInfo.DirectoryName;
            Name = pInfo.Name;
            Extension = pInfo.Extension;
            // NewSaveName keeps the extension, so "a.ppt" gives TempSaveName "a.ppt.pdf".
            NewSaveName = Name;
            FullName = pInfo.FullName;                   
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string DirectoryName
        {
            get { return directoryName; }
            set { directoryName = value; }
        }
        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }
        public string TempSavePath
        {
            // WorkRoot is concatenated directly and must end with a separator.
            get { return Config.WorkRoot + @"Documents\PDF"; }
        }
        public string TempSaveName
        {
            get { return NewSaveName + ".pdf"; }
        }
        public string TempOutPut
        {
            get { return TempSavePath + "\\" + TempSaveName; }
        }
        public string SavePath
        {
            // IsTask is constant false, so this always resolves under WorkRoot's Documents\OutPut,
            // in a folder named after NewSaveName.
            get { return (IsTask ? TaskSavePath : Config.WorkRoot + @"Documents\OutPut") + "\\" + NewSaveName; }
        }
        public string SaveName
        {
            // Paged files get the literal name "%.swf": "a.ppt" gives "…\OutPut\a.ppt\%.swf"; an
            // image "p.jpg" gives "…\OutPut\p.jpg\p.jpg.swf"; a video gets NewSaveName plus
            // ".flv".
            get { return AccordingToPage ? (IsVideo ? ".flv" : "%.swf") : (NewSaveName + (IsVideo ? ".flv" : ".swf")); }
        }
        public string OutPut
        {
            get { return SavePath + "\\" + SaveName; }
        }
        public int ReturnValue
        {
            get { return returnValue; }
            set { returnValue = value; }
        }
        public bool IsVideo
        {
            get { return Function.InString(Extension, Config.Video); }
        }
        public bool AccordingToPage
        {
            // True for any extension that is neither video nor image, including extensions in none
            // of the Config lists.
            get { return !IsVideo && !Function.InString(Extension, Config.Images); }
        }
        public bool IsTask
        {
            get { return false; }//转换任务类型 web or local
        }
        public string TaskCallback
        {
            get { return taskCallback; }
            set { taskCallback = value; }
        }
        public string TaskSavePath
        {
            get { return taskSavePath; }
            set { taskSavePath = value; }
        }
        public string NewSaveName
        {
            get { return newSaveName; }
            set { newSaveName = value; }
        }
        public string FileIco
        {
            get
            {
                // The checks run in this order and the first match wins; FileInfo extensions carry
                // the leading dot, as in ".txt", and anything unmatched yields an empty key.
                return Function.InString(Extension, Config.PowerPoint) ? "ppt_ico" :
                                                 Function.InString(Extension, ".txt") ? "txt_ico" :
                                                 Function.InString(Extension, Config.Word) ? "doc_ico" :
                                                 Function.InString(Extension, Config.Images) ? "image_ico" :
                                                 Function.InString(Extension, Config.Video) ? "flv_ico" :
                                                 Function.InString(Extension, Config.Pdf) ? "pdf_ico" :
                                                 Function.InString(Extension, Config.Visio) ? "vsd_ico" :
                                                 Function.InString(Extension, Config.Excel) ? "xls_ico" : "";

            }
        }
        public string FileType
        {
            get
            {
                // Images are checked before video, and any other extension, known or not, is
                // reported as "slide".
                return Function.InString(Extension, Config.Images) ? "image" :
                                             Function.InString(Extension, Config.Video) ? "video" : "slide";
            }
        }      
    }
}
