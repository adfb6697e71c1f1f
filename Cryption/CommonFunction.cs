/*
 * Sends all later Console output to a log file under runPath/log, named from the prefix and the
 * current minute; the LogFile line is still written to the previous output.
 */
using System;
using System.IO;

namespace Li
{
    public class CommonFunction
    {

        public static void RedirectConsoleToFile(string runPath,string logPrefix)
        {
            //创建Log文件夹
            string strFilePath = runPath + "/log/";
            if (!Directory.Exists(strFilePath))
            {
                Directory.CreateDirectory(strFilePath);
            }
            strFilePath += logPrefix + "_" ;
            strFilePath += DateTime.Now.ToString("MM_dd_HH_mm") + ".log";
            Console.WriteLine("LogFile={0}", strFilePath);
            FileStream ostrm = new FileStream(strFilePath, FileMode.OpenOrCreate, FileAccess.Write);
            // Seeking to the end makes a rerun within the same minute append to the file instead
            // of overwriting it.
            ostrm.Seek(0, SeekOrigin.End);
            StreamWriter writer = new StreamWriter(ostrm);
            Console.SetOut(writer);
            writer.AutoFlush = true;
        }
    }
}
