/*
 * Small helpers: one matches a value against a |-separated list, one escapes text for XML, and one
 * finds the user account that owns a process through WMI.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Security;

namespace Utils
{
    public static class Function
    {
        /// <summary>
        /// value是否为list(以|分隔)中的一项，不区分大小写
        /// </summary>
        public static bool InString(string value, string list)
        {
            // A null or empty value gives false. InString(".MP4", Config.Video) is true because
            // case is ignored. A null list would throw.
            return !string.IsNullOrEmpty(value)
                && Array.Exists(list.Split('|'), item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase));
        }

        public static string XmlEscape(string text)
        {
            return SecurityElement.Escape(text);
        }

        /// <summary>
        /// 通过WMI取得进程所有者
        /// </summary>
        public static string GetOwner(Process process)
        {
            using (ManagementObject item = new ManagementObject("Win32_Process.Handle=\"" + process.Id + "\""))
            {
                string[] owner = new string[2];
                item.InvokeMethod("GetOwner", owner);
                return owner[1] + "\\" + owner[0];
            }
        }
    }
}
