/*
 * Base for data-access objects that share one IDriver, which Dispose releases. Its static helpers
 * turn DateTime, Guid and string values into the literal text that SQL strings embed, with
 * DateTime.MinValue and Guid.Empty standing for null, and SaveBatchJob hands SQL to a worker
 * queue.
 */
namespace Renrero.Shared.DAO
{
    using System;
    using Renrero.Shared.Threading;

    public abstract class Dao
    {
        private IDriver driver;

        public Dao(IDriver _driver)
        {
            this.driver = _driver;
        }

        public virtual void Dispose()
        {
            this.driver.Dispose();
        }

        /// <summary>
        /// DateTime.MinValue is the missing-value marker and becomes the SQL null literal. Other
        /// values are formatted as day, month and four-digit year, separated by dots.
        /// </summary>
        public static string DbDateString(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "null";
            }
            return dt.ToString("dd.MM.yyyy");
        }

        /// <summary>
        /// Follows the same null rule, with the date and the 24-hour time joined by an underscore.
        /// SetDatabaseVersion and the tzinfo loader put this form into SQL unquoted.
        /// </summary>
        public static string DbDateTimeString(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "null";
            }
            return dt.ToString("dd.MM.yyyy_HH:mm:ss");
        }

        public static string DbTimeString(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "null";
            }
            return dt.ToString("HH:mm");
        }

        public virtual IDriver Driver
        {
            get
            {
                return this.driver;
            }
        }

        public virtual string LastError
        {
            get
            {
                return this.driver.LastError;
            }
        }

        /// <summary>
        /// Commands wrap string values in double quotes, so any double quote inside the text
        /// becomes a single quote. Null becomes an empty string.
        /// </summary>
        public static string Quote(string source)
        {
            if (source == null)
            {
                return "";
            }
            return source.Replace("\"", "'");
        }

        /// <summary>
        /// Quotes the text and cuts it to the length of its column.
        /// </summary>
        public static string Quote(string source, int maxLength)
        {
            // Quotes first; the quote swap keeps the length, so the cut is exact. For ab"cdef and
            // 4 the result is ab'c.
            string quoted = Quote(source);
            return quoted.Length > maxLength ? quoted.Substring(0, maxLength) : quoted;
        }

        /// <summary>
        /// Runs the commands on the worker thread; with wait, returns once the queued work is done.
        /// </summary>
        protected void SaveBatchJob(bool wait, string sql)
        {
            ThreadManager.QueueWork(new ThreadedQuery(sql));
            if (wait)
            {
                ThreadManager.WaitUntilEmpty();
            }
        }

        /// <summary>
        /// Guid.Empty maps to a bare NULL. Any other Guid becomes its upper-case form, in braces,
        /// inside double quotes.
        /// </summary>
        public static string Quote(Guid guid)
        {
            if (guid == Guid.Empty)
            {
                return "NULL";
            }
            return string.Format("\"{{{0}}}\"", guid.ToString().ToUpper());
        }

        public static string RdfDateTimeString(DateTime dt)
        {
            string str = string.Format("{0:s}", dt);
            str.Replace(" ", "T");
            return str;
        }

        public static string Unquote(string source)
        {
            return source;
        }

        public enum Context
        {
            palm,
            local,
            outlook
        }
    }
}
