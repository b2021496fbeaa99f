/*
 * Holds one shared error log, Log/Log.txt under the program directory, restarted past 10 MiB.
 */
namespace Utils
{
    public static class AppConfig
    {
        /// <summary>
        /// 错误日志
        /// </summary>
        public static readonly FileLog errorLog = new FileLog(Config.WorkRoot + "Log", "Log.txt", 10485760L);
    }
}
