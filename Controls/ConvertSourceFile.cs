/*
 * Runs one uploaded source file through conversion and cleans up after it. Do holds a static lock
 * and calls ConverFile, which first lets OfficeControl.Check accept or reject the file. Video goes
 * to FLV through mencoder. Other files go to PDF, where Office formats are exported by Office
 * automation on a worker thread, and then to SWF through the external swf tools. The worker thread
 * reports back through the shared SourceFile, writing ReturnValue and, for presentations, Content,
 * which the calling thread reads after Join. Failed inputs are copied to an error folder and
 * partial outputs are removed.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Utils;
using ValueObject;
using System.IO;
using System.Threading;
namespace Controls
{
    /// <summary>
    /// @Description  : 文档格式转换总控类
    /// </summary>
    public class ConvertSourceFile
    {
        /// <summary>
        /// 易排版文档错误文档日志结果存储器
        /// </summary>
        private FileLog errorLog;
        /// <summary>
        /// Check decides whether a file is converted at all; a rejected file only gets ReturnValue
        /// 1.
        /// </summary>
        private OfficeControl officeCtrl = new OfficeControl();        //<=Object=>Office操作控制
        /// <summary>
        /// 防止多线程同时调用此类
        /// </summary>
        private static string mLock = "IEMaker.ConvertFile";
        /// <summary>
        /// @Description  : 相关初始化工作
        /// </summary>
        public ConvertSourceFile()
        {
            // The third argument is passed through to FileLog unchanged.
            errorLog = new FileLog(Config.WorkRoot + "//Log", "Log.txt", 10485760L);
        }


        /// <summary>
        /// True means ConverFile returned without throwing. A file rejected by Check or a
        /// conversion that failed returns normally, so it also yields true; only exceptions, such
        /// as a failed copy in FileToFlv, give false.
        /// </summary>
        public bool Do(SourceFile file)
        {
            lock (mLock)
            {
                try
                {
                    // Exceptions from FileToFlv and from the error-folder setup reach the catch
                    // below, which skips the error backup and cleanup in ConverFile.
                    ConverFile(file);
                    return true;
                }
                catch (Exception ex)
                {
                    errorLog.WriteLog(ex.Message);
                    return false;
                }
                finally
                {//释放COM组件资源

                    // Runs on every path, after Office wrappers from the worker thread may have
                    // been released.
                    GC.Collect();
                }
            }

        }



        # region 进程相关


        /// <summary>
        /// 杀掉非主程序实例的所有进程
        /// </summary>
        public void KillProcess()
        {
            try
            {
                // Its owner is the reference each candidate process is compared with.
                Process current = Process.GetCurrentProcess();
                List<Process> proList = new List<Process>();

                // Collects every running instance of the Office applications and conversion tools
                // this class starts.
                proList.AddRange(Process.GetProcessesByName("WINWORD"));
                proList.AddRange(Process.GetProcessesByName("POWERPNT"));
                proList.AddRange(Process.GetProcessesByName("VISIO"));
                proList.AddRange(Process.GetProcessesByName("EXCEL"));
                proList.AddRange(Process.GetProcessesByName("pdf2swf"));
                proList.AddRange(Process.GetProcessesByName("gif2swf"));
                proList.AddRange(Process.GetProcessesByName("jpeg2swf"));
                proList.AddRange(Process.GetProcessesByName("png2swf"));
                proList.AddRange(Process.GetProcessesByName("mencoder"));

                // A process whose owner, as reported by Function.GetOwner, matches this process's
                // owner is left running. Every other match is killed.
                for (int i = proList.Count - 1; i >= 0; i--)
                {
                    //进程所有者与当前进程不同
                    if (Function.GetOwner(current) != Function.GetOwner(proList[i]))
                    {
                        proList[i].Kill();
                        proList[i].Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Line breaks are stripped so that each failure takes one log line.
                errorLog.WriteLineLog("KillProcess==>>关闭进程出错==>>" + ex.Message.Replace("\r", "").Replace("\n", ""));
            }
        }
        # endregion

        /// <summary>
        /// Routes the file to FLV or to PDF then SWF. Afterwards it either deletes only the
        /// temporary PDF (success) or backs up the source and deletes every output (failure).
        /// </summary>
        private void ConverFile(SourceFile file)
        { 
            // A rejected file is not converted, backed up or deleted.
            if (!officeCtrl.Check(file))
            {
                file.ReturnValue = 1;
            }
            else
            {
                bool bSucceed ;
                // The && below means FileToSwf runs only when FileToPdf succeeded, or skipped
                // because the file is an image or PDF.
                if (file.IsVideo)
                {//<=Object=>是视频文件                    
                    bSucceed = FileToFlv(file);
                }
                else
                {
                    //文件转换
                    bSucceed = FileToPdf(file) && FileToSwf(file);
                }

                // Any failed step lands here, whether timeout, missing output or a non-zero
                // ReturnValue.
                if (!bSucceed)
                {
                    //备份错误文件
                    string errorFiles = Config.WorkRoot + "Documents\\Error";
                    //转换失败文件复制
                    string errorFile = (DateTime.Now.ToString() + "_" + file.Name)
                        .Replace("\\", "-").Replace("/", "-").Replace(":", "-");
                    // The error folder is created on first use.
                    if (!Directory.Exists(errorFiles))
                        Directory.CreateDirectory(errorFiles);
                    try
                    {
                        // Overwrites an existing backup of the same name. If the copy fails,
                        // outputs are still deleted in the catch.
                        File.Copy(file.FullName, errorFiles + "\\" + errorFile, true);
                        DeleteFile(file, true);
                    }
                    catch (Exception ex)
                    {
                        errorLog.WriteLog("ConverFile==>>" + file.FullName + "==>>备份错误文件时出错==>>" + ex.Message.Replace("\r", "").Replace("\n", ""));
                        DeleteFile(file, true);
                    }
                }
                else
                    DeleteFile(file, false);
            }
        }

        /// <summary>
        /// Cleans up after a conversion. The temporary PDF is always removed. The final outputs are
        /// removed only when err is true.
        /// </summary>
        private void DeleteFile(SourceFile file, bool err)
        {
            #region 删除中间文件
            // TempOutPut holds the PDF exported by OfficeConvertThread and read by pdf2swf; it is
            // not needed once the SWF exists.
            if (File.Exists(file.TempOutPut))
                File.Delete(file.TempOutPut);
            #endregion
            if (!err)
                return;
            //删除输出文件

            if (file.AccordingToPage)
            {//WORD PPT输出文件夹
                // With AccordingToPage the output is the whole SavePath folder, which is deleted
                // recursively.
                if (Directory.Exists(file.SavePath))
                    Directory.Delete(file.SavePath, true);
            }
            else//Flash输出文件
                if (File.Exists(file.OutPut))
                    File.Delete(file.OutPut);
        }

        /// <summary>
        /// 将原始上传文档转换成PDF
        /// 使用office自动化
        /// 必须设置输出类型为PDF
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool FileToPdf(SourceFile file)
        {
            // Produces file.TempOutPut as a PDF by running OfficeConvertThread under a time limit.
            // Success is read from file.ReturnValue, which the thread sets to 0 only after a
            // successful export.
            try
            {
                // Images and PDFs go straight to FileToSwf, which reads them from FullName.
                if (Function.InString(file.Extension, Config.Images) || Function.InString(file.Extension, Config.Pdf))
                {//图片等不需要转换到PDF
                    return true;
                }
                // Office exports write into this folder, so it must exist before the worker
                // starts.
                if (!Directory.Exists(file.TempSavePath))
                {
                    Directory.CreateDirectory(file.TempSavePath);
                }

                //委托线程转换office文件
                Thread officeConvertThread = new Thread(OfficeConvertThread);
                // Join below blocks this thread until the worker ends or the limit passes.
                officeConvertThread.IsBackground = false;
                // The SourceFile is the only state passed to the worker, and the results come back
                // on the same object.
                officeConvertThread.Start(file);
                //等待control操作返回-这里会挂起主线程
                officeConvertThread.Join(Config.TimeOutForOffice * 1000);
                //如果线程没有在指定时间范围内完成-->终止线程
                if (officeConvertThread.IsAlive)
                {
                    // On timeout ReturnValue is not read, because the worker may not have set it
                    // yet.
                    officeConvertThread.Abort();
                    errorLog.WriteLog("FileToPdf==>>" + file.FullName + "==>>转换超时");
                    return false;
                }
                //如果control操作不成功则转换失败
                if (file.ReturnValue != 0)
                {
                    errorLog.WriteLog("FileToPdf==>>" + file.FullName + "==>>转换失败");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                errorLog.WriteLog("FileToPdf==>>生成PDF失败" + ex.Message);
                return false;
            }


        }

        /// <summary>
        /// 转换为SWF
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool FileToSwf(SourceFile file)
        {
            // Chooses an external tool by extension, runs it hidden with a time limit, and judges
            // success by whether the expected output exists. The tool's exit code is not read.
            try
            {
                // The tools write into SavePath, so it must exist first.
                if (!Directory.Exists(file.SavePath))
                    Directory.CreateDirectory(file.SavePath);



                string args = "";
                string tool = "";
                #region 各文件类型判断

                // Matched in lower case, so ".PDF" and ".pdf" both take the pdf2swf branch.
                switch (file.Extension.ToLower())       //判断文件类型
                {
                    // A source PDF is read directly from FullName.
                    case ".pdf":
                        //参数设置
                        args = "\"" + file.FullName + "\" -o \"" + file.OutPut
                            + "\" -t -S -s flashversion=9 -s poly2bitmap";
                        //PDF->SWF
                        tool = Config.WorkRoot + "Tools\\pdf2swf.exe";
                        break;
                    case ".gif":
                        //参数设置
                        args = "\"" + file.FullName + "\"  -o \"" + file.OutPut
                            + "\"";
                        //GIF->SWF
                        tool = Config.WorkRoot + "Tools\\gif2swf.exe";

                        break;
                    // The jpg and jpeg branches build identical commands; jpeg2swf takes -q and
                    // png2swf takes -j for quality.
                    case ".jpg":
                        //参数设置
                        args = "\"" + file.FullName + "\"  -o \"" + file.OutPut
                            + "\" -q 100";
                        //JPG->SWF
                        tool = Config.WorkRoot + "Tools\\jpeg2swf.exe";
                        break;
                    case ".jpeg":
                        //参数设置
                        args = "\"" + file.FullName + "\"  -o \"" + file.OutPut
                            + "\" -q 100";
                        //JPG->SWF
                        tool = Config.WorkRoot + "Tools\\jpeg2swf.exe";
                        break;
                    case ".png":
                        //参数设置
                        args = "\"" + file.FullName + "\"  -o \"" + file.OutPut
                            + "\" -j 100";
                        //PNG->SWF
                        tool = Config.WorkRoot + "Tools\\png2swf.exe";
                        break;
                    // Every other extension, including the Office formats, is converted from the
                    // temporary PDF written by FileToPdf.
                    default:
                        //参数设置
                        args = "\"" + file.TempOutPut + "\" -o \"" + file.OutPut
                            + "\" -t -S -s flashversion=9 -s poly2bitmap";
                        //Other->SWF
                        tool = Config.WorkRoot + "Tools\\pdf2swf.exe";
                        break;
                }
                #endregion


                Process pc2swf = new Process();
                pc2swf.StartInfo.FileName = tool;
                //输出参数设置
                //目标文件名称规则
                pc2swf.StartInfo.Arguments = args;
                pc2swf.StartInfo.CreateNoWindow = true;
                pc2swf.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pc2swf.Start();
                // TimeOutForSwf is in seconds, multiplied to the milliseconds WaitForExit expects.
                pc2swf.WaitForExit(Config.TimeOutForSwf * 1000);
                // A tool still running after the limit is killed and the step counts as failed.
                if (!pc2swf.HasExited)
                {//强行关闭
                    pc2swf.Kill();
                    errorLog.WriteLog("File2Swf==>>失败==>>转换超时");
                    return false;
                }

                // Paged output counts as present when SavePath holds any file; single-file output
                // needs OutPut itself.
                if (file.AccordingToPage ? Directory.GetFiles(file.SavePath).Length > 0 : File.Exists(file.OutPut))
                {
                    // Content is set only by the PowerPoint branch of OfficeConvertThread. It is
                    // saved as title.xml inside the page folder, or beside the SWF as OutPut plus
                    // ".xml".
                    if (!string.IsNullOrEmpty(file.Content))
                    {
                        StreamWriter sw = File.CreateText(file.AccordingToPage ? (file.SavePath + "\\title.xml") : (file.OutPut + ".xml"));
                        sw.WriteLine(file.Content);
                        sw.Close();
                    }
                    return true;
                }
                else
                {
                    errorLog.WriteLog("File2Swf==>>失败==>>未找到" + (file.AccordingToPage ? "文件夹" : "文件") + "["
                        + file.OutPut + "]");
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorLog.WriteLog("File2Swf==>>失败 " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// [输入视频]转换为FLV
        /// </summary>
        /// <param name="file"></param>
        private bool FileToFlv(SourceFile file)
        {
            // Thread.Sleep takes milliseconds, so VideoDelayed is a delay in ms before the video
            // is touched.
            Thread.Sleep(Config.VideoDelayed);
            if (!Directory.Exists(file.SavePath))
                Directory.CreateDirectory(file.SavePath);
            string args;
            string tool;
            // Formats listed in VideoNotCovert are copied unchanged. File.Copy without overwrite
            // throws if OutPut already exists, and the exception reaches Do.
            if (Function.InString(file.Extension, Config.VideoNotCovert))
            {
                File.Copy(file.FullName, file.OutPut);
                return true;
            }

            // 参数说明： -vf ： 设置转换的分辨率和维度
            // flv1: FFMpeg Flash Video
            // i_certify_that_my_video_stream_does_not_use_b_frames 代表数据流无 B 帧，强制不产生 B 帧
            // vcodec=flv  设定视频格式为 flv1
            // acodec=mp3 音频格式为 mp3
            // abitrate=56 音频速率 56kbits/s
            args = "-vf scale=" + Config.VideoScale + " -ffourcc FLV1 -of lavf -lavfopts i_certify_that_my_video_stream_does_not_use_b_frames -ovc lavc -lavcopts vcodec=flv:vbitrate=" + Config.VideoVbitrate + ":vhq -srate 22050 -oac lavc -lavcopts acodec=mp3:abitrate=56 -ofps " + Config.VideoFps
                + " \"" + file.FullName + "\" -o \"" + file.OutPut + "\"";

            //生成视频格式
            tool = Config.WorkRoot + "Tools\\mencoder\\mencoder.exe";

            Process mplayer = new Process();
            mplayer.StartInfo.FileName = tool;
            mplayer.StartInfo.Arguments = args;
            mplayer.StartInfo.CreateNoWindow = true;
            mplayer.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            mplayer.Start();
            // TimeOutForVideo is in seconds, converted to milliseconds for WaitForExit.
            mplayer.WaitForExit(Config.TimeOutForVideo * 1000);
            //如果未退出线程
            if (!mplayer.HasExited)
            {
                mplayer.Kill();
                errorLog.WriteLog("FileToFlv==>>失败==>>转换超时");
                return false;
            }

            // Success is judged only by the FLV existing, not by mencoder's exit code.
            if (File.Exists(file.OutPut))
            {
                return true;
            }
            else
            {
                errorLog.WriteLog("FileToFlv==>>失败==>>未找到文件[" + file.OutPut + "]");
                return false;
            }
        }

        /// <summary>
        /// office自动化线程
        /// </summary>
        /// <param name="obj"></param>
        private void OfficeConvertThread(object obj)
        {
            // Runs on the worker thread started by FileToPdf. It picks an Office application from
            // the extension lists in the order PowerPoint, Word, Visio, Excel, exports
            // file.TempOutPut as PDF, and reports through ReturnValue, 0 for success and 1 for
            // failure. An extension in no list gets 1.
            try
            {
                SourceFile sourceFile = obj as SourceFile;
                string extension = sourceFile.Extension.ToLower();
                if (Function.InString(extension, Config.PowerPoint))
                {
                    Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType targetFileType = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPDF;
                    Microsoft.Office.Interop.PowerPoint.ApplicationClass pptApplication = null;
                    Microsoft.Office.Interop.PowerPoint.Presentation pptPresentation = null;
                    try
                    {
                        pptApplication = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                        // The flags open the presentation read-only, not as untitled, and without
                        // a window.
                        pptPresentation = pptApplication.Presentations.Open(sourceFile.FullName
                            , Microsoft.Office.Core.MsoTriState.msoTrue
                            , Microsoft.Office.Core.MsoTriState.msoFalse
                            , Microsoft.Office.Core.MsoTriState.msoFalse);

                        #region Slides Title Content
                        // Builds one Page element per slide. For example, two slides titled
                        // "Intro" and untitled give <Root><Page
                        // Id="1"><Title>Intro</Title><Content></Content></Page><Page
                        // Id="2"><Title></Title><Content></Content></Page></Root>.
                        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root>";
                        foreach (Microsoft.Office.Interop.PowerPoint.Slide item in pptPresentation.Slides)
                        {
                            xml += "<Page Id=\"" + item.SlideIndex + "\"><Title>";

                            // Slides without a title placeholder, or with an empty one, keep an
                            // empty Title element.
                            if (item.Shapes.HasTitle == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                if (item.Shapes.Title.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                                {
                                    // Escaped so that title text cannot break the XML markup.
                                    xml += Function.XmlEscape(item.Shapes.Title.TextFrame.TextRange.Text);
                                }
                            }

                            xml += "</Title><Content>";
                            xml += "</Content></Page>";
                        }
                        xml += "</Root>";
                        // Set before SaveAs, so a failed save still leaves Content filled;
                        // FileToSwf only writes it after a successful SWF.
                        sourceFile.Content = xml;
                        #endregion
                        // The last argument asks PowerPoint to embed TrueType fonts in the PDF.
                        pptPresentation.SaveAs(sourceFile.TempOutPut
                            , targetFileType
                            , Microsoft.Office.Core.MsoTriState.msoTrue);

                        sourceFile.ReturnValue = 0;
                    }
                    catch (Exception ex)
                    {
                        sourceFile.ReturnValue = 1;
                        this.errorLog.WriteLineLog("ppFixedFormatTypePDF" + ex.StackTrace + "   " + ex.Message);
                        this.errorLog.WriteLineLog("您需要安装SaveAsPDFandXPS(OFFICE2007插件)，否者无法完成文档转换");
                    }
                    finally
                    {
                        // Closes the presentation before quitting the application.
                        if (pptPresentation != null)
                        {
                            pptPresentation.Close();
                            pptPresentation = null;
                        }

                        if (pptApplication != null)
                        {
                            pptApplication.Quit();
                            pptApplication = null;
                        }
                        // Two collect-and-wait rounds finalize the released COM wrappers, so
                        // PowerPoint can exit.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
                else if (Function.InString(extension, Config.Word))
                {
                    Microsoft.Office.Interop.Word.Application wordApplication = new Microsoft.Office.Interop.Word.ApplicationClass();
                    System.Object missing = System.Reflection.Missing.Value;
                    try
                    {
                        wordApplication.Visible = false;

                        object fileName = sourceFile.FullName;
                        System.Object readOnly = true;
                        System.Object isVisible = true;

                        // Opens read-only; every optional parameter not passed by name keeps its
                        // default through Missing.Value.
                        wordApplication.Documents.Open(ref fileName, ref missing,
                            ref readOnly, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref isVisible, ref missing, ref missing,
                            ref missing, ref missing);
                        object fileType;
                        try
                        {
                            fileType = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF;
                        }
                        catch (Exception)
                        {
                            this.errorLog.WriteLineLog("您需要安装SaveAsPDFandXPS(OFFICE2007插件)，否者无法完成文档转换");
                            sourceFile.ReturnValue = 1;
                            return;
                        }
                        object outputPDF = sourceFile.TempOutPut;
                        // ActiveDocument is the document just opened, since this Word instance was
                        // created for this file alone.
                        wordApplication.ActiveDocument.SaveAs(ref outputPDF, ref fileType, ref missing,
                            ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing,
                            ref missing);
                        // The Word, Visio and Excel branches have no catch of their own. An error
                        // there reaches the outer catch, which sets ReturnValue to 1 after the
                        // inner finally has quit the application.
                        sourceFile.ReturnValue = 0;
                    }
                    finally
                    {
                        wordApplication.Quit(ref missing, ref missing, ref missing);
                        wordApplication = null;
                    }
                }
                else if (Function.InString(extension, Config.Visio))
                {
                    Microsoft.Office.Interop.Visio.Application visioApplication = new Microsoft.Office.Interop.Visio.ApplicationClass();
                    try
                    {
                        visioApplication.Visible = false;
                        visioApplication.Documents.Open(sourceFile.FullName);
                        Microsoft.Office.Interop.Visio.VisFixedFormatTypes fileType;
                        try
                        {
                            fileType = Microsoft.Office.Interop.Visio.VisFixedFormatTypes.visFixedFormatPDF;
                        }
                        catch (Exception)
                        {
                            this.errorLog.WriteLineLog("您需要安装SaveAsPDFandXPS(OFFICE2007插件)，否者无法完成文档转换");
                            sourceFile.ReturnValue = 1;
                            return;
                        }
                        // Exports as a screen-quality PDF. ColorAsBlack is off, and the remaining
                        // flags turn on the background, document properties, structure tags and
                        // ISO 19005-1 output.
                        visioApplication.ActiveDocument.ExportAsFixedFormat(fileType,
                            sourceFile.TempOutPut,
                            Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentScreen,
                            Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintAll,
                            0, visioApplication.ActiveDocument.Pages.Count,
                            false,
                            true,
                            true,
                            true,
                            true,
                            System.Reflection.Missing.Value);
                        visioApplication.ActiveDocument.Close();
                        sourceFile.ReturnValue = 0;
                    }
                    finally
                    {
                        visioApplication.Quit();
                        visioApplication = null;
                    }
                }
                else if (Function.InString(extension, Config.Excel))
                {
                    Microsoft.Office.Interop.Excel.Application excelApplication = new Microsoft.Office.Interop.Excel.ApplicationClass();
                    try
                    {
                        excelApplication.Visible = false;
                        System.Object missing = System.Reflection.Missing.Value;
                        excelApplication.Workbooks.Open(sourceFile.FullName,
                            missing, missing,
                            missing, missing,
                            missing, missing,
                            missing, missing,
                            missing, missing,
                            missing, missing,
                            missing, missing);

                        Microsoft.Office.Interop.Excel.XlFixedFormatType fileType;
                        try
                        {
                            fileType = Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF;
                        }
                        catch (Exception)
                        {
                            this.errorLog.WriteLineLog("您需要安装SaveAsPDFandXPS(OFFICE2007插件)，否者无法完成文档转换");
                            sourceFile.ReturnValue = 1;
                            return;
                        }
                        // Exports the active workbook, the one just opened, with default options.
                        excelApplication.ActiveWorkbook.ExportAsFixedFormat(fileType, sourceFile.TempOutPut,
                            missing, missing,
                            missing, missing,
                            missing, missing,
                            missing);
                        // Closes the workbooks before Quit in the finally block.
                        excelApplication.Workbooks.Close();
                        sourceFile.ReturnValue = 0;
                    }
                    finally
                    {
                        excelApplication.Quit();
                        excelApplication = null;
                    }
                }
                else
                {
                    // An extension in none of the Office lists cannot be exported, so the step
                    // fails.
                    sourceFile.ReturnValue = 1;
                }
            }
            catch (Exception ex)
            {
                ((SourceFile)obj).ReturnValue = 1;
                // The message is logged without the stack trace, unlike the PowerPoint branch.
                errorLog.WriteLineLog("OfficeConvertThread失败" + ex.Message);
            }
            finally
            {
                //杀死转换进程
                KillProcess();
                // KillProcess runs after every branch, whether it succeeded or failed, and removes
                // the Office and tool processes that the owner test in KillProcess selects.
                GC.Collect();
            }

        }
    }
}
