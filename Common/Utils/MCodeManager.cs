/*
 * Builds a machine code from every network adapter's physical address, each followed by |, plus
 * the computer name, and hashes the text as UTF-8 with Md5.GetKey. Adding or removing an adapter
 * changes the code.
 */
using System.Net.NetworkInformation;
using System.Text;
using Common;

namespace Utils
{
    /// <summary>
    /// 机器码：网卡物理地址与计算机名的MD5
    /// </summary>
    public static class MCodeManager
    {
        public static string GetCode()
        {
            StringBuilder code = new StringBuilder();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                code.Append(nic.GetPhysicalAddress()).Append('|');
            return Md5.GetKey(code + System.Environment.MachineName, Encoding.UTF8);
        }
    }
}
