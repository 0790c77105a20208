/*
 * Writes timestamped, level-filtered log lines to one file per day and per app domain, under the
 * common application data folder. Every public entry point funnels into WriteLog, which reopens
 * the file when none is open or the day of the month has changed, appends the caller's method
 * signature and thread name, and writes the line only if its level passes the configured
 * threshold. OpenFile prunes old logs before opening the current day's file, and a single lock
 * object serializes opening, closing and writing. Failures to open or write the file are
 * swallowed, leaving the logger inactive until the next attempt.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Text;

using System.Threading;

using Microsoft.Win32;

namespace Renrero.Shared.Diagnostics
{
    //////////////////////////////////////////////////////////////////
    // Public services
    //
    // Enumerations
    //
    public enum LogLevel
    {
        /// <summary>
        /// Declared in ascending severity with implicit values 0 to 6; WriteLog compares levels
        /// numerically, so this order is the filter order.
        /// </summary>
        ALL,
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL,
        OFF,
        // The names callers across the project use, each the level it means.
        Trace = DEBUG, TRACE = DEBUG, Debug = DEBUG, DEBUGGING = DEBUG, DEBUG1 = DEBUG, DETAIL = DEBUG, SPEW = DEBUG,
        Info = INFO, STATE = INFO, MESSAGE = INFO, IMPORTANT_INFO = INFO, MINOR = INFO,
        Warn = WARN, Warning = WARN, WARNING = WARN,
        Error = ERROR, MAJOR = ERROR, EXCEPTION = ERROR, Caught = ERROR,
        CRITICAL = FATAL, BROKEN = FATAL,
        NONE = OFF
    }

    public class Log
    {
        /// <summary>
        /// True only while swLog holds an open file; WriteLog reopens whenever it is false.
        /// </summary>
        private static bool isReady = false;
        private static bool autoFlush = true;
        private static LogLevel logLevel = LogLevel.INFO;
        /// <summary>
        /// Time of the previous WriteLog call, whose day of month is compared to detect the daily
        /// file switch.
        /// </summary>
        private static DateTime lastLog = DateTime.MinValue;
        private static StreamWriter swLog = null;
        /// <summary>
        /// Age limit in days used by DeleteOldLogs each time a file is opened.
        /// </summary>
        private static int keepLogs = 7;

        /// <summary>
        /// Used only as the target of C# lock statements, a Monitor lock, so it serializes threads
        /// within this process; its Win32 handle is never waited on here.
        /// </summary>
        private static Mutex mutex = new Mutex();

        /// <summary>
        /// Reads a string value named LogLevel under root\regPath and parses it case-insensitively,
        /// so an alias such as "warning" sets WARN. A missing key or empty value leaves the level
        /// unchanged, and any exception, including a non-string value or an unknown name, is
        /// swallowed with the same effect.
        /// </summary>
        public static void SetLogLevel(RegistryKey root, string regPath)
        {
            try
            {
                RegistryKey rkConfig = root.OpenSubKey(regPath);
                if (rkConfig == null)
                    return;
                string levelName = (string)rkConfig.GetValue("LogLevel", "");
                rkConfig.Close();
                if (levelName.Length > 0)
                    LogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), levelName, true);
            }
            catch
            {
            }
        }

        public static bool AutoFlush
        {
            get
            {
                return autoFlush;
            }
            set
            {
                autoFlush = value;
            }
        }
        public static int KeepLogs
        {
            get
            {
                return keepLogs;
            }
            set
            {
                keepLogs = value;
            }
        }
        public static LogLevel LogLevel
        {
            get
            {
                return logLevel;
            }
            set
            {
                logLevel = value;
            }
        }
        /// <summary>
        /// Logs at ERROR only when the condition is false and returns the condition, so the call
        /// can guard an if statement.
        /// </summary>
        public static bool Assert(bool condition, string message)
        {
            if (!condition)
            {
                WriteLog(LogLevel.ERROR, message);
            }
            return condition;
        }

        /// <summary>
        /// The message is formatted only when the assertion fails.
        /// </summary>
        public static bool Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                WriteLog(LogLevel.ERROR, String.Format(format, args));
            }
            return condition;
        }


        public static void WriteLine(LogLevel level, string format, params object[] args)
        {
            WriteLog(level, String.Format(format, args));
        }

        public static void WriteLine(LogLevel level, string message)
        {
            WriteLog(level, message);
        }

        /// <summary>
        /// Overloads without a level log at DEBUG, which the default INFO threshold drops.
        /// </summary>
        public static void WriteLine(string message)
        {
            WriteLog(LogLevel.DEBUG, message);
        }

        public static void WriteLine(string format, params object[] args)
        {
            WriteLog(LogLevel.DEBUG, String.Format(format, args));
        }


        /// <summary>
        /// Numbers each argument from 1, e.g. Dump("a", null, 5) writes "Dump 1:a 2:null 3:5".
        /// </summary>
        public static void Dump(params object[] args)
        {
            StringBuilder s = new StringBuilder("Dump");
            int i = 0;
            foreach (object o in args)
            {
                if (o == null)
                    s.AppendFormat(" {0}:null", ++i);
                else
                    s.AppendFormat(" {0}:{1}", ++i, o.ToString());
            }
            WriteLog(LogLevel.DEBUG, s.ToString());
        }

        /// <summary>
        /// Flushes and closes the current file; the next write opens it again.
        /// </summary>
        public static void Close()
        {
            CloseFile();
        }

        //////////////////////////////////////////////////////////////////
        // Implementation

        // Prevent creation of instances
        private Log()
        {
        }

        private static void OpenFile()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            string domainName = domain.FriendlyName;
            // Only the text before the first colon of the app domain's friendly name becomes the
            // folder name.
            int iPos = domainName.IndexOf(':');
            if (iPos != -1)
            {
                domainName = domainName.Substring(0, iPos);
            }
            string logDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Renrero\Logs\" + domainName;				

            // Runs before the directory is created, so on first use there is nothing to prune.
            DeleteOldLogs(logDir);

            // Named from the current local date in yyyyMMdd form and opened for appending, so
            // reopening on the same day continues the same file.
            string logFile = logDir + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".log";

            try
            {
                Directory.CreateDirectory(logDir);
                swLog = File.AppendText(logFile);
                isReady = true;
            }
            catch (Exception)
            {
                // Leaves isReady false so the next WriteLog retries the open.
                isReady = false;
                // Logging should not throw an exception but fail silently. 
            }

        }

        private static void DeleteOldLogs(string logDir)
        {
            DirectoryInfo d = new DirectoryInfo(logDir);
            if (!d.Exists)
            {
                return;
            }
            DateTime now = DateTime.Now;
            FileInfo[] files = d.GetFiles("*.log");
            foreach (FileInfo fi in files)
            {
                DateTime lastWrite = fi.LastWriteTime;
                TimeSpan ts = now.Subtract(lastWrite);
                // TotalDays is fractional: with keepLogs 7, a file last written 7.5 days ago is
                // deleted and one 6.9 days old is kept; with 0 or less, every file of any age is
                // deleted.
                if (ts.TotalDays > keepLogs)
                {
                    fi.Delete();
                }
            }
        }

        private static void CloseFile()
        {
            // Entered again from WriteLog while that thread already holds the lock, which Monitor
            // allows.
            lock (mutex)
            {
                if (isReady)
                {
                    try
                    {
                        swLog.Flush();
                        swLog.Close();
                    }
                    catch (Exception)
                    {
                        // Logging should not throw an exception but fail silently. 
                    }
                }
                // Cleared even when closing fails, so the next write reopens the file.
                isReady = false;
            }
        }

        private static void WriteLog(LogLevel level, string message)
        {
            // OFF stops everything before any file work; other thresholds apply only at the final
            // write, so the file is opened and the entry built even for lines that are then
            // dropped.
            if (logLevel == LogLevel.OFF) return;
            DateTime now = DateTime.Now;
            lock (mutex)
            {
                // Only the day of the month is compared, so the first write after midnight moves
                // to the new day's file.
                if (!isReady || now.Day != lastLog.Day)
                {
                    CloseFile();
                    OpenFile();
                }
            }
            lastLog = now;

            StringBuilder entry = new StringBuilder(now.ToString("yyyy/MM/dd-HH:mm:ss"));
            entry.Append(": ");
            entry.Append(level.ToString());
            entry.Append(": ");
            entry.Append(message);
            try
            {
                // Skipping two frames drops WriteLog and the public method that called it, so
                // frame 0 is the caller, giving e.g. " in Worker.Run( Int32 count, String name )";
                // a failure here just cuts that part short.
                StackTrace st = new StackTrace(2);
                StackFrame sf = st.GetFrame(0);
                MethodBase method = sf.GetMethod();
                entry.Append(" in ");
                entry.Append(method.ReflectedType.Name);
                entry.Append(".");
                entry.Append(method.Name);
                entry.Append("(");

                ParameterInfo[] pis = method.GetParameters();
                for (int i = 0; i < pis.Length; i++)
                {
                    entry.Append(" ");
                    entry.Append(pis[i].ParameterType.Name);
                    entry.Append(" ");
                    entry.Append(pis[i].Name);
                    if (i < pis.Length - 1)
                    {
                        entry.Append(",");
                    }
                }
                entry.Append(" )");
            }
            catch
            {
                // quietly eat all exceptions
            }
            entry.Append(" in thread ");
            // An unnamed thread adds nothing after "in thread ".
            entry.Append(Thread.CurrentThread.Name);

            lock (mutex)
            {
                if (isReady)
                {
                    // ALL-level lines always pass; otherwise with threshold INFO, INFO (2) and
                    // above are kept and DEBUG (1) is dropped.
                    if (level == LogLevel.ALL || level >= logLevel)
                    {
                        try
                        {
                            swLog.WriteLine(entry.ToString());
                            // With autoFlush on, each line is flushed to the file before the lock
                            // is released.
                            if (autoFlush)
                            {
                                swLog.Flush();
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
