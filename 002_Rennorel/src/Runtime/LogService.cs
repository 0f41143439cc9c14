using System;
using System.IO;
using Rennorel.Settings;

namespace Rennorel.Runtime
{
    public static class LogService
    {
        public static void LogException(Exception e)
        {
            using (FileStream fs = File.Create(System.IO.Path.Combine(PathHelper.APP_USERFOLDER_PATH, string.Format("log_{0}.log", DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss")))))
            {
                using (var File = new StreamWriter(fs))
                {
                    Exception ex = e;
                    
                    while (ex != null) //Keep writing
                    {
                        File.WriteLine("====Message======================================");
                        File.WriteLine(ex.Message);

                        File.WriteLine("====Source======================================");
                        File.WriteLine(ex.Source);

                        File.WriteLine("====StackTrace======================================");
                        File.WriteLine(ex.StackTrace);

                        File.WriteLine("***********************************");
                        File.WriteLine();

                        ex=ex.InnerException;
                    }
                }
            }
        }

    }
}
