/*
 * Registers this machine with the server and checks the installed Flash version. checkMachineCode
 * keeps a machine code and a creation tick count in Config.configdll, computes the code with
 * MCodeManager, and saves the file only after postInstall is accepted. Any failure deletes the
 * file, so the next call starts over.
 */
using System;
using Common;
using Utils;
using ValueObject;
using System.Xml;
using System.IO;

namespace Controls
{
    public class SoftInstall
    {
        public void checkMachineCode(string version)
        {
            try
            {

                XmlDocument xmlDoc = new XmlDocument();

                if (File.Exists(Config.configdll))
                {
                    xmlDoc.Load(Config.configdll);
                }
                else
                {
                    // A new document records the current ticks in Data. Data is written to disk
                    // only with the first successful registration.
                    xmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>"
                                  + "<config>"
                                  + "<MachineCode></MachineCode>"
                                  + "<Data>" + DateTime.Now.Ticks + "</Data>"
                                  + "</config>");
                }
                //获取标记Node
                XmlNode MachineNode = xmlDoc.SelectSingleNode("/config/MachineCode");
                XmlNode DataNode = xmlDoc.SelectSingleNode("/config/Data");
                //如果标记串为空
                if (MachineNode.InnerText.Length == 0)
                {//初始化计算机标识码，并立即保存
                    // The code is saved only when the server accepts it, so a failed post leaves
                    // the file unsaved and registration is retried on the next call.
                    MachineNode.InnerText = MCodeManager.GetCode();
                    if (this.postInstall(MachineNode.InnerText, version))
                    {
                        xmlDoc.Save(Config.configdll);
                    }

                }
                else
                {
                    //获取配置文件的生成时间
                    DateTime lastTimer = new DateTime(Convert.ToInt64(DataNode.InnerText));
                    TimeSpan ts1 = new TimeSpan(lastTimer.Ticks);
                    TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
                    // Duration makes the difference positive even if Data lies in the future.
                    TimeSpan ts = ts1.Subtract(ts2).Duration();

                    //如果与上一次生成时间大于一周则重新获取机器码
                    if (ts.Days > 7)
                    {
                        //机器码 取出本次真实机器码.
                        string TrueCode = MCodeManager.GetCode();

                        //匹配真实机器码是否与配置文件中的标签吻合
                        if (MachineNode.InnerText != TrueCode)
                        {
                            MachineNode.InnerText = TrueCode;
                            if (this.postInstall(MachineNode.InnerText, version))
                            {
                                xmlDoc.Save(Config.configdll);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppConfig.errorLog.WriteLineLog(ex.Message);//写错误日志
                // Removes a config file that may be unreadable, so the next call rebuilds it from
                // scratch.
                File.Delete(Config.configdll);
            }
        }

        private bool postInstall(string mcode, string version)
        {
            try
            {
                HttpService http = new HttpService();
                
                // The values are concatenated without URL escaping.
                string back = http.PostData("pc=" + mcode + "&os=" + System.Environment.OSVersion.VersionString + "&sv=" + version, WebServiceProxy.installUrl, "", "");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(back);
                XmlNode xmlErrcode = doc.SelectSingleNode("/root/errcode");
                //如果没有返回错误代码则提交成功
                if (xmlErrcode == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                AppConfig.errorLog.WriteLineLog(ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Expects a string whose first comma-separated part is a word, a space and the major
        /// number. For example, "WIN 10,2,152,26" gives major 10 and minor 2, which returns true.
        /// "WIN 10,1,0,0" gives false and "WIN 11,0,0,0" gives true. A string in any other shape
        /// throws inside the try, and the method returns false.
        /// </summary>
        public bool checkFlashVersion(string version)
        {
            try
            {

                string[] v = version.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int firstNumber = Convert.ToInt32(v[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[1]);
                int secondNumber = Convert.ToInt32(v[1]);
                if (firstNumber == 10 && secondNumber >= 2)
                {
                    return true;
                }
                else if(firstNumber>10)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                AppConfig.errorLog.WriteLineLog(ex.Message);
                return false;
            }
        }
    }
}
