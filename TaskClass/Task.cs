/*
 * Holds one task's settings and progress as plain settable properties with no logic, marked
 * serializable so the runtime's formatters can store or send whole instances.
 */
using System;

namespace TaskClass
{
    /// <summary>
    /// Every property is a string, DateTime, Int64 or Int32, all serializable, so no further
    /// attributes are needed.
    /// </summary>
    [Serializable]
    public class Task
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime NowTime { get; set; }
        
        public Int64 Length { get; set; }
        public Int64 Position { get; set; }
        public string User { get; set; }
        public string UserPass { get; set; }

        public string Interface { get; set; }

        public string Id { get; set; }

        public string Sign { get; set; }

        public string Md5 { get; set; }

        public Int32 Port { get; set; }

        public Int32 BufferSize { get; set; }

        public Int32 TimeOut { get; set; }

        public Int32 PackageTimeOut { get; set; }

        public string ErrCode { get; set; }
    }
}
