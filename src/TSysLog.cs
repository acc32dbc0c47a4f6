/*
 * Appends timestamped lines to SysLog.txt in the program's base directory. Each call opens, writes
 * and closes the file, creating it when absent.
 */
using System;
using System.IO;

namespace VellaLio
{
    /// <summary>
    /// 系统日志，写在程序所在目录的 SysLog.txt
    /// </summary>
    public class TSysLog
    {
        /// <summary>
        /// 追加一行带日期时间的日志
        /// </summary>
        /// <param name="Msg">日志内容</param>
        public static void LogAdd(string Msg)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Msg + Environment.NewLine);
        }
    }
}
