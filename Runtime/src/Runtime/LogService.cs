/*
 * Writes an exception and every inner exception it wraps to a log file in the user's application
 * folder, one block per exception from outermost to innermost.
 */
using System;
using System.IO;
using Rennorel.Settings;

namespace Rennorel.Runtime
{
    public static class LogService
    {
        public static void LogException(Exception e)
        {
            // Appends, so a second exception in the same second keeps the first one's log.
            using (FileStream fs = File.Open(System.IO.Path.Combine(PathHelper.APP_USERFOLDER_PATH, string.Format("log_{0}.log", DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss"))), FileMode.Append))
            {
                // Disposing the writer flushes it before the stream closes.
                using (var writer = new StreamWriter(fs))
                {
                    Exception ex = e;
                    
                    // Follows InnerException until it is null: an outer exception wrapping one
                    // inner exception writes two blocks, outer first, and a null argument leaves
                    // the file empty.
                    while (ex != null) //Keep writing
                    {
                        writer.WriteLine("====Message======================================");
                        writer.WriteLine(ex.Message);

                        writer.WriteLine("====Source======================================");
                        writer.WriteLine(ex.Source);

                        writer.WriteLine("====StackTrace======================================");
                        writer.WriteLine(ex.StackTrace);

                        writer.WriteLine("***********************************");
                        writer.WriteLine();

                        ex=ex.InnerException;
                    }
                }
            }
        }

    }
}
